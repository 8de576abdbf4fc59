/*
 * Runs the HDR fusion path of Utilities on a synthetic three-frame clip, using the config.xml
 * beside the built assembly and writing output to the clip's temporary folder. fuse applies each
 * test's changes to the config before fusing. It returns the output path without an extension, so
 * each test appends the one it expects. The last test checks that a conversion error inside
 * yuvToHDRBitmap reaches the caller within a time limit.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Xunit;

namespace _442ToImage.Tests
{
    public class HdrTests
    {
        /// <summary>
        /// Fuse three frames of different brightness with the shipped config.xml, changed by tune
        /// </summary>
        static string fuse(int id, Action<Config> tune)
        {
            // Three 64 x 48 frames at two bytes per pixel give frameSize 6144 = 64 * 48 * 2. Their
            // Y values 40, 120 and 220 make a dark, a middle and a bright frame.
            string file = UtilitiesTests.footerFile(64, 48, 6144, 40, 120, 220);
            string work = Path.GetDirectoryName(new Uri(typeof(Utilities).Assembly.CodeBase).LocalPath);
            Config config;
            using (FileStream f = File.OpenRead(Path.Combine(work, "config.xml")))
            {
                config = (Config)new XmlSerializer(typeof(Config)).Deserialize(f);
            }
            // Output goes to the clip's own folder so runs do not collide; tune runs afterwards
            // and can still override these settings.
            config.output.directory = Path.GetDirectoryName(file);
            config.output.fileNameStart = "hdr";
            tune(config);
            Utilities utilities = new Utilities(UtilitiesTests.vga);
            Footer footer = utilities.getFooter(file);

            // Frames 0 to 2 of the same file form one bracket, with 0 passed in the same position
            // as Program passes it.
            utilities.yuvToHDRBitmap(Enumerable.Range(0, 3).Select(i => new InputFile(file, 1, footer, i)).ToArray(), config.hdr, config.output, 0, id);

            // Fusing must leave no file matching 0?.bmp in the assembly folder.
            Assert.Empty(Directory.GetFiles(work, "0?.bmp"));
            return Path.Combine(config.output.directory, string.Format("hdr{0:00000}", id));
        }

        [Fact]
        public void EnfuseWritesOneImageAtTheOutputPath()
        {
            // Format 2 selects PNG, and the fused image keeps the 64 x 48 frame size.
            using (Image image = Image.FromFile(fuse(7, config => config.output.format = 2) + ".png"))
            {
                Assert.Equal(new Size(64, 48), image.Size);
            }
        }

        [Fact]
        public void EnfuseAcceptsTunedOptions()
        {
            // Weights are passed with a decimal point whatever the locale.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE formats 0.5 as "0,5"; the original culture is put back in finally so later
            // tests are unaffected.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                string output = fuse(0, config =>
                {
                    config.hdr.autoMode = false;
                    config.hdr.contrastWindow = 7;
                    config.hdr.greyProjector = 1;
                    config.hdr.wrap = 1;
                    config.hdr.exposureWeight = 0.5;
                });
                // The format is left as config.xml gives it, and the test expects JPEG output from
                // it.
                Assert.True(File.Exists(output + ".jpg"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void BracketThatCannotBeConvertedIsPassedOn()
        {
            // Frame size 60 does not equal 8 * 4 * 2 = 64, so conversion throws ArgumentException.
            string file = UtilitiesTests.footerFile(8, 4, 60, 10, 200);
            Utilities utilities = new Utilities(UtilitiesTests.vga);
            Footer footer = utilities.getFooter(file);

            // The conversion runs on a separate task so a hang ends at the 30-second Wait instead
            // of blocking the test run.
            Task fusing = Task.Run(() => utilities.yuvToHDRBitmap(new[] { new InputFile(file, 1, footer, 0) }, new HDR { imagesCount = 1 }, new Output(), 0, 0));
            // Wait throws once the conversion's exception is passed on, and returns false on a hang.
            Assert.IsType<ArgumentException>(Assert.Throws<AggregateException>(() => fusing.Wait(30000)).InnerException);
        }
    }
}
