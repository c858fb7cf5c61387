/*
 * Measures how far one bright star drifts across a series of FITS frames and turns that drift into
 * gear and encoder correction figures. Choosing files starts ProcessAll on a pool thread. For each
 * file it reads the header and pixels, hands measurement to ReadData on another pool thread, and
 * waits for the reading flag to clear. FindStar picks the peak and background, and Centroid
 * refines the position. Calc then orders the stars by DATE-OBS, turns frame-to-frame shifts into
 * arcseconds per ten minutes, trims outliers and derives the ratios, while StatusCheck polls the
 * shared flags to enable or disable buttons.
 */
using Microsoft.Win32;
using nom.tam.fits;
using nom.tam.util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace FITSreaderWPF
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Application settings such as focal length, disk size and calculation mode, read
        /// throughout and saved on close and after disk size edits.
        /// </summary>
        Properties.Settings set = Properties.Settings.Default;
        string file;
        Fits fits;
        Header header;
        ImageData image;
        /// <summary>
        /// Pixel rows of the most recent frame, indexed [y][x]; each ReadFile replaces them.
        /// </summary>
        Array[] data;
        /// <summary>
        /// Polled inside the FindStar and Centroid loops; setting it makes them return null, which
        /// ReadData treats as no star for that frame.
        /// </summary>
        bool threadCancel = false;
        bool statCheckrun = false;
        /// <summary>
        /// Set while ReadData measures a frame; ProcessAll spins on it so frames are measured one
        /// at a time.
        /// </summary>
        bool reading = false;
        /// <summary>
        /// True from file selection until ProcessAll has run Calc; StatusCheck uses it to lock the
        /// File, Calc and Clear buttons.
        /// </summary>
        bool processing = false;
        /// <summary>
        /// Peak coordinate of each found star mapped to its pixel value; FindStar fills it and
        /// Clear empties it.
        /// </summary>
        Dictionary<int[], double> pixel = new Dictionary<int[], double>();
        /// <summary>
        /// Measured stars in load order; each star's Num equals its index here.
        /// </summary>
        List<Star> star = new List<Star>();
        /// <summary>
        /// DATE-OBS of every file read, in load order, appended by ReadFile before the frame is
        /// measured.
        /// </summary>
        List<DateTime> dateobs = new List<DateTime>();

        #region "Init & UtilityFunction"
        public MainWindow()
        {
            InitializeComponent();
            Init();
        }

        void Init()
        {
            tbDiskSize.Text = set.DiskSize.ToString();
            rbPoint.IsChecked = set.CalcPoint;
            rbTrack.IsChecked = set.CalcTrack;
            rtbConsole.Document.Blocks.Clear();

            // The flag must be set before StatusCheck is queued, because its loop exits at once
            // while statCheckrun is false.
            statCheckrun = true;
            ThreadPool.QueueUserWorkItem(StatusCheck);
        }

        void DWL(object text)
        {
            Debug.WriteLine(text.ToString());
        }

        void Popup(string text)
        {
            MessageBox.Show(text);
        }

        /// <summary>
        /// Appends one paragraph to the console and scrolls to it; line height is font size times
        /// linespacing, so the default 0.01 packs lines tightly.
        /// </summary>
        void Report(string text, double linespacing = 0.01)
        {
            var p = new Paragraph();
            p.LineHeight = p.FontSize * linespacing;
            p.Inlines.Add(text);
            rtbConsole.Document.Blocks.Add(p);
            rtbConsole.ScrollToEnd();
        }

        /// <summary>
        /// Joins all strings into one paragraph; callers start entries with CR LF where a new line
        /// is wanted.
        /// </summary>
        void Report(string[] data, double linespacing = 0.01)
        {
            var p = new Paragraph();
            p.LineHeight = p.FontSize * linespacing;
            foreach (var d in data)
            {
                p.Inlines.Add(d);
            }
            rtbConsole.Document.Blocks.Add(p);
            rtbConsole.ScrollToEnd();
        }

        /// <summary>
        /// Counts each distinct value and returns the most frequent, so {3, 5, 5} gives 5; ties go
        /// to whichever key the dictionary enumerates first, and an empty array returns -1.
        /// </summary>
        double mode(double[] array)
        {
            var c = new Dictionary<double, double>();
            foreach (var o in array)
            {
                if (c.ContainsKey(o))
                {
                    c[o]++;
                }
                else
                {
                    c.Add(o, 1);
                }
            }
            double num = -1, ret = -1;
            foreach (var k in c.Keys)
            {
                if (c[k] > num)
                {
                    num = c[k]; ret = k;
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the midpoint of the smallest and largest values; bottom and top only seed the
        /// search. {100, 200, 4000} gives (4000 + 100) / 2 = 2050, and an empty array gives (0 +
        /// 65535) / 2 = 32767.5.
        /// </summary>
        double median(double[] array, double bottom = 65535, double top = 0)
        {
            foreach (var a in array)
            {
                if (a > top) { top = a; }
                if (a < bottom) { bottom = a; }
            }
            DWL(string.Format("Top={0}, Bottom={1}", top, bottom));
            return (top + bottom) / 2;
        }

        /// <summary>
        /// Linear scan for the largest value; an empty array throws at nums[0].
        /// </summary>
        double Max(double[] nums)
        {
            double ret = nums[0];
            foreach (var n in nums)
            {
                if (n > ret) { ret = n; }
            }
            return ret;
        }

        double DtoR(double degree)
        {
            return degree / 180 * Math.PI;
        }

        double RtoD(double radian)
        {
            return radian / Math.PI * 180;
        }

        #endregion

        /// <summary>
        /// Runs on a pool thread until statCheckrun is cleared, re-evaluating the button states on
        /// every pass and applying them through Dispatcher.Invoke because the controls belong to
        /// the UI thread.
        /// </summary>
        void StatusCheck(object o)
        {
            while (statCheckrun)
            {
                if (star.Count > 0 && !processing)
                {
                    // Calc is enabled once at least one star has been measured and no load is
                    // running.
                    this.Dispatcher.Invoke(() => { bCalc.IsEnabled = true; });
                }
                else
                {
                    this.Dispatcher.Invoke(() => { bCalc.IsEnabled = false; });
                }
                // File stays disabled during a load, whose worker shares the fields and lists.
                this.Dispatcher.Invoke(() => { bFile.IsEnabled = !processing; });

                // Header menu items are usable only once a frame's header has been parsed.
                if (header != null && header.Count > 0)
                {
                    try
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            cmHeader.IsEnabled = true;
                            rtbcmHeader.IsEnabled = true;
                        });
                    }
                    catch
                    {
                    }
                }
                else
                {
                    try
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            cmHeader.IsEnabled = false;
                            rtbcmHeader.IsEnabled = false;
                        });
                    }
                    catch
                    {
                    }
                }

                // Clear stays disabled while frames are loaded and calculated so buffers and lists
                // are not released under ProcessAll.
                if (fits != null && !processing)
                {
                    try
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            bClear.IsEnabled = true;
                        });
                    }
                    catch
                    {
                    }
                }
                else
                {
                    try
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            bClear.IsEnabled = false;
                        });
                    }
                    catch
                    {
                    }
                }
            }
        }

        #region "CALC"

        /// <summary>
        /// Returns {diagonal error, x error, y error} in arcseconds per 10 minutes, relative to the
        /// previous frame in time order. s.Num must be at least 1 and is s's position in
        /// SortedStars.
        /// </summary>
        double[] GetErrDiag(Star s, List<Star> SortedStars)
        {
            double thisX = s.CentX - SortedStars[s.Num - 1].CentX;
            double thisY = s.CentY - SortedStars[s.Num - 1].CentY;
            double dt = (s.dateobs - SortedStars[s.Num - 1].dateobs).TotalMinutes;
            // In point mode the real interval is ignored and the shift counts as already per ten
            // minutes, so the scale factor is 1. In track mode a 2 px shift over 5 min becomes 4
            // px per 10 min.
            if (set.CalcPoint) { dt = 10; }
            thisX *= 10 / Math.Abs(dt);
            thisY *= 10 / Math.Abs(dt);

            // Pixels become arcseconds via 206265 / focal length × pixel size × binning / 1000;
            // with F = 1000, pixel size 5 and binning 1 that is about 1.031″ per pixel.
            thisX *= 206265 / set.FocalLength * (header.XPIXSZ * header.XBINNING) / 1000;
            thisY *= 206265 / set.FocalLength * (header.YPIXSZ * header.YBINNING) / 1000;
            // Combines both offsets as the angle of a right-angled step, acos(cos x · cos y),
            // converting through degrees and back to arcseconds; the result is never negative and
            // is close to sqrt(x² + y²) for small offsets.
            double ret = RtoD(Math.Acos(Math.Cos(DtoR(Math.Abs(thisX) / 3600)) * Math.Cos(DtoR(Math.Abs(thisY) / 3600)))) * 3600;
            return new double[] { ret, thisX, thisY };
        }

        /// <summary>
        /// Same shift and scaling as GetErrDiag on the x axis only, keeping the sign so the drift
        /// direction reaches MeanErr and GetGRNums.
        /// </summary>
        double GetErrX(Star s, List<Star> SortedStars)
        {
            double thisX = s.CentX - SortedStars[s.Num - 1].CentX;
            double dt = (s.dateobs - SortedStars[s.Num - 1].dateobs).TotalMinutes;
            if (set.CalcPoint) { dt = 10; }
            thisX *= 10 / Math.Abs(dt);

            thisX *= 206265 / set.FocalLength * (header.XPIXSZ * header.XBINNING) / 1000;
            return thisX;
        }

        /// <summary>
        /// Y-axis counterpart of GetErrX, scaled with YPIXSZ and YBINNING.
        /// </summary>
        double GetErrY(Star s, List<Star> SortedStars)
        {
            double thisY = s.CentY - SortedStars[s.Num - 1].CentY;
            double dt = (s.dateobs - SortedStars[s.Num - 1].dateobs).TotalMinutes;
            if (set.CalcPoint) { dt = 10; }
            thisY *= 10 / Math.Abs(dt);

            thisY *= 206265 / set.FocalLength * (header.YPIXSZ * header.YBINNING) / 1000;
            return thisY;
        }

        /// <summary>
        /// Returns {trimmed mean error, fraction of sidereal motion}. Values farther than the mean
        /// absolute deviation times ErRangeMult from the mean are discarded before re-averaging. An
        /// empty list, or every value rejected, yields NaN.
        /// </summary>
        double[] MeanErr(List<double> errs)
        {
            // With errs {1, 2, 3, 10}, the mean is 4 and the mean deviation is (3+2+1+6)/4 = 3.
            // With ErRangeMult 1, only {1, 2, 3} lie within 3 of 4, so mean2 = 2.
            double sum = 0;
            foreach (var e in errs)
            {
                sum += e;
            }
            double mean = (sum / errs.Count);
            double meandev = 0;
            foreach (var e in errs)
            {
                meandev += Math.Abs(e - mean);
            }
            meandev = meandev / errs.Count;
            DWL(string.Format("mean Er/10min={0}, mean deviation={1}, dataCount={2}", mean, meandev, errs.Count));

            var finalErs = new List<double>();
            foreach (var e in errs)
            {
                if (Math.Abs(e - mean) <= meandev * set.ErRangeMult) { finalErs.Add(e); }
            }
            double finalsum = 0;
            foreach (var e in finalErs)
            {
                finalsum += e;
            }
            double mean2 = (finalsum / finalErs.Count);
            double per = Math.Abs(mean2) / (set.SidRate * 600);
            DWL(string.Format("final mean Er/10min={0}, dataCount={1}", mean2, finalErs.Count));
            return new double[] { mean2, per };
        }

        /// <summary>
        /// Returns {RNum, adjusted ratio, adjusted RNum}, where RNum = DiskSize / rollerSize ×
        /// EncCPR × 4 and both adjusted values are scaled by 1 + sign × fraction. With DiskSize
        /// 300, rollerSize 10, EncCPR 500, fraction 0.01 and positive sign: ratio 30, RNum 60000,
        /// results 30.3 and 60600.
        /// </summary>
        double[] GetGRNums(double finalEr, double rollerSize, double EncCPR)
        {
            double sign = 0;
            // A NaN error leaves sign at 0, but per is then NaN too, so both adjusted values come
            // out NaN while RNum stays finite.
            if (!double.IsNaN(finalEr)) { sign = Math.Sign(finalEr); }
            // WEInv reverses the direction of the correction.
            if (set.WEInv) { sign = -sign; }
            var per = Math.Abs(finalEr) / (set.SidRate * 600);
            var RNum = (set.DiskSize / rollerSize) * EncCPR * 4;
            var GR_TorR = sign * set.DiskSize / rollerSize * per;
            var R_TorR = sign * RNum * per;
            var G_tor = (set.DiskSize / rollerSize) + GR_TorR;
            var R_tor = RNum + R_TorR;
            return new double[] { RNum, G_tor, R_tor };
        }

        /// <summary>
        /// date is a sorted copy, so dateobs keeps the load order in which it indexes star. Each
        /// returned star is renumbered with its position in time order; frames with equal
        /// DATE-OBS keep their load order.
        /// </summary>
        List<Star> starSort()//dictではなくリストー
        {
            var ret = new List<Star>();
            var date = new List<DateTime>(dateobs);
            date.Sort();
            int n = -1;
            foreach (var d in date)
            {
                // When the previous match has the same date, the search resumes after it, so
                // duplicate timestamps map to distinct frames; otherwise the first match is taken.
                // dateobs {t2, t1, t1} sorts to {t1, t1, t2} and picks indices 1, 2, 0.
                n = (n >= 0 && dateobs[n] == d) ? dateobs.IndexOf(d, n + 1) : dateobs.IndexOf(d);
                // Star is a struct, so k is a copy; the new Num exists only in the returned list,
                // and star keeps its load-order numbers.
                var k = star[n];
                k.Num = ret.Count;
                ret.Add(k);
            }
            return ret;
        }
        /// <summary>
        /// Runs on the ProcessAll worker after a load, or on the UI thread from the Calc button;
        /// Report goes through Dispatcher.Invoke, so either thread works.
        /// </summary>
        void Calc()
        {
            var SortedStars = starSort();
            var results = new List<string>();
            var errs = new List<double>();
            results.Add(string.Format("Total # of Stars = {0},  F={1:f2}mm", SortedStars.Count, set.FocalLength));
            foreach (var s in SortedStars)
            {
                results.Add(string.Format("\r\n#={0}, value={1} ({2:f2}, {3:f2})", s.Num + 1, s.Value, s.CentX, s.CentY));
                // The earliest frame has no predecessor, so errs holds one entry fewer than the
                // number of stars.
                if (s.Num > 0)
                {
                    // DiagEr selects the unsigned diagonal error; otherwise only the signed x
                    // error is collected.
                    if (set.DiagEr)
                    {
                        double[] Erd = GetErrDiag(s, SortedStars);
                        double Er = Erd[0];
                        double thisX = Erd[1];
                        double thisY = Erd[2];
                        errs.Add(Er);
                        DWL(string.Format("xdiff={0}, ydiff={1}, diagEr={2}", thisX, thisY, Er));
                        results.Add(string.Format("  xdiff={0:f1}″, ydiff={1:f1}″, diagEr={2:f2}″", thisX, thisY, Er));
                    }
                    else
                    {
                        double Er = GetErrX(s, SortedStars);
                        errs.Add(Er);
                        DWL(string.Format("X Er={0}″", Er));
                        results.Add(string.Format("  X Er={0:f2}″", Er));
                    }
                }
            }
            this.Dispatcher.Invoke(() => { Report(results.ToArray(), 0.01); });
            double[] finalEr_Per = MeanErr(errs);
            double finalEr = finalEr_Per[0];
            double per = finalEr_Per[1];
            // The same mean error is applied to two roller and encoder setups, reported as GR, E/R
            // and GR2, E/R2.
            double[] finalret = GetGRNums(finalEr, set.RollerSize, set.ENCcpr);
            var RNum = finalret[0];
            var G = finalret[1];
            var R = finalret[2];
            double[] finalret2 = GetGRNums(finalEr, set.RollerSize2, set.ENCcpr2);
            var RNum2 = finalret2[0];
            var G2 = finalret2[1];
            var R2 = finalret2[2];
            results.Clear();
            // finalEr / 60 shows the same error in arcminutes.
            results.Add(string.Format("\r\nErr/10min={0:f2}″ ({1:f2}′), Percentage={2:f3}%, F={3:f2}mm", finalEr, finalEr / 60, per * 100, set.FocalLength));
            results.Add(string.Format("\r\nGR={0:f4}, E/R={1:f0}", set.DiskSize / set.RollerSize, RNum));
            results.Add(string.Format("  GR TO [ {0:f2} ], E/R TO [ {1:f0} ]", G, R));
            results.Add(string.Format("\r\nGR2={0:f4}, E/R2={1:f0}", set.DiskSize / set.RollerSize2, RNum2));
            results.Add(string.Format("  GR2 TO [ {0:f2} ], E/R2 TO [ {1:f0} ]", G2, R2));
            results.Add("\r\n");
            this.Dispatcher.Invoke(() => { Report(results.ToArray(), 0.01); });
        }

        #endregion

        #region "READING"

        /// <summary>
        /// Loads one frame on the caller's thread; the header is parsed from fits.Stream before
        /// ImageData.Read consumes the same stream, so the order of these steps matters.
        /// </summary>
        public void ReadFile(string name)
        {
            // The previous frame's file is closed before the next one replaces it.
            if (fits != null) { fits.Close(); }
            fits = new Fits(name);
            header = new Header(fits.Stream);
            // With readFL set, the header's focal length overwrites the saved setting that Calc
            // uses.
            if (set.readFL) { set.FocalLength = header.FOCALLEN; }
            image = new ImageData(header.h);
            image.Read(fits.Stream);
            // Rows of the primary image, indexed [y][x], consumed by FindStar and Centroid.
            data = (Array[])image.DataArray;
            dateobs.Add(header.DATEOBS);
        }

        /// <summary>
        /// Pool-thread body that measures the frame held in data; reading is cleared on every exit
        /// path so ProcessAll's wait loop can move on.
        /// </summary>
        public void ReadData(object o)
        {
            reading = true;
            object[] ret = null;
            if (data != null)
            {
                ret = FindStar(data);
            }
            if (ret != null)
            {
                Star k = (Star)ret[0];
                // Num was set from star.Count, so it is the index this star takes once added and
                // the frame's index in dateobs while every earlier frame produced a star.
                int thisN = k.Num;
                double background = (double)ret[1];
                double[] cent = Centroid(data, k, background, set.SigmaMult);
                // A null centroid means the scan was cancelled, and the frame adds no star.
                if (cent == null)
                {
                    reading = false;
                    return;
                }
                k.CentX = cent[0];
                k.CentY = cent[1];
                k.dateobs = dateobs[thisN];
                star.Add(k);

                this.Dispatcher.Invoke(() => { Report(string.Format("MaxValue = {0}({1},{2}), Cent = ({3:f3},{4:f3})", star[thisN].Value, star[thisN].X, star[thisN].Y, star[thisN].CentX, star[thisN].CentY)); });
                this.Dispatcher.Invoke(() => { Report(string.Format("Background = {0} ({1}, {2}sigma)", background * set.SigmaMult, background, set.SigmaMult)); });
                this.Dispatcher.Invoke(() => { Report(""); });
            }
            reading = false;
        }

        /// <summary>
        /// Scans every pixel for the brightest cross, the pixel plus its four neighbours with
        /// off-image neighbours counting 0, and returns {Star at that peak, background}. Every
        /// pixel value is kept for the background estimate. The first strictly larger sum wins; if
        /// no sum exceeds 0, the peak stays at (0, 0).
        /// </summary>
        object[] FindStar(Array[] array)
        {
            DWL(string.Format("XPIX={1}, YPIX={0}", array.Length, array[0].Length));
            var p = new Pix(array, set.bzero, set.bscale);

            var star_pixels = new List<double>();
            double value = 0;
            int x = 0, y = 0;
            for (int i = 0; i < p.yLength; i++)
            {
                for (int j = 0; j < p.xLength; j++)
                {
                    if (threadCancel)
                    {
                        return null;
                    }
                    double pixelvalue = p.PixelValue(j, i);

                    double aroundvalue = p.PixelValue(j - 1, i) + p.PixelValue(j + 1, i) + p.PixelValue(j, i - 1) + p.PixelValue(j, i + 1);
                    star_pixels.Add(pixelvalue);

                    if (value < pixelvalue + aroundvalue)
                    {
                        value = pixelvalue + aroundvalue; x = j; y = i;
                    }
                }
                // Progress is reported once per row as the percentage of rows scanned.
                double progress = (i + 1.0) / p.yLength * 100.0;
                this.Dispatcher.Invoke(() => { pBar.Value = progress; });
            }

            // A BackgroundFilter other than "median" or "mode" leaves background at -1.
            double background = -1;
            if (set.BackgroundFilter.Equals("median"))
            {
                background = p.median(star_pixels.ToArray());
            }
            else if (set.BackgroundFilter.Equals("mode"))
            {
                background = p.mode(star_pixels.ToArray());
            }

            // The stored peak value is the single pixel, not the five-pixel sum used to locate it.
            value = p.PixelValue(x, y);
            this.Dispatcher.Invoke(() => { pBar.Value = 0; });

            pixel.Add(new int[] { x, y }, value);
            // Num is star.Count, the slot the star will occupy; ReadData fills in the date later.
            var starinfo = new Star(star.Count, x, y, value, new DateTime());
            return new object[] { starinfo, background };//一部だけ値を使っています。
        }

        /// <summary>
        /// Walks outward from the peak along its row and column while pixels exceed background ×
        /// sigmult, giving the star's extent. It then takes an intensity-weighted mean over the
        /// seeded peak pixel plus every pixel above that cutoff in a square window around the
        /// extent's middle.
        /// </summary>
        double[] Centroid(Array[] array, Star s, double sig, double sigmult)
        {
            Pix p = new Pix(array, set.bzero, set.bscale);

            double cutoff = sig * sigmult;
            List<double[]> ret = new List<double[]>();
            ret.Add(new double[] { s.X, s.Y, s.Value });
            int xx1 = 0, xx2 = 0, yy1 = 0, yy2 = 0;
            // If the peak itself is not above the cutoff, each walk stops at once and its extent
            // stays 0.
            for (int i = s.X; i >= 0; i--)
            {
                if (p.PixelValue(i, s.Y) > cutoff)
                {
                    xx1 = i;
                }
                else
                {
                    break;
                }
            }
            for (int i = s.X; i < p.xLength; i++)
            {
                if (p.PixelValue(i, s.Y) > cutoff)
                {
                    xx2 = i;
                }
                else
                {
                    break;
                }
            }
            for (int i = s.Y; i >= 0; i--)
            {
                if (p.PixelValue(s.X, i) > cutoff)
                {
                    yy1 = i;
                }
                else
                {
                    break;
                }
            }
            for (int i = s.Y; i < p.yLength; i++)
            {
                if (p.PixelValue(s.X, i) > cutoff)
                {
                    yy2 = i;
                }
                else
                {
                    break;
                }
            }
            int x = (xx1 + xx2) / 2;
            int y = (yy1 + yy2) / 2;

            // The window's half-size is the mean span times starFindRange: spans of 6 and 4 give
            // (6 + 4) / 2 = 5, and starFindRange 1.5 makes a half-size of 7.
            int zone = (int)((Math.Abs(xx2 - xx1) + Math.Abs(yy2 - yy1)) / 2 * set.starFindRange);
            int xx3 = x - zone, xx4 = x + zone, yy3 = y - zone, yy4 = y + zone;
            // Clamping keeps the window inside the image; the upper bounds are exclusive in the
            // loops below.
            if (xx3 < 0) { xx3 = 0; }
            if (xx4 > p.xLength) { xx4 = p.xLength; }
            if (yy3 < 0) { yy3 = 0; }
            if (yy4 > p.yLength) { yy4 = p.yLength; }

            DWL(string.Format("x={0}, y={1}, l={2}, x1={3},x2={4}, y1={5},y2={6}", x, y, zone, xx3, xx4, yy3, yy4));
            for (int j = yy3; j < yy4; j++)
            {
                for (int i = xx3; i < xx4; i++)
                {
                    if (threadCancel)
                    {
                        return null;
                    }
                    double v = p.PixelValue(i, j);
                    if (v > cutoff)
                    {
                        ret.Add(new double[] { i, j, v });
                    }
                }
            }
            double integral = 0;
            double centx = 0, centy = 0;
            foreach (var k in ret)
            {
                if (threadCancel)
                {
                    return null;
                }
                integral += k[2];
                centx += k[0] * k[2];
                centy += k[1] * k[2];
            }
            // Weighted centroid: the sum of coordinate × value divided by the sum of values.
            centx /= integral;
            centy /= integral;
            DWL(string.Format("integral={0}, cx={1}m cy={2}", integral, centx, centy));
            s.CentX = centx;
            s.CentY = centy;
            DWL(string.Format("CentX={0}, CentY={1}", s.CentX, s.CentY));
            return new double[] { s.CentX, s.CentY };
        }

        #endregion

        /// <summary>
        /// Worker body for a multi-file load. Frames are read and measured strictly in order, then
        /// Calc runs once over all of them. processing is cleared last, so StatusCheck re-enables
        /// buttons only after the results are shown.
        /// </summary>
        void ProcessAll(object o)
        {
            string[] a = (string[])o;
            for (int i = 0; i < a.Count(); i++)
            {
                file = a[i];

                ReadFile(file);
                this.Dispatcher.Invoke(() => { Report(string.Format("ImageSize = {0:n0} KB  ExpTime = {1}sec", image.Size / 1024, header.EXPTIME)); });

                threadCancel = false;
                // reading is set before ReadData is queued, so the wait loop below cannot see a
                // stale false and run ahead of the measurement.
                reading = true;
                ThreadPool.QueueUserWorkItem(ReadData);
                while (reading)
                {
                    Thread.Sleep(5);
                }
            }
            Calc();
            processing = false;
        }



        #region "EVENTS"

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var w = new Copyright(3000);
            w.Owner = this;
            w.Show();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Stops the status loop and any running scan before the settings are saved.
            threadCancel = true;
            statCheckrun = false;
            set.Save();
        }

        private void bFile_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();

            // ".fits" をデフォルトの拡張子に設定します 
            openFileDialog.DefaultExt = ".fits";
            // すべてのファイルの種類とすべてのファイルのフィルタ 
            openFileDialog.Filter = "FITS Files (*.fits,*.fit)|*.fits;*.fit|All Files (*.*)|*.*";
            //複数選択
            openFileDialog.Multiselect = true;
            // ダイアログを表示する
            bool? result = openFileDialog.ShowDialog();
            if (result == true)
            {
                threadCancel = false;
                // processing is raised before the worker is queued, so StatusCheck locks File,
                // Calc and Clear from the start.
                processing = true;
                ThreadPool.QueueUserWorkItem(ProcessAll, openFileDialog.FileNames);

            }
        }

        private void tbDiskSize_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Invalid text keeps the previous DiskSize and shows a message; the settings are
                // saved either way.
                set.DiskSize = Convert.ToDouble(tbDiskSize.Text);
            }
            catch
            {
                Popup("DiskSize is wrong.");
            }
            set.Save();
        }

        private void bClear_Click(object sender, RoutedEventArgs e)
        {
            // Close is wrapped because fits may be null; the exception is discarded and clearing
            // continues.
            try
            {
                fits.Close();
            }
            catch
            {
            }
            fits = null;
            header = null;
            image = null;
            data = null;
            pixel.Clear();
            star.Clear();
            dateobs.Clear();

            this.Dispatcher.Invoke(() => { rtbConsole.Document.Blocks.Clear(); });
        }

        private void bCalc_Click(object sender, RoutedEventArgs e)
        {
            Calc();
        }

        private void cmHeader_Click(object sender, RoutedEventArgs e)
        {
            // Count is the number of numeric cards that Header parsed.
            Report(string.Format("Number of cards={0}", header.Count));
            if (header.Count > 0)
            {
                var ws = new headerviewer(header, file);
                ws.Owner = this;
                ws.Show();
                foreach (string k in header.Keys)
                {
                    DWL(string.Format("{0} = {1}", k, header.Values[k]));
                }
            }
        }



        private void rbTrack_Checked(object sender, RoutedEventArgs e)
        {
            set.CalcTrack = true;
            set.CalcPoint = false;
            // Keeps the two modes exclusive in both the settings and the UI; the other button is
            // checked for null before use.
            this.Dispatcher.Invoke(() => { if (rbPoint != null) { rbPoint.IsChecked = false; } });
        }

        private void rbPoint_Checked(object sender, RoutedEventArgs e)
        {
            set.CalcPoint = true;
            set.CalcTrack = false;
            this.Dispatcher.Invoke(() => { if (rbTrack != null) { rbTrack.IsChecked = false; } });
        }

        private void cmConfig_Click(object sender, RoutedEventArgs e)
        {
            Config w = new Config();
            w.Owner = this;
            w.ShowDialog();
        }

        private void cmCopyright_Click(object sender, RoutedEventArgs e)
        {
            var w = new Copyright(0);
            w.Owner = this;
            w.Show();
        }

        #endregion

    }
}
