using System.Drawing;
using System.Drawing.Imaging;

namespace _442ToImage
{
    /// <summary>
    /// 24-bit RGB bitmap written pixel by pixel through pointers
    /// </summary>
    public unsafe class UnsafeBitmap
    {
        private Bitmap bitmap;
        private BitmapData bitmapData;
        private byte* pBase;        //First byte of the locked bits

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="width">Image width</param>
        /// <param name="height">Image height</param>
        public UnsafeBitmap(int width, int height)
        {
            bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
        }
        /// <summary>
        /// Image
        /// </summary>
        public Bitmap Bitmap
        {
            get { return bitmap; }
        }
        /// <summary>
        /// Lock bits before setting pixels
        /// </summary>
        public void LockBitmap()
        {
            bitmapData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            pBase = (byte*)bitmapData.Scan0.ToPointer();
        }
        /// <summary>
        /// Set pixel color
        /// </summary>
        /// <param name="x">Column</param>
        /// <param name="y">Row</param>
        /// <param name="colour">Blue, green and red bytes</param>
        public void SetPixel(int x, int y, PixelData colour)
        {
            // Rows are Stride bytes apart and each pixel takes three bytes, blue first, as
            // PixelData is laid out. There is no bounds check.
            *(PixelData*)(pBase + y * bitmapData.Stride + x * 3) = colour;
        }
        /// <summary>
        /// Unlock bits after setting pixels
        /// </summary>
        public void UnlockBitmap()
        {
            bitmap.UnlockBits(bitmapData);
            bitmapData = null;
            pBase = null;
        }
    }
}
