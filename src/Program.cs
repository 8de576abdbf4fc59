/*
 * Converts the frame files named on the command line into images, using options deserialized from
 * config.xml and resolutions.xml in the executable's folder. Each file's footer is read first, and
 * a file of unknown size opens ResolutionSetup and is looked up again with the reloaded list.
 * Every frame of each usable file becomes an InputFile in one queue, in argument order. In HDR
 * mode the queue is drained in brackets that Utilities fuses; otherwise each frame is decoded,
 * optionally cropped, rotated and resized in that order, and saved under a running five-digit
 * number. Input files can be deleted at the end.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace _442ToImage
{
    /// <summary>
    /// Program start
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Executable's folder, where config.xml and resolutions.xml live
        /// </summary>
        static string path = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);

        /// <summary>
        /// Convert the files given as arguments with the options from config.xml
        /// </summary>
        /// <param name="args">Files to convert</param>
        [STAThread]
        static void Main(string[] args)
        {
            // With no arguments only a usage message is shown, and neither XML file is read.
            if (args.Length == 0)
            {
                MessageBox.Show("Drop the files to convert on 442ToImage.exe, or start it as: 442ToImage.exe FILE...",
                    "442ToImage", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // read ends the process if either XML file fails to load, so config and the resolution
            // list are set from here on.
            Config config = (Config)read(typeof(Config), "config.xml");
            Utilities utilities = new Utilities((Resolutions)read(typeof(Resolutions), "resolutions.xml"));

            // A .422 size not in the list is added through ResolutionSetup, then looked up again.
            // A file still without a layout (framesPerFrame 0) is left out.
            Footer[] footers = new Footer[args.Length];
            // frames totals the frames of usable files so the queue is created with that capacity;
            // for example, files of 3 and 5 frames give 8.
            int frames = 0;
            for (int i = 0; i < args.Length; i++)
            {
                footers[i] = utilities.getFooter(args[i]);
                if (footers[i].type == "")
                {
                    new ResolutionSetup(args[i]).ShowDialog();
                    // Utilities is rebuilt from the file because the earlier instance holds the
                    // list as it stood before the dialog.
                    utilities = new Utilities((Resolutions)read(typeof(Resolutions), "resolutions.xml"));
                    footers[i] = utilities.getFooter(args[i]);
                }
                if (footers[i].framesPerFrame != 0)
                {
                    frames += footers[i].frameCount;
                }
            }

            Queue<InputFile> queue = new Queue<InputFile>(frames);
            for (int i = 0; i < args.Length; i++)
            {
                for (int frame = 0; footers[i].framesPerFrame != 0 && frame < footers[i].frameCount; frame++)
                {
                    // i + 1 is the file's 1-based position among the arguments, and frame is the
                    // frame's index within that file.
                    queue.Enqueue(new InputFile(args[i], i + 1, footers[i], frame));
                }
            }

            Output output = config.output;
            HDR hdr = config.hdr;
            if (hdr.enable)
            {
                // Skips the first startAt frames, and Math.Min keeps the count within what is
                // queued; for example, startAt 5 with 3 queued frames removes 3.
                queue.Dequeue(Math.Min(hdr.startAt, queue.Count));
                // Each pass removes exactly imagesCount frames, so a remainder smaller than one
                // bracket is not converted. The imagesCount > 0 test stops the loop where
                // Dequeue(0) would remove nothing and never end.
                for (int id = 0; hdr.imagesCount > 0 && queue.Count >= hdr.imagesCount; id++)
                {
                    InputFile[] bracket = queue.Dequeue(hdr.imagesCount);
                    try
                    {
                        // id advances with every pass, so a failed bracket still uses up its
                        // number.
                        utilities.yuvToHDRBitmap(bracket, hdr, output, 0, id);
                    }
                    catch (ArgumentException)
                    {
                        // A size mismatch is reported for this bracket only, and the loop goes on
                        // with the next one.
                        MessageBox.Show("Cannot convert \"" + bracket[0].filename + "\": its frame size does not match its resolution",
                            "Conversion error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            else
            {
                ImageData data = config.imageData;
                // formats and extensions are parallel arrays indexed by output.format, so 0 to 3
                // pick BMP, JPEG, PNG or TIFF.
                ImageFormat[] formats = { ImageFormat.Bmp, ImageFormat.Jpeg, ImageFormat.Png, ImageFormat.Tiff };
                string[] extensions = { ".bmp", ".jpg", ".png", ".tif" };
                EncoderParameters parameters = new EncoderParameters(1);
                // One quality parameter is built once and passed with every saved image, whatever
                // the format.
                parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, output.quality);

                // id is not advanced in the loop header. It grows only when a file name is built,
                // so a frame skipped by continue leaves no gap in the numbering.
                for (int id = 0; !queue.IsEmpty; )
                {
                    InputFile input = queue.Dequeue();
                    Bitmap image;
                    try
                    {
                        image = utilities.yuvToBitmap(input.filename, input.frameID, input.footer);
                    }
                    catch (ArgumentException)
                    {
                        MessageBox.Show("Cannot convert \"" + input.filename + "\": its frame size does not match its resolution",
                            "Conversion error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        continue;
                    }
                    // Cropping comes before rotating and resizing, so its margins apply to the
                    // decoded frame; false asks for a real cut rather than a marked preview.
                    if (data.cropEnable)
                    {
                        image = utilities.cropImage(image, data.leftCropMargin, data.rightCropMargin, data.topCropMargin, data.bottomCropMargin, false);
                    }
                    if (data.rotateEnable)
                    {
                        image = utilities.rotateImage(image, data.rotateAngle, data.rotateInterpolationMode);
                    }
                    if (data.resizeEnable)
                    {
                        // With aspectRatio the height is derived from the current size by integer
                        // division; for example, a 640 x 480 image at width 320 gets 480 * 320 /
                        // 640 = 240.
                        image = utilities.resizeImage(image, data.width, data.aspectRatio ? image.Height * data.width / image.Width : data.height, data.resizeInterpolationMode);
                    }

                    // Without an output directory the image goes beside the input file.
                    string fileName = Path.Combine(output.directory.Length > 0 ? output.directory : Path.GetDirectoryName(input.filename),
                        (output.rename ? output.fileNameStart : Path.GetFileNameWithoutExtension(input.filename)) + string.Format("{0:00000}", id++) + extensions[output.format]);
                    // The name is the input's base name or fileNameStart, then id as five digits,
                    // then the format's extension; for example, frame.422 gives frame00000.jpg.
                    image.Save(fileName, utilities.GetEncoder(formats[output.format]), parameters);
                    if (output.keepOriginalDate)
                    {
                        File.SetLastWriteTime(fileName, File.GetLastWriteTime(input.filename));
                    }
                }
            }

            // Every argument is deleted, including files left out for lacking a layout and files
            // whose frames failed to convert.
            if (output.deleteInput)
            {
                foreach (string file in args)
                {
                    File.Delete(file);
                }
            }
        }
        /// <summary>
        /// Read an XML file from the executable's folder, or exit
        /// </summary>
        /// <param name="type">Type to deserialize</param>
        /// <param name="file">File name</param>
        /// <returns>File contents</returns>
        static object read(Type type, string file)
        {
            // Any failure to open or deserialize, of whatever exception type, is caught and ends
            // the process with exit code 0.
            try
            {
                using (FileStream f = File.OpenRead(Path.Combine(path, file)))
                {
                    return new XmlSerializer(type).Deserialize(f);
                }
            }
            catch
            {
                MessageBox.Show("Error while reading \"" + file + "\". Replace this file with original. Program will exit now",
                    "Program start error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.Exit(0);
                // Environment.Exit does not return, so this return only satisfies the compiler.
                return null;
            }
        }
    }
}
