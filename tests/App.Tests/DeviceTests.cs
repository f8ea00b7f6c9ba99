/*
 * Checks DeviceHelper and TextMeasurer against their expected behaviour. The device id must be
 * non-empty, at most 256 bytes and the same on every read. The MD5 text must be sixteen formatted
 * bytes with a separator after every third. Measured text must grow with its length, wrap when
 * narrow and gain six pixels of height in edit mode. AppendLog must add one line per call to a
 * file next to the assembly.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DeviceTools;
using Resources2;
using TextMeasurement;
using Xunit;

namespace App.Tests
{
    // Runs DeviceHelper and TextMeasurer against the coredll/aygshell stand-ins (stubs/device).
    public class DeviceTests
    {
        [Fact]
        public void DeviceIdComesFromThisMachineAndIsStable()
        {
            byte[] id = DeviceHelper.ReadDeviceId();
            Assert.NotNull(id);
            Assert.InRange(id.Length, 1, 256);
            // xUnit compares the two arrays element by element, so both reads must return the same
            // bytes.
            Assert.Equal(id, DeviceHelper.ReadDeviceId());
        }

        [Fact]
        public void Md5HexHasSixteenBytesWithASeparatorAfterEveryThird()
        {
            // The product's format and separator texts are stand-in markers; used as they come.
            string format = PayloadLoader.DecodePayloadText(23078);
            string sep = PayloadLoader.DecodePayloadText(23086);
            // oneByte is an alternation of all 256 byte values as the given format renders them,
            // upper-cased and escaped. The pattern therefore accepts exactly those renderings,
            // whatever the format produces.
            string oneByte = "(?:" + string.Join("|", Enumerable.Range(0, 256)
                .Select(b => Regex.Escape(((byte)b).ToString(format).ToUpper()))) + ")";

            string hash = DeviceHelper.ComputeMd5Hex();

            // Five groups of three bytes, each followed by the separator, then one last byte: 5 ×
            // 3 + 1 = 16 bytes and five separators.
            Assert.Matches("^(?:" + oneByte + "{3}" + Regex.Escape(sep) + "){5}" + oneByte + "$", hash);
            // The count is checked apart from the pattern's grouping, and the next line rules out
            // a trailing separator.
            Assert.Equal(5, Regex.Matches(hash, Regex.Escape(sep)).Count);
            Assert.False(hash.EndsWith(sep));
            // Hashing the same device twice must give the same text.
            Assert.Equal(hash, DeviceHelper.ComputeMd5Hex());
        }

        /// <summary>
        /// The 10×10 bitmap only provides a Graphics object. The layout rectangle starts at (5, 7),
        /// is 20 high and takes the given width.
        /// </summary>
        static Size Measure(string text, int width, bool edit = false)
        {
            using (var bitmap = new Bitmap(10, 10))
            using (var g = Graphics.FromImage(bitmap))
                return TextMeasurer.MeasureText(g, text, new Rectangle(5, 7, width, 20), edit);
        }

        [Fact]
        public void MeasuringRules()
        {
            const string text = "the quick brown fox jumps over the lazy dog";
            Size one = Measure("fox", 400);
            Assert.True(one.Width > 0 && one.Height > 0);

            Size longer = Measure(text, 400);
            Assert.True(longer.Width > one.Width && longer.Height >= one.Height);

            // At width 60 the sentence has to wrap, so it comes out taller than at 400 yet no
            // wider than 60.
            Size narrow = Measure(text, 60);
            Assert.True(narrow.Height > longer.Height);
            Assert.True(narrow.Width <= 60);

            // Edit mode keeps the width and adds exactly 6 to the height. For example, if longer
            // is 250×15, the edit measure must be 250×21.
            Assert.Equal(new Size(longer.Width, longer.Height + 6), Measure(text, 400, edit: true));
        }

        [Fact]
        public void MeasuresRealControls()
        {
            using (var form = new Form())
            using (var label = new Label { Width = 80 })
            using (var box = new TextBox { Width = 80, Multiline = true })
            {
                form.Controls.Add(label);
                form.Controls.Add(box);
                Size forLabel = TextMeasurer.MeasureControlText(label, "some text", label.ClientRectangle);
                Size forBox = TextMeasurer.MeasureControlText(box, "some text", box.ClientRectangle);

                Assert.False(forLabel.IsEmpty);
                Assert.True(forLabel.Width > 0 && forLabel.Height > 0);
                // For the same text and an equal width of 80, the multiline text box must measure
                // exactly 6 taller than the label, matching the edit rule above.
                Assert.Equal(forLabel.Height + 6, forBox.Height);
            }
        }

        [Fact]
        public void LogLinesLandInTheProgramsFolder()
        {
            // The log file sits in the folder of the assembly that holds DeviceHelper.
            string log = Path.Combine(Path.GetDirectoryName(typeof(DeviceHelper).Assembly.Location), PayloadLoader.DecodePayloadText(23092));
            // Deleting first leaves only this test's two lines in the file. File.Delete does not
            // throw when the file is absent.
            File.Delete(log);
            DeviceHelper.AppendLog("first line");
            DeviceHelper.AppendLog("second line");
            string[] lines = File.ReadAllLines(log);
            Assert.Equal(2, lines.Length);
            // EndsWith allows for any text the logger puts before each message.
            Assert.EndsWith("first line", lines[0]);
            Assert.EndsWith("second line", lines[1]);
        }
    }
}
