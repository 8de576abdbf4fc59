/*
 * Decodes packed YUV frames from raw files into bitmaps, works out their frame geometry from the
 * file size or a 32-byte trailer, and runs Enfuse to fuse a bracket of frames into one image.
 * getFooter, or getSize for names containing ".422", produces the Footer that yuvToBitmap needs.
 * yuvToBitmap copies a row of matrixes into the shared matrix field, and color then reads that
 * field for every pixel. yuvToHDRBitmap writes each bracket frame as a temporary BMP in the
 * executable's folder, builds Enfuse's arguments with generateOptions, runs Enfuse and deletes the
 * temporaries. The resize, rotate and crop helpers wrap AForge filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Globalization;
using System.Reflection;
using System.IO;
using AForge.Imaging.Filters;

namespace _442ToImage
{
    /// <summary>
    /// Utilities class
    /// </summary>
    class Utilities
    {
        /// <summary>
        /// The constructor replaces this list, and getSize searches it for an exact size match.
        /// </summary>
        Resolutions resolutions = new Resolutions();        //List of resolutions

        /// <summary>
        /// Work folder is the executable's directory, the local path of the assembly CodeBase.
        /// Temporary frames for Enfuse are written here.
        /// </summary>
        string path = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);    //Work folder

        /// <summary>
        /// Each row holds six conversion coefficients and is chosen by Footer.colorMatrix. color
        /// uses entries 0 and 1 for red, 2 and 3 for green, and 4 and 5 for blue. Both rows hold
        /// the same values, so either index gives the same conversion.
        /// </summary>
        double[][] matrixes = new double[][]
        {
            new double[6] {   0           ,  1.403      ,  0.344      ,  0.714      ,   1.773     , 0      },
            new double[6] {   0           ,  1.403      ,  0.344      ,  0.714      ,   1.773     , 0      }
        };

        /// <summary>
        /// Shared by yuvToBitmap and color: yuvToBitmap assigns the chosen row before decoding, so
        /// color gives the intended colours only after a yuvToBitmap call has set this field.
        /// </summary>
        double[] matrix = new double[6];        //Chosen matrix values

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="res">List of resolutions</param>
        public Utilities(Resolutions res)
        {
            resolutions = res;
        }
        /// <summary>
        /// Function to convert yuv to bitmap
        /// </summary>
        /// <param name="fileName">File to covert</param>
        /// <param name="frameID">Selected frame if multiple files in one</param>
        /// <param name="footer">File information</param>
        /// <returns>Image (Bitmap format)</returns>
        public Bitmap yuvToBitmap(string fileName, int frameID, Footer footer)
        {
            // A tiled frame holds framesX by framesY images of xRes by yRes, so a 1024 x 680 frame
            // in a 2 x 2 grid must be 1024*680*2*4 = 5570560 bytes. A single image counts as one
            // tile, and long arithmetic keeps the product from overflowing int.
            long frameTiles = footer.framesPerFrame == 1 ? 1L : (long)footer.framesX * footer.framesY;
            long expectedSize = (long)footer.xRes * footer.yRes * 2L * frameTiles;
            // xRes must be even because each four-byte group fills two horizontal pixels. The
            // frame must also fit inside the file.
            if (footer.xRes <= 0 || footer.yRes <= 0 || footer.xRes % 2 != 0 || footer.frameSize <= 0 ||
                footer.frameSize != expectedSize || footer.frameSize > new FileInfo(fileName).Length)
            {
                throw new ArgumentException("Frame size does not match the resolution of the file", "footer");
            }

            byte[] yuv = new byte[footer.frameSize];
            using (FileStream sourceStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                int startPos = 0, readCount = 0;
                // Frames are stored back to back, so frame n starts at n * frameSize. The
                // multiplication is done in long so that large offsets don't overflow.
                sourceStream.Seek((long)frameID * footer.frameSize, SeekOrigin.Begin);
                // Read may return fewer bytes than requested, so the loop continues until the
                // buffer is full or the stream ends.
                while ((readCount = sourceStream.Read(yuv, startPos, footer.frameSize - startPos)) > 0)
                {
                    startPos += readCount;
                }
                sourceStream.Close();
            }

            UnsafeBitmap bitmap;

            int xOffset = 0;
            int yOffset = 0;

            int i = 0;

            // This sets the shared matrix that every color call below reads.
            matrix = matrixes[footer.colorMatrix];

            if (footer.framesPerFrame == 1)
            {
                bitmap = new UnsafeBitmap(footer.xRes, footer.yRes);
                bitmap.LockBitmap();

                // Each group of four bytes is U, Y, V, Y2, and the two neighbouring pixels share
                // one U and one V. Because frameSize = xRes*yRes*2, the loop ends exactly after
                // the last pixel pair.
                while (i != footer.frameSize)
                {
                    int U = yuv[i];
                    int Y = yuv[i + 1];
                    int V = yuv[i + 2];
                    int Y2 = yuv[i + 3];
                    i += 4;

                    bitmap.SetPixel(xOffset, yOffset, color(Y, U, V));
                    bitmap.SetPixel(xOffset + 1, yOffset, color(Y2, U, V));

                    // After the pair at column xRes-2, the next pair starts a new row.
                    if (xOffset == footer.xRes - 2)
                    {
                        xOffset = 0;
                        yOffset++;
                    }
                    else
                    {
                        xOffset += 2;
                    }
                }
                bitmap.UnlockBitmap();
            }
            else
            {
                // The canvas places all tiles side by side, in framesX columns and framesY rows of
                // xRes by yRes images.
                bitmap = new UnsafeBitmap(footer.xRes * footer.framesX, footer.yRes * footer.framesY);
                bitmap.LockBitmap();
                int framesXCount = 0, framesYCount = 0;

                // Any exception while filling tiles ends the loop without notice, and the bitmap
                // is still unlocked and returned with whatever was drawn.
                try
                {
                    while (i != footer.frameSize)
                    {
                        int U = yuv[i];
                        int Y = yuv[i + 1];
                        int V = yuv[i + 2];
                        int Y2 = yuv[i + 3];
                        i += 4;

                        // Each pixel is shifted by its tile's column and row multiplied by the
                        // tile size.
                        bitmap.SetPixel(xOffset + framesXCount * footer.xRes, yOffset + framesYCount * footer.yRes, color(Y, U, V));
                        bitmap.SetPixel(xOffset + framesXCount * footer.xRes + 1, yOffset + framesYCount * footer.yRes, color(Y2, U, V));

                        if (xOffset == footer.xRes - 2)
                        {
                            xOffset = 0;
                            yOffset++;
                        }
                        else
                        {
                            xOffset += 2;
                        }
                        // A finished tile moves on to the next column. After the last column,
                        // framesXCount exceeds framesX-1 and wraps to the first column of the next
                        // row, so with framesX = 2 the tiles fill (0,0), (1,0), (0,1), (1,1).
                        if (yOffset == footer.yRes)
                        {
                            framesXCount++;
                            xOffset = 0;
                            yOffset = 0;

                            if (framesXCount > footer.framesX - 1)
                            {
                                framesYCount++;
                                framesXCount = 0;
                            }
                        }
                    }
                }
                catch { }

                bitmap.UnlockBitmap();
            }
            // The callers in this code dispose the returned bitmap themselves.
            return bitmap.Bitmap;
        }
        /// <summary>
        /// Function to save yuv file to bitmaps and launch Enfuse to produce HDR image
        /// </summary>
        /// <param name="fileNames">Files to convert</param>
        /// <param name="hdr">Enfuse options</param>
        /// <param name="output">Output options</param>
        /// <param name="core">Id of HDR core</param>
        /// <param name="id">File id</param>
        public void yuvToHDRBitmap(InputFile[] fileNames, HDR hdr, Output output, int core, int id)
        {
            System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Quality;
            EncoderParameters myEncoderParameters = new EncoderParameters(1);
            EncoderParameter myEncoderParameter = new EncoderParameter(myEncoder, (byte)90);
            myEncoderParameters.Param[0] = myEncoderParameter;

            // The quality parameter of 90 is passed along with the BMP codec.
            ImageCodecInfo myImageCodecInfo = GetEncoder(ImageFormat.Bmp);

            for (int i = 0, tries = 0; i < hdr.imagesCount; i++)
            {
                // On an exception the index is stepped back, so the same image is tried again. The
                // third exception in a bracket is passed on to the caller.
                try
                {
                    using (Bitmap bitmap = yuvToBitmap(fileNames[i].filename, fileNames[i].frameID, fileNames[i].footer))
                    {
                        // Temporary names join the core id and the image index, so core 2, image 0
                        // gives "20.bmp". generateOptions builds the same names in the same order.
                        bitmap.Save(path + Path.DirectorySeparatorChar + core.ToString() + i.ToString() + ".bmp", myImageCodecInfo, myEncoderParameters);
                    }
                }
                catch
                {
                    // tries is declared with the loop and never reset, so the limit of three
                    // counts failures across all images together.
                    if (++tries == 3)
                    {
                        throw;
                    }
                    i--;
                }
            }
            string options = generateOptions(fileNames, hdr, output, core, id);

            Process p = new Process();
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.FileName = hdr.enfusePath;
            p.StartInfo.Arguments = options;
            p.Start();
            // The code waits for Enfuse to exit so that the temporary BMPs are deleted only after
            // Enfuse has read them.
            p.WaitForExit();

            for (int i = 0; i < hdr.imagesCount; i++)
            {
                File.Delete(path + Path.DirectorySeparatorChar + core.ToString() + i.ToString() + ".bmp");
            }
        }
        /// <summary>
        /// Generate Enfuse options
        /// </summary>
        /// <param name="fileNames">Input files</param>
        /// <param name="hdr">HDR options</param>
        /// <param name="output">Output options</param>
        /// <param name="core">Core ID</param>
        /// <param name="id">File id</param>
        /// <returns>Options string</returns>
        private string generateOptions(InputFile[] fileNames, HDR hdr, Output output, int core, int id)
        {
            // Every flag appended below begins with a space.
            string options = "";

            // In auto mode no tuning flags are passed, only the output and the inputs.
            if (!hdr.autoMode)
            {
                // Each tuning flag is added only when its value differs from the constant it is
                // compared with here. Values equal to those constants leave the flag out.
                if (hdr.levels != 29)
                {
                    options += " --levels=" + hdr.levels;
                }
                if (hdr.wrap != 0)
                {
                    // hdr.wrap indexes the four names, so it must be between 0 and 3. A value of 0
                    // never reaches this line.
                    options += " --wrap=" + new string[] { "none", "horizontal", "vertical", "both" }[hdr.wrap];
                }
                if (hdr.exposureWeight != 1)
                {
                    // InvariantCulture keeps '.' as the decimal separator whatever the locale, so
                    // 0.5 is written as 0.5 and never as 0,5.
                    options += " --exposure-weight=" + hdr.exposureWeight.ToString(CultureInfo.InvariantCulture);
                }
                if (hdr.saturationWeight != 0.2)
                {
                    options += " --saturation-weight=" + hdr.saturationWeight.ToString(CultureInfo.InvariantCulture);
                }
                if (hdr.contrastWeight != 0)
                {
                    options += " --contrast-weight=" + hdr.contrastWeight.ToString(CultureInfo.InvariantCulture);
                }
                if (hdr.entropyWeight != 0)
                {
                    options += " --entropy-weight=" + hdr.entropyWeight.ToString(CultureInfo.InvariantCulture);
                }
                if (hdr.exposureMean != 0.5)
                {
                    options += " --exposure-mu=" + hdr.exposureMean.ToString(CultureInfo.InvariantCulture);
                }
                if (hdr.exposureSigma != 0.2)
                {
                    options += " --exposure-sigma=" + hdr.exposureSigma.ToString(CultureInfo.InvariantCulture);
                }
                if (hdr.hardMask)
                {
                    options += " --hard-mask";
                }
                if (hdr.contrastWindow != 5)
                {
                    options += " --contrast-window-size=" + hdr.contrastWindow;
                }
                if (hdr.greyProjector != 0)
                {
                    options += " --gray-projector=";
                    // Values 1 to 5 choose the projector name. The channel-mixer choice also
                    // carries the red, green and blue weights, separated by colons.
                    switch (hdr.greyProjector)
                    {
                        case 1:
                            options += "\"l-star\"";
                            break;
                        case 2:
                            options += "\"lightness\"";
                            break;
                        case 3:
                            options += "\"value\"";
                            break;
                        case 4:
                            options += "\"luminance\"";
                            break;
                        case 5:
                            options += "\"channel-mixer:" + hdr.red + ":" + hdr.green + ":" + hdr.blue + "\"";
                            break;
                    }
                }
                // The flag is added when any of the three parts is non-zero, and it always writes
                // all three in EDGESCALE:LCESCALE:LCEFACTOR order.
                if (hdr.contrastEdgeEDGESCALE != 0 || hdr.contrastEdgeLCEFACTOR != 0 || hdr.contrastEdgeLCESCALE != 0)
                {
                    options += " --contrast-edge-scale=" + hdr.contrastEdgeEDGESCALE + ":" + hdr.contrastEdgeLCESCALE + ":" + hdr.contrastEdgeLCEFACTOR;
                }
                if (hdr.contrestMinCurvature != 0)
                {
                    options += " --contrast-min-curvature=" + hdr.contrestMinCurvature;
                }
                // The cutoff is passed unless the pair is exactly 0 and 100.
                if (hdr.entropyCutoffLOWERCUTOFF != 0 || hdr.entropyCutoffUPPERCUTOFF != 100)
                {
                    options += " --entropy-cutoff=" + hdr.entropyCutoffLOWERCUTOFF + ":" + hdr.entropyCutoffUPPERCUTOFF;
                }
            }
            // Output goes to output.directory, or next to the first input file when no directory
            // is set. The id is zero-padded to five digits, so id 7 ends the name with 00007.
            if (output.directory.Length > 0)
            {
                options += " --output=\"" + output.directory + Path.DirectorySeparatorChar + output.fileNameStart + string.Format("{0:00000}", id);
            }
            else
            {
                options += " --output=\"" + Path.GetDirectoryName(fileNames[0].filename) + Path.DirectorySeparatorChar + output.fileNameStart + string.Format("{0:00000}", id);
            }
            // The extension closes the quote opened in the --output value. JPEG output also adds
            // --compression with output.quality.
            switch (output.format)
            {
                case 0:
                    options += ".bmp\"";
                    break;
                case 1:
                    options += ".jpg\" --compression=" + output.quality;
                    break;
                case 2:
                    options += ".png\"";
                    break;
                case 3:
                    options += ".tif\"";
                    break;
            }

            // The inputs are the temporary BMPs written by yuvToHDRBitmap, named by core then
            // index. They are quoted so that the work folder path may contain spaces.
            for (int i = 0; i < fileNames.Length; i++)
            {
                options += " \"" + path + Path.DirectorySeparatorChar + core.ToString() + i.ToString() + ".bmp\"";
            }

            return options;
        }
        /// <summary>
        /// Calculate resolution of stream
        /// </summary>
        /// <param name="size">Stream lenght</param>
        /// <returns>Stream information</returns>
        private Footer getSize(int size)
        {
            // These defaults describe an unrecognised single frame: zero sizes and tile counts,
            // one frame the size of the whole stream, and colour matrix row 0.
            Footer footer = new Footer();
            footer.framesPerFrame = 0;
            footer.framesX = 0;
            footer.framesY = 0;
            footer.xRes = 0;
            footer.yRes = 0;
            footer.frameCount = 1;
            footer.frameSize = size;
            footer.colorMatrix = 0;

            // A listed resolution is used when the stream is exactly X*Y*2 bytes long. If several
            // entries match, the first one in list order wins.
            for (int i = 0; i < resolutions.resolutions.Length; i++)
            {
                if (size == resolutions.resolutions[i].X * resolutions.resolutions[i].Y * 2)
                {
                    footer.xRes = resolutions.resolutions[i].X;
                    footer.yRes = resolutions.resolutions[i].Y;
                    footer.framesPerFrame = 1;
                    footer.type = "422";
                    return footer;
                }
            }

            // Otherwise the stream is tested as a grid of 1024 x 680 images of 1024*680*2 =
            // 1392640 bytes each. framesPerFrame becomes the tile count, so 5570560 bytes gives
            // 5570560/2/696320 = 4, laid out 2 x 2.
            if (size % 1392640 == 0)
            {
                footer.xRes = 1024;
                footer.yRes = 680;
                footer.framesPerFrame = size / 2 / 696320;
                // Only the counts listed here get a grid shape. Any other count, such as 3, leaves
                // framesX and framesY at 0.
                switch (footer.framesPerFrame)
                {
                    case 2:
                        footer.framesX = 1;
                        footer.framesY = 2;
                        break;
                    case 4:
                        footer.framesX = 2;
                        footer.framesY = 2;
                        break;
                    case 6:
                        footer.framesX = 3;
                        footer.framesY = 2;
                        break;
                    case 9:
                        footer.framesX = 3;
                        footer.framesY = 3;
                        break;
                    case 12:
                        footer.framesX = 4;
                        footer.framesY = 3;
                        break;
                    case 16:
                        footer.framesX = 4;
                        footer.framesY = 4;
                        break;
                    case 20:
                        footer.framesX = 5;
                        footer.framesY = 4;
                        break;
                    case 25:
                        footer.framesX = 5;
                        footer.framesY = 5;
                        break;
                }
                footer.type = "422H";
            }
            else if (size % 1625088 == 0)
            {
                footer.xRes = 1104;
                footer.yRes = 736;
                footer.framesPerFrame = size / 2 / 812544;
                switch (footer.framesPerFrame)
                {
                    case 2:
                        footer.framesX = 1;
                        footer.framesY = 2;
                        break;
                    case 4:
                        footer.framesX = 2;
                        footer.framesY = 2;
                        break;
                    case 6:
                        footer.framesX = 3;
                        footer.framesY = 2;
                        break;
                    case 9:
                        footer.framesX = 3;
                        footer.framesY = 3;
                        break;
                    case 12:
                        footer.framesX = 4;
                        footer.framesY = 3;
                        break;
                    case 16:
                        footer.framesX = 4;
                        footer.framesY = 4;
                        break;
                    case 20:
                        footer.framesX = 5;
                        footer.framesY = 4;
                        break;
                    case 25:
                        footer.framesX = 5;
                        footer.framesY = 5;
                        break;
                }
                footer.type = "422H";
            }
            else
            {
                // An empty type marks a size that matches none of the cases above.
                footer.type = "";
            }
            return footer;
        }
        /// <summary>
        /// Get footer information from file
        /// </summary>
        /// <param name="fileName">File to analyze</param>
        /// <returns>File information</returns>
        public Footer getFooter(string fileName)
        {
            Footer footer = new Footer();

            //Simple 422 file
            FileInfo fileInfo = new FileInfo(fileName);
            try
            {
                // Any name containing ".422" anywhere is sized from its length alone. The cast to
                // int limits this path to lengths that fit in an int.
                if (fileName.Contains(".422"))
                {
                    return getSize((int)fileInfo.Length);
                }
                
                // Other files carry a 32-byte trailer at their end, and only its first 16 bytes
                // are decoded below.
                byte[] footerBytes = new byte[32];
                using (FileStream sourceStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    int startPos = 0, readCount = 0;
                    sourceStream.Seek(fileInfo.Length - 32, SeekOrigin.Begin);
                    while ((readCount = sourceStream.Read(footerBytes, startPos, footerBytes.Length - startPos)) > 0)
                    {
                        startPos += readCount;
                    }
                    sourceStream.Close();
                }
                
                // Bytes 0 to 3 are taken as four characters. The numbers after them are
                // little-endian: 16-bit width and height at offsets 4 and 6, then 32-bit frame
                // size and frame count at 8 and 12. For example, bytes 4 and 5 holding 0x50 and
                // 0x04 give 0x50 + 0x04*256 = 1104.
                char[] charTmp = { (char)footerBytes[0], (char)footerBytes[1], (char)footerBytes[2], (char)footerBytes[3] };
                footer.type = new string(charTmp);
                footer.xRes = footerBytes[4] + (footerBytes[5] << 8);
                footer.yRes = footerBytes[6] + (footerBytes[7] << 8);
                footer.frameSize = footerBytes[8] + (footerBytes[9] << 8) + (footerBytes[10] << 16) + (footerBytes[11] << 24);
                footer.frameCount = footerBytes[12] + (footerBytes[13] << 8) + (footerBytes[14] << 16) + (footerBytes[15] << 24);
                // Trailer files use matrix row 1, while files sized by getSize use row 0.
                footer.colorMatrix = 1;

                //Cineform footer
                if (footer.type == "YUVI" || footer.type == "YUVM" || footer.type == "RAWI" || footer.type == "RAWM")
                {
                    footer.framesPerFrame = 1;
                    // The stored count is replaced by the number of whole frames that fit in the
                    // file. A zero frameSize makes this division throw, and the catch then returns
                    // the footer as filled so far.
                    footer.frameCount = (int)(fileInfo.Length / footer.frameSize);
                    return footer;
                }
            }
            catch { }

            // For other types, or after any exception, the footer is returned with whatever fields
            // were set before that point.
            return footer;
        }
        /// <summary>
        /// Convert input YUV color to RGB
        /// </summary>
        /// <param name="y">Input Y</param>
        /// <param name="u">Input U</param>
        /// <param name="v">Input V</param>
        /// <returns>Output RGB color values</returns>
        public PixelData color(int y, int u, int v)
        {
            PixelData pixelData = new PixelData();
            // The sbyte cast reads U and V as signed, so bytes 128 to 255 become -128 to -1. Each
            // sum is truncated toward zero and clamped to 0..255. With the current rows, y = 100
            // and v = 20 give red = 100 + 1.403*20 = 128.06, which becomes 128.
            int red = (int)(y + matrix[0] * (sbyte)u + matrix[1] * (sbyte)v);
            if (red < 0)
            { 
                red = 0; 
            }
            else if (red > 255)
            {  
                red = 255; 
            }
            int green = (int)(y - matrix[2] * (sbyte)u - matrix[3] * (sbyte)v);
            if (green < 0)
            {
                green = 0; 
            }
            else if (green > 255)
            {
                green = 255; 
            }
            int blue = (int)(y + matrix[4] * (sbyte)u + matrix[5] * (sbyte)v);
            if (blue < 0)
            {
                blue = 0; 
            }
            else if (blue > 255)
            { 
                blue = 255;
            }
            pixelData.red = (byte)red;
            pixelData.green = (byte)green;
            pixelData.blue = (byte)blue;

            return pixelData;
        }
        /// <summary>
        /// Get encoder to save image
        /// </summary>
        /// <param name="format">Image format (bmp, jpg, png, tif)</param>
        /// <returns>Encoder</returns>
        public ImageCodecInfo GetEncoder(ImageFormat format)
        {
            // This searches the installed decoders for one whose FormatID matches the format's
            // Guid, and returns null when none matches.
            ImageCodecInfo[] codecs = ImageCodecInfo.GetImageDecoders();

            foreach (ImageCodecInfo codec in codecs)
            {
                if (codec.FormatID == format.Guid)
                {
                    return codec;
                }
            }
            return null;
        }
        /// <summary>
        /// Resize image
        /// </summary>
        /// <param name="image">Image to resize</param>
        /// <param name="width">New width</param>
        /// <param name="height">New height</param>
        /// <param name="quality">Index of resizing algorithm</param>
        /// <returns>Resized image</returns>
        public Bitmap resizeImage(Bitmap image, int width, int height, int quality)
        {
            // Quality 0, 1 and 2 select nearest-neighbour, bilinear and bicubic resizing. Any
            // other value, such as the -1 used for previews, falls back to nearest-neighbour. The
            // filter returns a new bitmap and leaves the input for the caller to dispose.
            switch (quality)
            {
                case 0:
                    image = new ResizeNearestNeighbor(width, height).Apply(image);
                    break;
                case 1:
                    image = new ResizeBilinear(width, height).Apply(image);
                    break;
                case 2:
                    image = new ResizeBicubic(width, height).Apply(image);
                    break;
                default:
                    image = new ResizeNearestNeighbor(width, height).Apply(image);
                    break;
            }

            return image;
        }
        /// <summary>
        /// Rotate images
        /// </summary>
        /// <param name="image">Image to rotate</param>
        /// <param name="rotationAngle">Rotation anglo</param>
        /// <param name="quality">Index of rotation algorithm</param>
        /// <returns>Rotated image</returns>
        public Bitmap rotateImage(Bitmap image, int rotationAngle, int quality)
        {
            // This uses the same three-way choice of algorithm as resizeImage, including the
            // nearest-neighbour fallback for any other value.
            switch (quality)
            {
                case 0:
                    image = new RotateNearestNeighbor(rotationAngle, true).Apply(image);
                    break;
                case 1:
                    image = new RotateBilinear(rotationAngle, true).Apply(image);
                    break;
                case 2:
                    image = new RotateBicubic(rotationAngle, true).Apply(image);
                    break;
                default:
                    image = new RotateNearestNeighbor(rotationAngle, true).Apply(image);
                    break;
            }

            return image;
        }
        /// <summary>
        /// Crop image
        /// </summary>
        /// <param name="image">Image to crop</param>
        /// <param name="left">Crop on left side</param>
        /// <param name="right">Crop on right side</param>
        /// <param name="top">Crop on top side</param>
        /// <param name="bottom">Crop on bottom side</param>
        /// <param name="preview">Just visualize cropped area</param>
        /// <returns>Cropped image</returns>
        public Bitmap cropImage(Bitmap image, int left, int right, int top, int bottom, bool preview)
        {
            
            // Preview draws 2-pixel red lines at each crop edge onto the input bitmap itself and
            // returns that same object, so the caller's image is changed in place.
            if (preview)
            {
                using (var graphics = Graphics.FromImage(image))
                using (Pen pen = new Pen(Color.Red, 2))
                {
                    graphics.DrawLine(pen, new Point(left, 0), new Point(left, image.Height));
                    graphics.DrawLine(pen, new Point(image.Width - right, 0), new Point(image.Width - right, image.Height));
                    graphics.DrawLine(pen, new Point(0, top), new Point(image.Width, top));
                    graphics.DrawLine(pen, new Point(0, image.Height- bottom), new Point(image.Width, image.Height - bottom));
                }
            }
            else
            {
                // The kept rectangle starts at (left, top) and loses right and bottom from the far
                // edges. A 1024 x 680 image with left 10, right 20, top 5 and bottom 15 keeps 994
                // x 660 starting at (10, 5).
                Crop filter = new Crop(new Rectangle(left, top, image.Width - left - right, image.Height - top - bottom));
                image = filter.Apply(image);
            }

            return image;
        }
    }
}
