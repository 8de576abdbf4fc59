/*
 * Runs the program end to end. One test calls the assembly's entry point on a blank 640 x 480 .422
 * frame and checks the image written beside it. The other opens ResolutionSetup on such a file to
 * check the listed sizes and the preview.
 */
using System.Drawing;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using Xunit;

// Forms under Mono and the files beside the executable are shared: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace _442ToImage.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void MainWritesTheImageBesideTheInput()
        {
            // 614400 = 640 * 480 * 2 bytes, the length of one frame of the only listed size.
            string file = UtilitiesTests.tempFile("frame.422", new byte[614400]);

            // Invoking the entry point by reflection runs Main with the shipped config.xml, so the
            // expected name and JPEG format come from that file.
            typeof(Utilities).Assembly.EntryPoint.Invoke(null, new object[] { new[] { file } });

            using (Image image = Image.FromFile(Path.Combine(Path.GetDirectoryName(file), "frame00000.jpg")))
            {
                Assert.Equal(new Size(640, 480), image.Size);
            }
        }

        [Fact]
        public void ResolutionSetupListsSizesAndPreviewsTheChosenOne()
        {
            using (ResolutionSetup setup = new ResolutionSetup(UtilitiesTests.tempFile("frame.422", new byte[614400])))
            {
                ListBox list = (ListBox)setup.Controls.Find("resolutionsListBox", true)[0];
                // A 614400-byte file also fits 480 x 640, so both orientations are offered.
                Assert.Contains("480 x 640", list.Items.Cast<string>());

                list.SelectedIndex = list.Items.IndexOf("640 x 480");
                PictureBox preview = (PictureBox)setup.Controls.Find("pictureBox", true)[0];
                // The preview is scaled to the box width and keeps 640:480; for example, a
                // 320-pixel-wide box gives 320 x 240.
                Assert.Equal(new Size(preview.Width, 480 * preview.Width / 640), preview.Image.Size);
            }
        }
    }
}
