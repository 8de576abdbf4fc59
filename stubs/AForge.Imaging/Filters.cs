// Stand-in for the AForge.Imaging library, which no package registry here serves. It holds only
// the filters that src/Utilities.cs calls, and each does its work by handing on to System.Drawing.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace AForge.Imaging.Filters
{
    /// <summary>
    /// Resize to a new width and height, nearest neighbour
    /// </summary>
    public class ResizeNearestNeighbor
    {
        private int width, height;
        private InterpolationMode mode;

        public ResizeNearestNeighbor(int newWidth, int newHeight) : this(newWidth, newHeight, InterpolationMode.NearestNeighbor)
        {
        }
        protected ResizeNearestNeighbor(int newWidth, int newHeight, InterpolationMode interpolation)
        {
            width = newWidth;
            height = newHeight;
            mode = interpolation;
        }
        /// <summary>
        /// Returns a new resized bitmap, the source stays as it was
        /// </summary>
        public Bitmap Apply(Bitmap image)
        {
            Bitmap result = new Bitmap(width, height, image.PixelFormat);
            using (Graphics graphics = Graphics.FromImage(result))
            {
                graphics.InterpolationMode = mode;
                graphics.DrawImage(image, new Rectangle(0, 0, width, height));
            }
            return result;
        }
    }

    /// <summary>
    /// Resize with bilinear interpolation
    /// </summary>
    public class ResizeBilinear : ResizeNearestNeighbor
    {
        public ResizeBilinear(int newWidth, int newHeight) : base(newWidth, newHeight, InterpolationMode.Bilinear)
        {
        }
    }

    /// <summary>
    /// Resize with bicubic interpolation
    /// </summary>
    public class ResizeBicubic : ResizeNearestNeighbor
    {
        public ResizeBicubic(int newWidth, int newHeight) : base(newWidth, newHeight, InterpolationMode.Bicubic)
        {
        }
    }

    /// <summary>
    /// Rotate counter-clockwise by an angle in degrees about the centre, nearest neighbour
    /// </summary>
    public class RotateNearestNeighbor
    {
        private double angle;
        private bool keepSize;
        private InterpolationMode mode;

        public RotateNearestNeighbor(double angle, bool keepSize) : this(angle, keepSize, InterpolationMode.NearestNeighbor)
        {
        }
        protected RotateNearestNeighbor(double rotationAngle, bool keepImageSize, InterpolationMode interpolation)
        {
            angle = rotationAngle;
            keepSize = keepImageSize;
            mode = interpolation;
        }
        /// <summary>
        /// Returns a new rotated bitmap, the source stays as it was. With keepSize the corners
        /// are clipped, else the bitmap grows to hold the whole rotated source. Uncovered pixels
        /// stay black.
        /// </summary>
        public Bitmap Apply(Bitmap image)
        {
            int width = image.Width, height = image.Height;
            if (!keepSize)
            {
                double radians = angle * Math.PI / 180;
                double cos = Math.Abs(Math.Cos(radians)), sin = Math.Abs(Math.Sin(radians));
                width = (int)Math.Round(image.Width * cos + image.Height * sin);
                height = (int)Math.Round(image.Width * sin + image.Height * cos);
            }
            Bitmap result = new Bitmap(width, height, image.PixelFormat);
            using (Graphics graphics = Graphics.FromImage(result))
            {
                graphics.InterpolationMode = mode;
                // Screen y points down, so a negative transform angle turns counter-clockwise.
                graphics.TranslateTransform(width / 2f, height / 2f);
                graphics.RotateTransform((float)-angle);
                graphics.DrawImage(image, -image.Width / 2f, -image.Height / 2f, image.Width, image.Height);
            }
            return result;
        }
    }

    /// <summary>
    /// Rotate with bilinear interpolation
    /// </summary>
    public class RotateBilinear : RotateNearestNeighbor
    {
        public RotateBilinear(double angle, bool keepSize) : base(angle, keepSize, InterpolationMode.Bilinear)
        {
        }
    }

    /// <summary>
    /// Rotate with bicubic interpolation
    /// </summary>
    public class RotateBicubic : RotateNearestNeighbor
    {
        public RotateBicubic(double angle, bool keepSize) : base(angle, keepSize, InterpolationMode.Bicubic)
        {
        }
    }

    /// <summary>
    /// Cut a rectangle out of an image
    /// </summary>
    public class Crop
    {
        private Rectangle rectangle;

        public Crop(Rectangle rect)
        {
            rectangle = rect;
        }
        /// <summary>
        /// Returns the rectangle of the source as a new bitmap
        /// </summary>
        public Bitmap Apply(Bitmap image)
        {
            return image.Clone(rectangle, image.PixelFormat);
        }
    }
}
