/*
 * Recolours all 42 text cells of a six-row month grid for a month whose first day, dt, sits in the
 * sixth column of the first row. Each dated cell is paired with a fixed day offset from dt. It is
 * painted near-white (255, 254, 255) when that date's "yy-MM-dd" text is found in strYMD, and dark
 * gray (91, 91, 91) otherwise. Cells before dt and cells after offset 30 are painted gray with no
 * lookup. Only Foreground changes, and every cell is assigned on each call, so nothing from an
 * earlier call survives.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;

namespace EvsaVan
{
    /// <summary>
    /// RmSdCalendar.xaml 的交互逻辑
    /// </summary>
    public partial class RmSdCalendar : UserControl
    {
        /// <summary>
        /// 设置月份视图的日历,以每月首日为周五设置
        /// </summary>
        /// <param name="dt"></param>
        protected internal void SetDayFistDayFridayFRG(DateTime dt)
        {
            // The first five cells of row one come before dt in the grid, so they always get the
            // gray brush. A new SolidColorBrush is created for every assignment in this method
            // rather than shared.
            Week1Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week1Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week1Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week1Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week1Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // The key is a two-digit year, a month and a day, each zero-padded and joined by
            // hyphens, and it is tested against strYMD with Contains. A match gives the near-white
            // brush; anything else falls back to gray.
            if (strYMD.Contains(dt.ToString("yy-MM-dd"))) Week1Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week1Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            // dt plus one fills the last cell of row one. From here the offset rises by one per
            // cell, so for week W ≥ 2 and column D the offset is 7·(W−2)+D+1. For example,
            // Week3Day1 gives 7·1+1+1 = 9, matching the AddDays(9) below.
            if (strYMD.Contains(dt.AddDays(1).ToString("yy-MM-dd"))) Week1Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week1Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // Row two covers offsets 2 through 8.
            if (strYMD.Contains(dt.AddDays(2).ToString("yy-MM-dd"))) Week2Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week2Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(3).ToString("yy-MM-dd"))) Week2Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week2Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(4).ToString("yy-MM-dd"))) Week2Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week2Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(5).ToString("yy-MM-dd"))) Week2Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week2Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(6).ToString("yy-MM-dd"))) Week2Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week2Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(7).ToString("yy-MM-dd"))) Week2Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week2Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(8).ToString("yy-MM-dd"))) Week2Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week2Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // Row three covers offsets 9 through 15.
            if (strYMD.Contains(dt.AddDays(9).ToString("yy-MM-dd"))) Week3Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week3Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(10).ToString("yy-MM-dd"))) Week3Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week3Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(11).ToString("yy-MM-dd"))) Week3Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week3Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(12).ToString("yy-MM-dd"))) Week3Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week3Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(13).ToString("yy-MM-dd"))) Week3Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week3Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(14).ToString("yy-MM-dd"))) Week3Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week3Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(15).ToString("yy-MM-dd"))) Week3Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week3Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // Row four covers offsets 16 through 22.
            if (strYMD.Contains(dt.AddDays(16).ToString("yy-MM-dd"))) Week4Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week4Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(17).ToString("yy-MM-dd"))) Week4Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week4Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(18).ToString("yy-MM-dd"))) Week4Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week4Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(19).ToString("yy-MM-dd"))) Week4Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week4Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(20).ToString("yy-MM-dd"))) Week4Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week4Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(21).ToString("yy-MM-dd"))) Week4Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week4Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(22).ToString("yy-MM-dd"))) Week4Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week4Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // Offsets up to 27 need no month test, because every month has at least 28 days. With
            // dt as the first of the month, dt plus 27 is at most the 28th and still inside it.
            if (strYMD.Contains(dt.AddDays(23).ToString("yy-MM-dd"))) Week5Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week5Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(24).ToString("yy-MM-dd"))) Week5Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week5Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(25).ToString("yy-MM-dd"))) Week5Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week5Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(26).ToString("yy-MM-dd"))) Week5Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week5Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (strYMD.Contains(dt.AddDays(27).ToString("yy-MM-dd"))) Week5Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week5Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            // From offset 28 on, the date can already belong to the next month. In a 28-day
            // February, dt plus 28 lands on the first of March, fails the Month comparison, and is
            // painted gray even if its key is in strYMD. Comparing Month alone is enough because
            // adding at most 30 days can never wrap back to the same month number, even across a
            // year end.
            if (dt.AddDays(28).Month == dt.Month && strYMD.Contains(dt.AddDays(28).ToString("yy-MM-dd"))) Week5Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week5Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            // Offset 29 passes only in months of 30 or 31 days. In a 29-day month, offset 28 is
            // the last cell that can be lit.
            if (dt.AddDays(29).Month == dt.Month && strYMD.Contains(dt.AddDays(29).ToString("yy-MM-dd"))) Week5Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week5Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // Offset 30 is the 31st cell counted from dt, and it is the last cell checked against
            // the list. Counting confirms it: 2 cells in week one, plus 4 full weeks of 7, plus 1
            // cell here, gives 31 cells. Cells from offset 28 on are also checked to still lie in
            // dt's month, since shorter months end before them.
            if (dt.AddDays(30).Month == dt.Month && strYMD.Contains(dt.AddDays(30).ToString("yy-MM-dd"))) Week6Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week6Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            // With the month starting in column six, its last possible day is offset 30 in
            // Week6Day1. The remaining six cells of row six therefore always fall after the month
            // and get gray without a lookup.
            Week6Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week6Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week6Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week6Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week6Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week6Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
        }
    }
}
