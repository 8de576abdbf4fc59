/*
 * Lets the user pick a width and height for a raw file whose size matches no known resolution,
 * preview that choice, and append it to resolutions.xml. The constructor lists every pair of sides
 * from 1 to 4999 whose product times two equals the file length. Choosing an entry decodes frame 0
 * through Utilities, using a resolution list that holds only that entry, and shows it scaled into
 * the picture box. Save reloads the XML list, appends the chosen pair and writes the whole file
 * back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace _442ToImage
{
    /// <summary>
    /// Resolution setup to add new 422 resolution
    /// </summary>
    public partial class ResolutionSetup : Form
    {
        /// <summary>
        /// Set once by the constructor and read again by the preview handler each time the
        /// selection changes.
        /// </summary>
        private string filePath = "";          //File path
        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="file">File to anaylize</param>
        public ResolutionSetup(string file)
        {
            InitializeComponent();
            filePath = file;

            FileInfo fileInfo = new FileInfo(filePath);
            // The file length is the only input, and each candidate must account for exactly these
            // bytes at two bytes per pixel.
            int size = (int)fileInfo.Length;

            // Both loops run over the same range, so each factor pair appears in both orders. A
            // 1392640-byte file needs i*j = 696320, which lists "1024 x 680" and "680 x 1024"
            // among others.
            for (int i = 1; i < 5000; i++)
            {
                for (int j = 1; j < 5000; j++)
                {
                    if (i * j * 2 == size)
                    {
                        // The handlers parse this " x " text with Split('x'), so the format must
                        // stay as it is.
                        resolutionsListBox.Items.Add(i + " x " + j);
                    }
                }
            }
        }

        /// <summary>
        /// Save new resolution
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void saveButton_Click(object sender, EventArgs e)
        {
            // Save does nothing while no entry is selected.
            if (resolutionsListBox.SelectedIndex != -1)
            {
                Resolutions resolutions = new Resolutions();

                XmlSerializer xs;
                FileStream f;

                try
                {
                    xs = new XmlSerializer(typeof(Resolutions));
                    // resolutions.xml lives beside the executable. Its folder is the local path of
                    // the assembly CodeBase.
                    f = new FileStream(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath) + Path.DirectorySeparatorChar + "resolutions.xml", FileMode.Open);
                    resolutions = xs.Deserialize(f) as Resolutions;
                    f.Close();
                }
                catch
                {
                    // A missing or unreadable list ends the whole process, not just this dialog.
                    MessageBox.Show("Error while reading \"resolutions.xml\". Replace this file with original. Program will exit now",
                        "Program start error",MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Environment.Exit(0);
                }

                Resolutions resolutions_new = new Resolutions();
                // The new array is one slot longer than the stored list. The loop copies the old
                // entries in order, and the last slot receives the selection.
                resolutions_new.resolutions = new Point[resolutions.resolutions.Length+1];


                for (int i = 0; i < resolutions.resolutions.Length; i++)
                {
                    resolutions_new.resolutions[i] = resolutions.resolutions[i];
                }

                // "1024 x 680".Split('x') gives "1024 " and " 680". Convert.ToInt32 accepts the
                // surrounding spaces, so X becomes 1024 and Y becomes 680.
                resolutions_new.resolutions[resolutions.resolutions.Length].X = Convert.ToInt32(resolutionsListBox.Items[resolutionsListBox.SelectedIndex].ToString().Split('x')[0]);
                resolutions_new.resolutions[resolutions.resolutions.Length].Y = Convert.ToInt32(resolutionsListBox.Items[resolutionsListBox.SelectedIndex].ToString().Split('x')[1]);

                try
                {
                    xs = new XmlSerializer(typeof(Resolutions));
                    // FileMode.Create truncates the existing file, so the whole list, old entries
                    // included, is rewritten from resolutions_new.
                    f = new FileStream(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath) + Path.DirectorySeparatorChar + "resolutions.xml", FileMode.Create);
                    xs.Serialize(f, resolutions_new);
                    f.Close();
                }
                catch
                {
                    MessageBox.Show("Error while writing \"resolutions.xml\". The resolution was not added",
                        "Resolution setup error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // After a failed write the dialog stays open, so the user can try again.
                    return;
                }

                MessageBox.Show("Please inform us about missing resolution here: https://bitbucket.org/caltazo/422toimage/","Inform us",MessageBoxButtons.OK,MessageBoxIcon.Warning);
                // The dialog closes only after a successful write.
                this.Close();
            }
        }

        /// <summary>
        /// Generate and show preview of selected resolution
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void resolutionsListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (resolutionsListBox.SelectedIndex != -1)
            {
                // For a file name containing ".422", getFooter matches the file length against
                // this one entry only. Other files take their size from their own trailer instead.
                Resolutions tmpRes = new Resolutions();
                tmpRes.resolutions = new Point[1];
                tmpRes.resolutions[0].X = Convert.ToInt32(resolutionsListBox.Items[resolutionsListBox.SelectedIndex].ToString().Split('x')[0]);
                tmpRes.resolutions[0].Y = Convert.ToInt32(resolutionsListBox.Items[resolutionsListBox.SelectedIndex].ToString().Split('x')[1]);

                Utilities utilities = new Utilities(tmpRes);

                Footer footer = utilities.getFooter(filePath);

                Bitmap image = utilities.yuvToBitmap(filePath, 0, footer);
                // The previous preview is released before it is replaced.
                if (pictureBox.Image != null)
                {
                    pictureBox.Image.Dispose();
                }

                // The longer side is fitted to the box and the other side is scaled in proportion
                // with integer division. A 1024 x 680 frame in the 526-pixel-wide box becomes 526
                // x 349.
                if (image.Width > image.Height)
                {
                    // A quality of -1 falls to resizeImage's default nearest-neighbour case.
                    pictureBox.Image = utilities.resizeImage(image, pictureBox.Width, image.Height * pictureBox.Width / image.Width, -1);
                }
                else
                {
                    pictureBox.Image = utilities.resizeImage(image, image.Width * pictureBox.Height / image.Height, pictureBox.Height, -1);
                }
                // resizeImage returns a new bitmap, so the full-size decode is released once the
                // scaled copy is shown.
                image.Dispose();
            }
        }

        /// <summary>
        /// Cancel setup
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
