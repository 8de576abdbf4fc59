/*
 * Tests footer reading, frame decoding, the image transforms and the project's Queue, on files
 * written to fresh temporary folders. tempFile and footerFile build inputs that HdrTests and
 * ProgramTests reuse, and vga is a resolution list holding only 640 x 480. argb turns a PixelData
 * from Utilities.color into an ARGB value that can be compared with Bitmap.GetPixel.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace _442ToImage.Tests
{
    public class UtilitiesTests
    {
        internal static Resolutions vga = new Resolutions { resolutions = new[] { new Point(640, 480) } };

        /// <summary>
        /// Write bytes to a new file in a folder of its own
        /// </summary>
        internal static string tempFile(string name, byte[] bytes)
        {
            // A new GUID folder for each file keeps names like frame.422 from clashing and keeps
            // outputs written beside their inputs apart.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, name), bytes);
            return Path.Combine(folder, name);
        }

        /// <summary>
        /// Grey frames (U and V 0, one Y each) followed by a 32-byte "YUVI" footer
        /// </summary>
        internal static string footerFile(int xRes, int yRes, int frameSize, params byte[] ys)
        {
            // Each frame takes xRes * yRes * 2 bytes, and the last 32 bytes are the footer, zero
            // except for the fields set below.
            byte[] bytes = new byte[xRes * yRes * 2 * ys.Length + 32];
            // Odd offsets hold Y in U Y V Y order, and i / (xRes * yRes * 2) is the frame index;
            // for example, with 8 x 4 frames, offset 65 falls in frame 1.
            for (int i = 1; i < bytes.Length - 32; i += 2)
            {
                bytes[i] = ys[i / (xRes * yRes * 2)];
            }
            // Sizes are stored low byte first: width and height in two bytes each, frameSize in
            // three, then a zero byte and the frame count.
            int[] fields = { 'Y', 'U', 'V', 'I', xRes, xRes >> 8, yRes, yRes >> 8, frameSize, frameSize >> 8, frameSize >> 16, 0, ys.Length };
            for (int i = 0; i < fields.Length; i++)
            {
                bytes[bytes.Length - 32 + i] = (byte)fields[i];
            }
            return tempFile("clip.yuv", bytes);
        }

        static int argb(PixelData pixel)
        {
            return Color.FromArgb(pixel.red, pixel.green, pixel.blue).ToArgb();
        }

        [Fact]
        public void Single422FrameIsSizedByLengthAndConvertedInUYVYOrder()
        {
            // 614400 bytes is one 640 x 480 frame at two bytes per pixel, so getFooter sizes this
            // .422 file from its length and the vga list.
            byte[] yuv = new byte[614400];
            new Random(1).NextBytes(yuv);
            string file = tempFile("frame.422", yuv);
            Utilities utilities = new Utilities(vga);

            Footer footer = utilities.getFooter(file);
            Assert.Equal(new object[] { 640, 480, "422" }, new object[] { footer.xRes, footer.yRes, footer.type });
            Bitmap bitmap = utilities.yuvToBitmap(file, 0, footer);
            Assert.Equal(new Size(640, 480), bitmap.Size);
            // Pixels 2 and 3 of row 1 share one U Y V Y group.
            int i = (640 + 2) * 2;
            // With i = (640 + 2) * 2 = 1284, pixel 2 uses Y at i + 1 and pixel 3 uses Y at i + 3,
            // with U at i and V at i + 2 for both.
            Assert.Equal(argb(utilities.color(yuv[i + 1], yuv[i], yuv[i + 2])), bitmap.GetPixel(2, 1).ToArgb());
            Assert.Equal(argb(utilities.color(yuv[i + 3], yuv[i], yuv[i + 2])), bitmap.GetPixel(3, 1).ToArgb());
        }

        [Fact]
        public void Tiled422PlacesEachTile()
        {
            // Four blocks of 1392640 bytes, each a 1024 x 680 tile at two bytes per pixel, where
            // every Y in block k is 40 + 50k.
            byte[] yuv = new byte[4 * 1392640];
            for (int i = 1; i < yuv.Length; i += 2)
            {
                yuv[i] = (byte)(40 + 50 * (i / 1392640));
            }
            string file = tempFile("tiles.422", yuv);
            Utilities utilities = new Utilities(vga);

            Bitmap bitmap = utilities.yuvToBitmap(file, 0, utilities.getFooter(file));
            // The four tiles form a 2048 x 1360 image, two tiles wide and two high.
            Assert.Equal(new Size(2048, 1360), bitmap.Size);
            // The probes fall in the top-left, top-right, bottom-left and bottom-right tiles, so
            // the blocks fill the image in that order.
            Assert.Equal(new[] { 40, 90, 140, 190 }, new[] { bitmap.GetPixel(0, 0).R, bitmap.GetPixel(1030, 3).R, bitmap.GetPixel(7, 682).R, bitmap.GetPixel(2047, 1359).R }.Select(r => (int)r));
        }

        [Fact]
        public void FooterFileCountsFramesAndReadsTheChosenOne()
        {
            // Two 8 x 4 frames of 64 bytes each, with Y values 10 and 200.
            string file = footerFile(8, 4, 64, 10, 200);
            Utilities utilities = new Utilities(vga);

            Footer footer = utilities.getFooter(file);
            Assert.Equal(2, footer.frameCount);
            Assert.Equal(200, utilities.yuvToBitmap(file, 1, footer).GetPixel(7, 3).G);

            // The same frame and footer written past 2 GiB into an otherwise empty file.
            byte[] tail = File.ReadAllBytes(footerFile(8, 4, 64, 200));
            string large = tempFile("long.yuv", new byte[0]);
            using (FileStream f = File.OpenWrite(large))
            {
                // The file holds 2^31 + 64 zero bytes, then one 64-byte frame and the footer.
                // Without the 32 footer bytes that is 2^31 + 128 = 64 * (2^25 + 2).
                f.Seek((1L << 31) + 64, SeekOrigin.Begin);
                f.Write(tail, 0, tail.Length);
            }
            footer = utilities.getFooter(large);
            // Here frameCount comes from the file length rather than the footer's count byte of 1,
            // and the last frame lies past the range of an int offset.
            Assert.Equal((1 << 25) + 2, footer.frameCount);
            Assert.Equal(200, utilities.yuvToBitmap(large, (1 << 25) + 1, footer).GetPixel(7, 3).G);
            File.Delete(large);
        }

        [Fact]
        public void FrameSizeNotMatchingResolutionIsRejected()
        {
            // Frame size 60 instead of 8 * 4 * 2 = 64.
            string file = footerFile(8, 4, 60, 10, 200);
            Utilities utilities = new Utilities(vga);

            Assert.Throws<ArgumentException>(() => utilities.yuvToBitmap(file, 0, utilities.getFooter(file)));
        }

        [Fact]
        public void ResizeRotateAndCropMovePixels()
        {
            Bitmap image = new Bitmap(20, 10);
            image.SetPixel(5, 2, Color.White);
            Utilities utilities = new Utilities(vga);

            // Doubling with mode 0 maps pixel (5, 2) to the 2 x 2 block from (10, 4) to (11, 5).
            Bitmap resized = utilities.resizeImage(image, 40, 20, 0);
            Assert.Equal(new Size(40, 20), resized.Size);
            Assert.Equal(Color.White.ToArgb(), resized.GetPixel(11, 5).ToArgb());

            // A quarter turn counter-clockwise about the centre of a 10 x 10 image takes (5, 2) to
            // (2, 4).
            Bitmap rotated = utilities.rotateImage(utilities.cropImage(image, 0, 10, 0, 0, false), 90, 0);
            // Cutting 10 columns off the right leaves 10 x 10, and a 90-degree turn keeps that
            // size.
            Assert.Equal(new Size(10, 10), rotated.Size);
            Assert.Equal(Color.White.ToArgb(), rotated.GetPixel(2, 4).ToArgb());

            Bitmap cropped = utilities.cropImage(image, 2, 3, 1, 4, false);
            // Margins of left 2, right 3, top 1 and bottom 4 leave 15 x 5 and shift (5, 2) to (3,
            // 1).
            Assert.Equal(new Size(15, 5), cropped.Size);
            Assert.Equal(Color.White.ToArgb(), cropped.GetPixel(3, 1).ToArgb());

            // With true, cropImage returns the same bitmap with the crop border drawn in red
            // instead of cutting it; (4, 5) lies on the left margin line and (12, 2) on the top
            // one.
            Bitmap preview = utilities.cropImage(image, 4, 4, 2, 2, true);
            Assert.Same(image, preview);
            Assert.Equal(Color.Red.ToArgb(), preview.GetPixel(4, 5).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), preview.GetPixel(12, 2).ToArgb());
        }

        [Fact]
        public void QueueKeepsOrder()
        {
            // Queue is the project's class here; Dequeue(2) returns the next two items as an
            // array, and Contains sees only items still queued.
            Queue<int> queue = new Queue<int>(5);
            foreach (int i in new[] { 1, 2, 3, 4, 5 })
            {
                queue.Enqueue(i);
            }

            Assert.Equal(1, queue.Peek());
            Assert.Equal(1, queue.Dequeue());
            Assert.Equal(new[] { 2, 3 }, queue.Dequeue(2));
            Assert.True(queue.Contains(4));
            Assert.False(queue.Contains(2));
            Assert.Equal(2, queue.Count);
        }
    }
}
