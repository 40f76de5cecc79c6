/*
 * Sets the text colour of every day cell in the RmSdCalendar grid for a month whose first day is
 * Saturday. Each cell's date is dt plus an offset of (week − 1) × 7 + day − 7. That date is
 * formatted as "yy-MM-dd" and looked up with Contains in the class's strYMD member. A hit paints
 * the number near-white (255, 254, 255), and a miss leaves it grey (91, 91, 91). The highlighting
 * therefore depends on what strYMD holds when this runs. All 42 Foreground properties are written
 * on every call, so no colour from a month shown earlier survives.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;


namespace EvsaVan
{
    /// <summary>
    /// RmSdCalendar.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class RmSdCalendar : UserControl
    {
        /// <summary>
        /// Colours the 42-cell grid for a month whose first day (dt) falls on Saturday, the last
        /// column of the first row. Only offsets 0 to 30 from dt are ever checked, and in months
        /// shorter than 31 days the cells after their last day stay grey.
        /// </summary>
        protected internal void SetDayFistDaySaturdayFRG(DateTime dt)
        {
            // The first six cells of row one come before dt in the grid and are never looked up,
            // so they are grey whatever strYMD contains.
            Week1Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week1Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week1Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week1Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week1Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week1Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            // Offset 0, dt itself, sits in Week1Day7. The key is a two-digit year, month and day,
            // zero-padded and joined by hyphens, such as 24-03-09. Neither this check nor any
            // check up to offset 27 compares months, because every month has at least 28 days, so
            // those offsets always stay inside dt's month.
            if (strYMD.Contains(dt.ToString("yy-MM-dd")))
                Week1Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week1Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // Row two starts at offset 1 in its first column, so Week2DayK maps to offset K and
            // Week2Day7 reaches offset 7, the second Saturday.
            if (strYMD.Contains(dt.AddDays(1).ToString("yy-MM-dd")))
                Week2Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week2Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(2).ToString("yy-MM-dd")))
                Week2Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week2Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(3).ToString("yy-MM-dd")))
                Week2Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week2Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(4).ToString("yy-MM-dd")))
                Week2Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week2Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(5).ToString("yy-MM-dd")))
                Week2Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week2Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(6).ToString("yy-MM-dd")))
                Week2Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week2Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(7).ToString("yy-MM-dd")))
                Week2Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week2Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));


            // Each later row adds 7, so Week3Day1 is offset 8 and Week3Day7 is offset 14. A cell's
            // offset is one less than its day-of-month number, so Week3Day3 at offset 10 shows the
            // 11th.
            if (strYMD.Contains(dt.AddDays(8).ToString("yy-MM-dd")))
                Week3Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week3Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(9).ToString("yy-MM-dd")))
                Week3Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week3Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(10).ToString("yy-MM-dd")))
                Week3Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week3Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(11).ToString("yy-MM-dd")))
                Week3Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week3Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(12).ToString("yy-MM-dd")))
                Week3Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week3Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(13).ToString("yy-MM-dd")))
                Week3Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week3Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(14).ToString("yy-MM-dd")))
                Week3Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week3Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // Row four covers offsets 15 through 21, the 16th to the 22nd, and like rows two and
            // three it needs no month check.
            if (strYMD.Contains(dt.AddDays(15).ToString("yy-MM-dd")))
                Week4Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week4Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(16).ToString("yy-MM-dd")))
                Week4Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week4Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(17).ToString("yy-MM-dd")))
                Week4Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week4Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(18).ToString("yy-MM-dd")))
                Week4Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week4Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(19).ToString("yy-MM-dd")))
                Week4Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week4Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(20).ToString("yy-MM-dd")))
                Week4Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week4Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            // Week4Day7 at offset 21 is the 22nd, the fourth Saturday; rows two to four each end
            // on a Saturday because dt is one.
            if (strYMD.Contains(dt.AddDays(21).ToString("yy-MM-dd")))
                Week4Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week4Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(22).ToString("yy-MM-dd")))
                Week5Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week5Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(23).ToString("yy-MM-dd")))
                Week5Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week5Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(24).ToString("yy-MM-dd")))
                Week5Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week5Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(25).ToString("yy-MM-dd")))
                Week5Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week5Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(26).ToString("yy-MM-dd")))
                Week5Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week5Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(27).ToString("yy-MM-dd")))
                Week5Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week5Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            // From offset 28 on, the date may have rolled into the next month, so the Month
            // comparison runs first and && skips the lookup when it fails. In a 28-day February
            // starting Saturday, offset 28 lands on the 1st of March. The Month test is then
            // false, and Week5Day7 stays grey even if strYMD contains that March key.
            if (dt.AddDays(28).Month == dt.Month && strYMD.Contains(dt.AddDays(28).ToString("yy-MM-dd")))
                Week5Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week5Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // Offset 29 is the 30th only in 30- and 31-day months. In a 29-day month it is the 1st
            // of the next month, so the cell is forced grey.
            if (dt.AddDays(29).Month == dt.Month && strYMD.Contains(dt.AddDays(29).ToString("yy-MM-dd")))
                Week6Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week6Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            // Offset 30, the 31st, passes the Month check only in 31-day months, which makes
            // Week6Day2 the last cell that can be highlighted.
            if (dt.AddDays(30).Month == dt.Month && strYMD.Contains(dt.AddDays(30).ToString("yy-MM-dd")))
                Week6Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week6Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            // The remaining five cells stand for offsets 31 to 35, past the end of any month, so
            // they are set grey without a lookup. Dropping these lines would leave whatever colour
            // an earlier call gave them.
            Week6Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week6Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week6Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week6Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week6Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
        }
    }
}
