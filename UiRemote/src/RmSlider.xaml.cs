using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace UiRemote
{
    /// <summary>
    /// Timeline over RmDvrSD.AllFile, after EvsaVan.RmSlider: a four-hour window of 5-minute clips,
    /// grey where no clip is. Entries carry a 2-character prefix, then the yyMMddHHmmss start.
    /// It answers through cbDataOut (SliderInfo) instead of WM_COPYDATA.
    /// </summary>
    public partial class RmSlider : UserControl
    {
        [Flags]
        public enum rState : uint
        {
            idle = 0,
            ReNewFldING = 1
        }

        public event EventHandler cbDataOut;
        public rState state;
        // Indices into AllFile of the clip start and end marks; -1 when none is set.
        public int CutS = -1;
        public int CutE = -1;

        const double WindowSec = 14400.0;
        const double ClipSec = 300.0;
        RmDvrSD sd;
        DateTime winStart;

        public RmSlider()
        {
            InitializeComponent();
            SizeChanged += (s, e) => Redraw();
        }

        static DateTime EntryTime(string entry)
        {
            return DateTime.ParseExact(entry.Substring(2, 12), "yyMMddHHmmss", CultureInfo.InvariantCulture);
        }

        static DateTime Floor5(DateTime t)
        {
            return new DateTime(t.Year, t.Month, t.Day, t.Hour, t.Minute / 5 * 5, 0);
        }

        DateTime Newest()
        {
            DateTime n = DateTime.MinValue;
            foreach (string f in sd.AllFile)
                if (EntryTime(f) > n) n = EntryTime(f);
            return n;
        }

        /// <summary>
        /// Takes the list, puts the window's right edge on the newest clip and tells the page the
        /// newest stamp (cbInitialize).
        /// </summary>
        public void InitializeScale(RmDvrSD r)
        {
            ReInialize(r);
            if (sd.AllFile == null || sd.AllFile.Count == 0) return;
            PAGE_CMD_INFO info = new PAGE_CMD_INFO();
            info.code = State.cbInitialize;
            info.data = Newest().ToString("yyMMddHHmmss");
            cbDataOut?.Invoke(null, new RmPageEventArgs { SliderInfo = info });
        }

        /// <summary>
        /// Rebuilds the scale from a new list, window on the newest clip, without telling the page.
        /// </summary>
        public void ReInialize(RmDvrSD r)
        {
            sd = r;
            if (sd.AllFile == null || sd.AllFile.Count == 0) return;
            winStart = Floor5(Newest()).AddMinutes(5).AddSeconds(-WindowSec);
            pl.Visibility = Visibility.Hidden;
            Redraw();
        }

        /// <summary>
        /// Redraws from the list held, after the page has reset the clip marks.
        /// </summary>
        public void RotUpdateVarTemp()
        {
            pl.Visibility = Visibility.Hidden;
            Redraw();
        }

        /// <summary>
        /// Puts the cursor on entry index. type 1 centres the window on it; with type 0 the window
        /// moves only when the entry lies outside it.
        /// </summary>
        public void SetCursorPos(int index, int type)
        {
            if (sd.AllFile == null || index < 0 || index >= sd.AllFile.Count) return;
            DateTime t = EntryTime(sd.AllFile[index]);
            if (type == 1 || t < winStart || (t - winStart).TotalSeconds >= WindowSec)
                winStart = Floor5(t).AddSeconds(-WindowSec / 2);
            Redraw();
            CursorPoint.Visibility = Visibility.Visible;
            Canvas.SetLeft(CursorPoint, X(t));
        }

        /// <summary>
        /// Shows the played range from entry startIdx to entry endIdx; an index outside the list
        /// (the page passes 0x3FFFFFFF) clears it.
        /// </summary>
        public void SetCursorTrack(int startIdx, int endIdx)
        {
            if (sd.AllFile == null || startIdx < 0 || endIdx < 0 || startIdx >= sd.AllFile.Count || endIdx >= sd.AllFile.Count)
            {
                pl.Visibility = Visibility.Hidden;
                return;
            }
            DateTime a = EntryTime(sd.AllFile[startIdx]), b = EntryTime(sd.AllFile[endIdx]);
            if (a > b) { DateTime c = a; a = b; b = c; }
            double x1 = Math.Max(0, X(a)), x2 = Math.Min(BarWidth(), X(b.AddSeconds(ClipSec)));
            if (x2 <= x1) { pl.Visibility = Visibility.Hidden; return; }
            Canvas.SetLeft(pl, x1);
            pl.Width = x2 - x1;
            pl.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows the clip marks as the cursor is placed: the start mark at entry CutS, the end mark
        /// at the end of entry CutE, and the range between them. A mark at -1 is hidden.
        /// </summary>
        public void SetCutMarks()
        {
            bool s = PlaceMark(StartShears, StartMarker, CutS, 0);
            bool e = PlaceMark(EndShears, EndMarker, CutE, ClipSec);
            ShearsMaskRange.Visibility = s && e ? Visibility.Visible : Visibility.Hidden;
            if (!(s && e)) return;
            Canvas.SetLeft(ShearsMaskRange, Canvas.GetLeft(StartMarker));
            ShearsMaskRange.Width = Math.Max(0, Canvas.GetLeft(EndMarker) - Canvas.GetLeft(StartMarker));
        }

        bool PlaceMark(UIElement shears, UIElement marker, int index, double sec)
        {
            bool on = sd.AllFile != null && index >= 0 && index < sd.AllFile.Count;
            shears.Visibility = marker.Visibility = on ? Visibility.Visible : Visibility.Hidden;
            if (on)
            {
                double x = X(EntryTime(sd.AllFile[index]).AddSeconds(sec));
                Canvas.SetLeft(marker, x);
                Canvas.SetLeft(shears, x);
            }
            return on;
        }

        double BarWidth()
        {
            return Bar.ActualWidth > 0 ? Bar.ActualWidth : ActualWidth;
        }

        double X(DateTime t)
        {
            return (t - winStart).TotalSeconds * BarWidth() / WindowSec;
        }

        /// <summary>
        /// Grey scale with the clips of the window shown clear, and the hour labels.
        /// </summary>
        void Redraw()
        {
            if (sd.AllFile == null || sd.AllFile.Count == 0) return;
            double w = BarWidth();
            MaskScale.Width = w;
            List<double> starts = new List<double>();
            foreach (string f in sd.AllFile)
            {
                double s = (EntryTime(f) - winStart).TotalSeconds;
                if (s + ClipSec > 0 && s < WindowSec) starts.Add(s);
            }
            starts.Sort();
            Color grey = Color.FromArgb(200, 182, 182, 182);
            LinearGradientBrush brush = new LinearGradientBrush { StartPoint = new Point(0, 0), EndPoint = new Point(1, 0) };
            brush.GradientStops.Add(new GradientStop(grey, 0.0));
            foreach (double s in starts)
            {
                double a = Math.Max(0, s) / WindowSec, b = Math.Min(WindowSec, s + ClipSec) / WindowSec;
                brush.GradientStops.Add(new GradientStop(grey, a));
                brush.GradientStops.Add(new GradientStop(Colors.Transparent, a));
                brush.GradientStops.Add(new GradientStop(Colors.Transparent, b));
                brush.GradientStops.Add(new GradientStop(grey, b));
            }
            brush.GradientStops.Add(new GradientStop(grey, 1.0));
            MaskScale.Fill = brush;

            // One label per full hour inside the window.
            Label[] labels = { t1, t2, t3, t4, t5 };
            DateTime h = new DateTime(winStart.Year, winStart.Month, winStart.Day, winStart.Hour, 0, 0).AddHours(winStart.Minute == 0 ? 0 : 1);
            foreach (Label l in labels)
            {
                l.Visibility = (h - winStart).TotalSeconds < WindowSec ? Visibility.Visible : Visibility.Hidden;
                l.Content = h.ToString("HH:00");
                l.Margin = new Thickness(X(h), 0, 0, 0);
                h = h.AddHours(1);
            }
        }

        /// <summary>
        /// A click on a clip sends its start (cbCursorPoint, "yyMMddHHmmss"); a click on grey, or
        /// while the list is being renewed, sends nothing.
        /// </summary>
        private void Bar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sd.AllFile == null || sd.AllFile.Count == 0 || (state & rState.ReNewFldING) == rState.ReNewFldING) return;
            DateTime t = winStart.AddSeconds(e.GetPosition(Bar).X * WindowSec / BarWidth());
            string hit = null;
            DateTime hitTime = DateTime.MinValue;
            foreach (string f in sd.AllFile)
            {
                DateTime s = EntryTime(f);
                if (s <= t && (t - s).TotalSeconds < ClipSec && s > hitTime) { hit = f; hitTime = s; }
            }
            if (hit == null) return;
            CursorPoint.Visibility = Visibility.Visible;
            Canvas.SetLeft(CursorPoint, X(hitTime));
            PAGE_CMD_INFO info = new PAGE_CMD_INFO();
            info.code = State.cbCursorPoint;
            info.data = hit.Substring(2, 12);
            cbDataOut?.Invoke(null, new RmPageEventArgs { SliderInfo = info });
        }
    }
}
