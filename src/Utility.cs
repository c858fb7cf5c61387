/*
 * Wraps the FITS library's header and pixel data for the star measurement. Header reads a fixed
 * list of numeric cards plus DATE-OBS into fields and a lookup table. Pix turns rows of 16-bit
 * samples into scaled values that read as 0 outside the image. Star carries one frame's peak,
 * centroid and time from the reading step to the calculation.
 */
using nom.tam.fits;
using nom.tam.util;
using System;

namespace FITSreaderWPF
{
    public class Header
    {
        //fits.ImageDataがexptime等を持っていないので、
        //fits.HeaderからStringで抜いて変換する。
        public double BZERO = 0, BSCALE = 0, NAXIS1 = 0, NAXIS2 = 0;
        public double XPIXSZ = 0, YPIXSZ = 0, XBINNING = 0, YBINNING = 0;
        public double EXPTIME = 0;
        public double FOCALLEN = 0;
        public DateTime DATEOBS;
        public nom.tam.fits.Header h;
        public int Count { get { return count; } }
        /// <summary>
        /// Each name is looked up and parsed as a number with the invariant culture, and Values is
        /// filled in this order.
        /// </summary>
        public string[] Keys = new string[]{"BZERO","BSCALE","NAXIS1","NAXIS2","XPIXSZ","YPIXSZ","XBINNING","YBINNING", "EXPTIME", "FOCALLEN"};
        int count = 0;
        public System.Collections.Generic.Dictionary<string, double> Values = new System.Collections.Generic.Dictionary<string, double>();

        public Header(ArrayDataIO o)
        {
            h = new nom.tam.fits.Header(o);
            //fitsのheaderを使ってheaderクラス生成
            foreach (string k in Keys)
            {
                Values.Add(k, Convert.ToDouble(h.FindCard(k).Value, System.Globalization.CultureInfo.InvariantCulture));
            }
            BZERO = Values["BZERO"];
            BSCALE = Values["BSCALE"];
            NAXIS1 = Values["NAXIS1"];
            NAXIS2 = Values["NAXIS2"];
            XPIXSZ = Values["XPIXSZ"];
            YPIXSZ = Values["YPIXSZ"];
            XBINNING = Values["XBINNING"];
            YBINNING = Values["YBINNING"];
            EXPTIME = Values["EXPTIME"];
            FOCALLEN = Values["FOCALLEN"];

            // Takes characters 0–9 as the date and 11–18 as the time of a value shaped like
            // YYYY-MM-DDThh:mm:ss.sss, skipping the separator and dropping fractional seconds; the
            // current culture parses the result.
            string dt = h.FindCard("DATE-OBS").Value;//UTCで求められている
            System.Diagnostics.Debug.WriteLine(dt.Substring(0, 10) + " " + dt.Substring(11, 8));
            DATEOBS = DateTime.Parse(dt.Substring(0, 10) + " " + dt.Substring(11, 8));
            // Count equals the number of parsed keys; cmHeader_Click shows the viewer only when it
            // is above 0.
            count = Values.Count;
        }
    }

    public class Pix
    {
        Array[] array;//array[Y][X]
        int xL, yL;
        double x, y, v;//高さ(Y)s、幅(x)s、値s

        public int xLength { get { return xL; } }
        public int yLength { get { return yL; } }
        /// <summary>
        /// These defaults apply only to the constructors that take no bz and bs.
        /// </summary>
        double bzero = 32768, bscale = 1;
        
        public Pix(Array[] a)
        {
            array = a;
            yL = a.Length;
            xL = a[0].Length;
        }

        public Pix(Array[] a, double bz, double bs)
        {
            array = a;
            yL = a.Length;
            xL = a[0].Length;
            bzero = bz;
            bscale = bs;
        }

        //座標指定構文
        public Pix(Array[] a, double x, double y, double v)
        {
            array = a;
            yL = a.Length;
            xL = a[0].Length;
            this.x = x;
            this.y = y;
            this.v = v;
        }
        //座標指定構文
        public Pix(Array[] a, double x, double y, double v, double bz, double bs)
        {
            array = a;
            yL = a.Length;
            xL = a[0].Length;
            this.x = x;
            this.y = y;
            this.v = v;
            bzero = bz;
            bscale = bs;
        }

        /// <summary>
        /// Same counting as MainWindow.mode: the most frequent value wins, ties follow enumeration
        /// order, and an empty array gives -1.
        /// </summary>
        public double mode(double[] array)
        {
            System.Collections.Generic.Dictionary<double, double> counts = new System.Collections.Generic.Dictionary<double, double>();
            foreach (double o in array)
            {
                if (counts.ContainsKey(o))
                {
                    counts[o]++;
                }
                else
                {
                    counts.Add(o, 1);
                }
            }
            double num = -1, ret = -1;
            foreach (var k in counts.Keys)
            {
                if (counts[k] > num) { num = counts[k]; ret = k; }
            }
            return ret;
        }

        /// <summary>
        /// Midpoint of the minimum and maximum, computed the same way as MainWindow.median.
        /// </summary>
        public double median(double[] array, double bottom = 65535, double top = 0)
        {
            foreach (var a in array)
            {
                if (a > top) { top = a; }
                if (a < bottom) { bottom = a; }

            }
            return (top + bottom) / 2;
        }

        public double Max(double[] nums)
        {
            double ret = nums[0];
            foreach (var n in nums)
            {
                if (n > ret) { ret = n; }
            }
            return ret;
        }

        /// <summary>
        /// Returns bzero + bscale × raw inside the image and 0 outside, which lets neighbour sums
        /// run past the edges. Each row must be a short[]; with bzero 32768 and bscale 1, raw
        /// -32768 reads as 0 and raw 0 as 32768.
        /// </summary>
        public double PixelValue(int x, int y)
        {
            double ret = 0;
            if (x >= 0 && x < xL && y >= 0 && y < yL)
            {
                ret = bzero + bscale * ((short[])array[y])[x];
            }
            return ret;
        }
    }

    /// <summary>
    /// A value type, so copies made by list indexing or foreach do not write back into the list.
    /// </summary>
    public struct Star
    {
        public int Num;
        public int X, Y;
        public double Value, CentX, CentY;
        public DateTime dateobs;
        public Star(int n, int x, int y, double v, DateTime d)
        {
            Num = n;
            X = x;
            Y = y;
            Value = v;
            // -1 marks a centroid that has not been computed yet.
            CentX = -1;
            CentY = -1;
            dateobs = d;
        }
    }
}
