/*
 * Colours the day numbers of a six-row, seven-column month grid for a month whose first day sits
 * in the fourth column of the first row. SetDayFistDayWednesdayFRG walks the cells from that
 * fourth cell onward, pairing each with dt plus one more day. It paints a cell near-white
 * (255,254,255) when strYMD contains that date formatted as yy-MM-dd, and grey (91,91,91)
 * otherwise. Cells before the start and after offset 30 are always grey. Only Foreground is set,
 * and strYMD is read at call time, so it must be filled before this method runs for the
 * highlighting to match.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EvsaVan
{
    /// <summary>
    /// RmSdCalendar.xaml 的交互逻辑
    /// </summary>
    public partial class RmSdCalendar : UserControl
    {
        //*週三排版
        protected internal void SetDayFistDayWednesdayFRG(DateTime dt)
        {

            // The three cells before dt lie ahead of the month's first day in this layout, so they
            // are painted grey without any lookup; each cell gets its own new brush on every call.
            Week1Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week1Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week1Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            //本月開始，转亮色
            if (strYMD.Contains(dt.ToString("yy-MM-dd")))
                Week1Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week1Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // From here each cell's offset is one more than the previous cell's: Week1Day5 is dt
            // plus 1 day, and the pattern runs up to Week5Day6 at dt plus 30.
            if (strYMD.Contains(dt.AddDays(1).ToString("yy-MM-dd")))
                Week1Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week1Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // The lookup compares formatted text, so strYMD must hold dates in the same yy-MM-dd
            // form, with a two-digit year and zero-padded month and day, or the cell stays grey.
            if (strYMD.Contains(dt.AddDays(2).ToString("yy-MM-dd")))
                Week1Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week1Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(3).ToString("yy-MM-dd")))
                Week1Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week1Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // The first row ends at Week1Day7 (offset 3), so the count wraps to Week2Day1 at
            // offset 4; in general a cell's offset is (week - 1) * 7 + day - 4, which gives 0 for
            // Week1Day4 and 30 for Week5Day6.
            if (strYMD.Contains(dt.AddDays(4).ToString("yy-MM-dd")))
                Week2Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week2Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(5).ToString("yy-MM-dd")))
                Week2Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week2Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(6).ToString("yy-MM-dd")))
                Week2Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week2Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(7).ToString("yy-MM-dd")))
                Week2Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week2Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(8).ToString("yy-MM-dd")))
                Week2Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week2Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(9).ToString("yy-MM-dd")))
                Week2Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week2Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(10).ToString("yy-MM-dd")))
                Week2Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week2Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // Worked example of that formula: Week3Day1 is (3 - 1) * 7 + 1 - 4 = 11, so it shows
            // dt plus 11 days.
            if (strYMD.Contains(dt.AddDays(11).ToString("yy-MM-dd")))
                Week3Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week3Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(12).ToString("yy-MM-dd")))
                Week3Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week3Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(13).ToString("yy-MM-dd")))
                Week3Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week3Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(14).ToString("yy-MM-dd")))
                Week3Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week3Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(15).ToString("yy-MM-dd")))
                Week3Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week3Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(16).ToString("yy-MM-dd")))
                Week3Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week3Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(17).ToString("yy-MM-dd")))
                Week3Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week3Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // Week4 spans offsets 18 (Week4Day1) to 24 (Week4Day7); only the offset and the target
            // cell change between these blocks, so moving or adding a cell means changing both
            // together.
            if (strYMD.Contains(dt.AddDays(18).ToString("yy-MM-dd")))
                Week4Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week4Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(19).ToString("yy-MM-dd")))
                Week4Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week4Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(20).ToString("yy-MM-dd")))
                Week4Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week4Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(21).ToString("yy-MM-dd")))
                Week4Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week4Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(22).ToString("yy-MM-dd")))
                Week4Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week4Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(23).ToString("yy-MM-dd")))
                Week4Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week4Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(24).ToString("yy-MM-dd")))
                Week4Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week4Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // Offsets up to 27 need no month check: when dt is the first of its month, offset 27
            // is the 28th, and every month has at least 28 days.
            if (strYMD.Contains(dt.AddDays(25).ToString("yy-MM-dd")))
                Week5Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week5Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(26).ToString("yy-MM-dd")))
                Week5Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week5Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(27).ToString("yy-MM-dd")))
                Week5Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week5Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // From offset 28 the date may run into the next month, so the month of dt plus 28 is
            // compared with dt's month first. For a 28-day February starting at dt, offset 28 is 1
            // March, the months differ, and the short-circuit skips the strYMD lookup, leaving
            // Week5Day4 grey.
            if (dt.AddDays(28).Month == dt.Month && strYMD.Contains(dt.AddDays(28).ToString("yy-MM-dd")))
                Week5Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week5Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // In a 29-day February, offset 29 is 1 March, so Week5Day5 stays grey; in a 30- or
            // 31-day month it is the 30th and goes on to the strYMD lookup.
            if (dt.AddDays(29).Month == dt.Month && strYMD.Contains(dt.AddDays(29).ToString("yy-MM-dd")))
                Week5Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week5Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // Offset 30 is the 31st, the last possible day of a month, so this is the last cell
            // that is checked. In shorter months, offsets 28 to 30 fall in the next month, and
            // those cells stay grey.
            if (dt.AddDays(30).Month == dt.Month && strYMD.Contains(dt.AddDays(30).ToString("yy-MM-dd")))
                Week5Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week5Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // Week5Day7 would be offset 31, which can never fall in the same month as a
            // first-of-month dt. So it and the whole sixth row (offsets 32 to 38) are painted grey
            // unconditionally, since a month starting in the fourth column ends by Week5Day6 at
            // the latest.
            Week5Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week6Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week6Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week6Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week6Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week6Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week6Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week6Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

        }

    }

}
