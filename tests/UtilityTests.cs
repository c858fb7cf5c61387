/*
 * The tests write a small FITS file, made of header cards and a 5 x 3 big-endian 16-bit frame, and
 * read it back through Fits, the program's Header, ImageData and Pix in the order the program
 * joins them. The header is read first, which leaves the shared stream at the data for
 * ImageData.Read. Other tests check that a missing keyword throws, that PixelValue is zero off the
 * frame, and the mode and median helpers.
 */
using FITSreaderWPF;
using nom.tam.fits;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Xunit;

namespace FITSreaderWPF.Tests
{
    public class UtilityTests
    {
        static readonly string[] Cards =
        {
            "SIMPLE  =                    T",
            "BITPIX  =                   16",
            "NAXIS   =                    2",
            "NAXIS1  =                    5",
            "NAXIS2  =                    3",
            "BZERO   =              32768.0",
            "BSCALE  =                  2.0 / scaled for the test",
            "XPIXSZ  =                  5.4",
            "YPIXSZ  =                  5.6",
            "XBINNING=                    2",
            "YBINNING=                    1",
            "EXPTIME =                 30.0 / seconds",
            "FOCALLEN=                  800",
            "DATE-OBS= '2016-05-01T21:30:15.250' / UTC",
        };

        /// <summary>
        /// Writes a 5 x 3 frame whose raw value at (x, y) is 10 * y + x, with -300 at (4, 1).
        /// </summary>
        static string WriteFrame(IEnumerable<string> cards)
        {
            var header = new StringBuilder();
            // Each card fills one 80-character card slot.
            foreach (var c in cards) header.Append(c.PadRight(80));
            // END closes the cards, and the blanks added after it bring the 15 cards (1200
            // characters) up to one whole 2880-byte block.
            header.Append("END".PadRight(80));
            while (header.Length % 2880 != 0) header.Append(' ');
            // Only the first 30 bytes hold pixels; the zeros after them complete one data block.
            var data = new byte[2880];
            for (int y = 0; y < 3; y++)
            {
                for (int x = 0; x < 5; x++)
                {
                    short v = (short)(x == 4 && y == 1 ? -300 : 10 * y + x);
                    // The high byte comes first, as ImageData.Read expects; -300 is stored as
                    // 0xFE, 0xD4.
                    data[2 * (5 * y + x)] = (byte)(v >> 8);
                    data[2 * (5 * y + x) + 1] = (byte)v;
                }
            }
            string path = Path.GetTempFileName();
            using (var f = File.Create(path))
            {
                var h = Encoding.ASCII.GetBytes(header.ToString());
                f.Write(h, 0, h.Length);
                f.Write(data, 0, data.Length);
            }
            return path;
        }

        [Fact]
        public void ReadsFrameAsReadFileJoinsTheClasses()
        {
            string path = WriteFrame(Cards);
            var fits = new Fits(path);
            // FITS numbers keep their decimal point on a machine whose culture uses a comma.
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            var header = new FITSreaderWPF.Header(fits.Stream);
            CultureInfo.CurrentCulture = culture;
            var image = new ImageData(header.h);
            // This read must come after the header, which stops the stream at the start of the
            // data.
            image.Read(fits.Stream);
            var data = (Array[])image.DataArray;
            fits.Close();
            File.Delete(path);
            var p = new Pix(data, header.BZERO, header.BSCALE);

            Assert.Equal(new double[] { 32768, 2, 5, 3, 5.4, 5.6, 2, 1, 30, 800 },
                new double[] { header.BZERO, header.BSCALE, header.NAXIS1, header.NAXIS2, header.XPIXSZ, header.YPIXSZ, header.XBINNING, header.YBINNING, header.EXPTIME, header.FOCALLEN });
            Assert.Equal(10, header.Count);
            // The expected time has no fraction, so the .250 seconds in DATE-OBS must not reach
            // DATEOBS.
            Assert.Equal(new DateTime(2016, 5, 1, 21, 30, 15), header.DATEOBS);
            // The size is 2 bytes × 5 × 3 pixels, or 30 bytes.
            Assert.Equal(30, image.Size);
            Assert.Equal(5, p.xLength);
            Assert.Equal(3, p.yLength);
            // The raw value at (3, 2) is 10 × 2 + 3 = 23, which is scaled by BSCALE 2 and offset
            // by BZERO.
            Assert.Equal(32768 + 2 * 23, p.PixelValue(3, 2));
            Assert.Equal(32768 - 2 * 300, p.PixelValue(4, 1));
        }

        [Fact]
        public void FrameWithoutAKeywordThrows()
        {
            string path = WriteFrame(Array.FindAll(Cards, c => !c.StartsWith("FOCALLEN")));
            var fits = new Fits(path);
            // FindCard returns null for the missing key, and the program's Header is expected to
            // fail with this exception.
            Assert.Throws<NullReferenceException>(() => new FITSreaderWPF.Header(fits.Stream));
            fits.Close();
            File.Delete(path);
        }

        [Fact]
        public void PixelValueOutsideTheFrameIsZero()
        {
            var p = new Pix(new Array[] { new short[] { 1, 2, 3 }, new short[] { 4, 5, 6 } });
            // With no BZERO or BSCALE given, the raw 6 comes back offset by 32768 at scale 1.
            Assert.Equal(32768 + 6, p.PixelValue(2, 1));
            Assert.Equal(0, p.PixelValue(-1, 0));
            Assert.Equal(0, p.PixelValue(3, 0));
            Assert.Equal(0, p.PixelValue(0, -1));
            Assert.Equal(0, p.PixelValue(0, 2));
        }

        [Fact]
        public void ModeAndMedianAsPixDefinesThem()
        {
            var p = new Pix(new Array[] { new short[] { 0 } });
            Assert.Equal(7, p.mode(new double[] { 5, 7, 9, 7 }));
            Assert.Equal(-1, p.mode(new double[0]));
            // 500 is the midpoint of the smallest and largest values, (100 + 900) / 2, not the
            // middle element 120.
            Assert.Equal(500, p.median(new double[] { 120, 900, 100 }));
        }
    }
}
