using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace _442ToImage {
    /// <summary>
    /// Struct containing information about a video file enetered by the user.
    /// </summary>
    public struct InputFile {
        /// <summary>
        /// Full path to a file.
        /// </summary>
        public string filename;
        /// <summary>
        /// Particular file's footer information.
        /// </summary>
        public Footer footer;
        /// <summary>
        /// The file's order number. Used for determining the link between files displaying in the "Input files" window
        /// and the rest of the application. This number represents the file's position in that (and only that) window.
        /// For example, the first file added will have its order number set to 1, the second - 2 and so on.
        /// Should the first file be deleted, the order number of all following files will be decremeneted by 1.
        /// The order number <b>doesn't have any relevance</b> within the program's other functionalities.
        /// This number is set by <see cref="LiveTable"/>.
        /// </summary>
        public int orderNo;
        /// <summary>
        /// the frame ID of the FIRST frame in the file. Defined by <see cref="LiveTable"/>
        /// </summary>
        public int frameID;

        /// <summary>
        /// Because InputFile is a struct, assigning it copies every field, so changing orderNo or
        /// frameID on a copy leaves the stored entry unchanged. The footer is a class reference,
        /// though, so all copies share one Footer object, and a change made through any copy is
        /// seen by all of them. Note that the id argument sets orderNo and the frame argument sets
        /// frameID, in a different order from the field declarations.
        /// </summary>
        public InputFile(string fileName, int id, Footer foot, int frame) {
            this.filename = fileName;
            this.orderNo = id;
            this.footer = foot;
            this.frameID = frame;
        }
    }
    /// <summary>
    /// Each enable flag gates its own group of settings. When resizeEnable, rotateEnable or
    /// cropEnable is false, the width and height, the angle or the margins beside it are left at
    /// whatever value they hold.
    /// </summary>
    public class ImageData {
        public bool resizeEnable;
        public bool aspectRatio;
        public int width, height;
        /// <summary>
        /// Enum indicating quality of resizing. Higher values for better quality but higher process cost.
        /// </summary>
        public int resizeInterpolationMode;
        public bool rotateEnable;
        public int rotateAngle;
        /// <summary>
        /// Enum indicating quality of rotation. Higher values for better quality but higher process cost.
        /// </summary>
        public int rotateInterpolationMode;
        public bool cropEnable;
        public int leftCropMargin, rightCropMargin, topCropMargin, bottomCropMargin;
    }

    /// <summary>
    /// These output settings are plain public fields with no validation, so ranges such as the 1 to
    /// 100 limit on quality hold only if the code that fills them enforces it.
    /// </summary>
    public class Output {
        /// <summary>
        /// Enum defining one of 4 output image formats: 0 bmp, 1 jpg, 2 png, 3 tif.
        /// </summary>
        public int format;
        /// <summary>
        /// Between 1 and 100.
        /// </summary>
        public int quality;
        public string directory;
        /// <summary>
        /// Determines whether new files will share the same date as the corresponding input file
        /// or (if set to false) will be given the current date as a default.
        /// </summary>
        public bool keepOriginalDate;
        /// <summary>
        /// Determines whether the input files will be deleted (<c>true</c>) or kept (<c>false</c>) when the program finishes executing.
        /// </summary>
        public bool deleteInput;
        /// <summary>
        /// Determines whether new files will be named as described in <see cref="fileNameStart"/>
        /// (<c>true</c>) or will share at least part of the name of the corresponding input file (<c>false</c>).
        /// Please note that if <c>true</c> an index number enclosed in curly brackets will still be added at the
        /// end of the file's name, unless the index is the only difference, e.g. xxx_1 and xxx_2.
        /// </summary>
        public bool rename;
        /// <summary>
        /// The first part of the file name that each new image file will have, ignored if <see cref="rename"/> is set to <c>false</c>.
        /// </summary>
        public string fileNameStart;
    }

    /// <summary>
    /// This class only gathers the exposure-fusion parameters with the path to enfuse.exe. Every
    /// field is public and unchecked, so a zero or empty default is stored as given when enable is
    /// true.
    /// </summary>
    public class HDR {
        /// <summary>
        /// Determines whether each image should be converted to its HDR equivalent.
        /// If <c>true</c> all variables from this class <b>should</b> be initialized with non-default values.
        /// </summary>
        public bool enable;
        public bool autoMode;
        /// <summary>
        /// The frame at which conversion will start.
        /// </summary>
        public int startAt;
        public int imagesCount;
        public int levels, wrap;
        public double exposureWeight, saturationWeight, contrastWeight, entropyWeight, exposureMean, exposureSigma;
        public bool hardMask;
        /// <summary>
        /// Enum defining available structures. Set to 0 for default options.
        /// </summary>
        public int contrastWindow;
        /// <summary>
        /// Enum defining available structures. Set to 0 for default options.
        /// </summary>
        public int greyProjector;
        public int red, green, blue;
        public int contrastEdgeEDGESCALE, contrastEdgeLCESCALE, contrastEdgeLCEFACTOR;
        public int contrestMinCurvature;
        public int entropyWindowSize;
        public int entropyCutoffLOWERCUTOFF, entropyCutoffUPPERCUTOFF;
        /// <summary>
        /// Path to enfuse.exe.
        /// </summary>
        public string enfusePath;
    }
    /// <summary>
    /// Holds user-selected file output and manipulation preferences.
    /// </summary>
    public class Config {
        /// <summary>
        /// The sections are created inline, so a new Config never holds a null output or imageData.
        /// Their members still hold default values, such as zero or null, until they are filled in.
        /// </summary>
        public Output output = new Output();
        public ImageData imageData = new ImageData();
        /// <summary>
        /// Values supposed to be inialized only if <c>HDR.enable</c> equals <c>true</c>
        /// </summary>
        public HDR hdr = new HDR();
    }
    /// <summary>
    /// Includes all avalable resolutions corresponding to footer's types.
    /// </summary>
    public class Resolutions {
        /// <summary>
        /// Each entry is a Point, whose X and Y fields hold a pair of integers. Its contents and
        /// ordering depend on the code that fills the array.
        /// </summary>
        public Point[] resolutions;
    }
    /// <summary>
    /// Class containing information from a file's footer.
    /// </summary>
    public class Footer {
        /// <summary>
        /// Determines the footer's structure: "422" or "422H" for a .422 file, "YUVI", "YUVM", "RAWI" or "RAWM" for a file with a footer.
        /// </summary>
        public string type;
        /// <summary>
        /// Frame resolution width
        /// </summary>
        public int xRes;
        /// <summary>
        /// Frame resolution height
        /// </summary>
        public int yRes;
        /// <summary>
        /// Frame size in bytes
        /// </summary>
        public int frameSize;
        /// <summary>
        /// Frame count (as declared in footer - doesn't have to reflect the actual number of frames in the file).
        /// </summary>
        public int frameCount;
        /// <summary>
        /// Number of subframes in one frame: 1 for a single frame, 0 when the layout is unknown.
        /// </summary>
        public int framesPerFrame;
        /// <summary>
        /// Number of subframes in X axis.
        /// </summary>
        public int framesX;
        /// <summary>
        /// Number of subframes in Y axis.
        /// </summary>
        public int framesY;
        public int colorMatrix;
    }
    /// <summary>
    /// Blue, green and red components of a single pixel.
    /// </summary>
    public struct PixelData {
        /// <summary>
        /// The fields are declared blue, green, red, matching the byte order of a 24-bit GDI+
        /// bitmap pixel. With the default sequential layout they occupy three consecutive bytes, so
        /// reordering them would swap the colour channels for any code that maps raw pixel bytes
        /// onto this struct.
        /// </summary>
        public byte blue, green, red;
    }
}
