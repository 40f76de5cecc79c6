/*
 * Paints the foreground of every one of the 42 day cells in a six-row month grid. A cell gets a
 * near-white brush when its "yy-MM-dd" key is found in strYMD, and a grey brush otherwise. Control
 * runs straight through one method with no loops: fixed grey for the cells before the 1st and
 * after the month's end, and one key test per cell in calendar order. The only shared state read
 * is the strYMD field, and only the cells' Foreground is written, so every call fully repaints the
 * grid and leaves no highlight from an earlier month. The method does not check that dt is the
 * first of a month or a Thursday, so the caller must pass such a date.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EvsaVan
{
    /// <summary>
    /// RmSdCalendar.xaml 的互動邏輯
    /// </summary>
    public partial class RmSdCalendar : UserControl
    {
        /// <summary>
        /// Colours the day cells for a month whose first day is a Thursday. dt must be that first
        /// day; Week1Day5 is its cell, so Day1..Day7 run Sunday to Saturday and Day5 is Thursday.
        /// Cell n after Week1Day5 shows dt.AddDays(n), e.g. Week3Day1 is dt + 10, the 11th. Only 31
        /// cells (dt through dt + 30) are tested, and those past the month's last day stay grey.
        /// </summary>
        protected internal void SetDayFistDayThursdayFRG(DateTime dt)
        {
            // Sunday to Wednesday of the first row come before the 1st, so they are forced grey
            // without consulting strYMD. Leaving them out would keep whatever colour an earlier
            // month's layout gave these cells.
            Week1Day1.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));
            Week1Day2.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));
            Week1Day3.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));
            Week1Day4.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));
            // The key is built with the same "yy-MM-dd" pattern for every cell, so whatever fills
            // strYMD must use that exact pattern or no cell ever turns near-white. A match gets
            // RGB 255, 254, 255; a miss gets RGB 91, 91, 91, the same grey as the blank cells, so
            // unmarked days and blanks look alike.
            if (strYMD.Contains(dt.ToString("yy-MM-dd")))
                Week1Day5.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week1Day5.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            // From here each block adds one to the offset and moves one cell right. This row ends
            // at Saturday, dt + 2, the 3rd.
            if (strYMD.Contains(dt.AddDays(1).ToString("yy-MM-dd")))
                Week1Day6.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week1Day6.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            if (strYMD.Contains(dt.AddDays(2).ToString("yy-MM-dd")))
                Week1Day7.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week1Day7.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            // Row two starts on Sunday the 4th (dt + 3), so each later row holds offsets 3..9,
            // 10..16, 17..23 and 24..30. The cell after any Day7 is Day1 of the next row.
            if (strYMD.Contains(dt.AddDays(3).ToString("yy-MM-dd")))
                Week2Day1.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week2Day1.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            if (strYMD.Contains(dt.AddDays(4).ToString("yy-MM-dd")))
                Week2Day2.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week2Day2.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            if (strYMD.Contains(dt.AddDays(5).ToString("yy-MM-dd")))
                Week2Day3.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week2Day3.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            // Each test computes AddDays and ToString afresh from dt, so dt is never modified and
            // no cell's result depends on another's.
            if (strYMD.Contains(dt.AddDays(6).ToString("yy-MM-dd")))
                Week2Day4.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week2Day4.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            if (strYMD.Contains(dt.AddDays(7).ToString("yy-MM-dd")))
                Week2Day5.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week2Day5.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            if (strYMD.Contains(dt.AddDays(8).ToString("yy-MM-dd")))
                Week2Day6.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week2Day6.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            if (strYMD.Contains(dt.AddDays(9).ToString("yy-MM-dd")))
                Week2Day7.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week2Day7.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            if (strYMD.Contains(dt.AddDays(10).ToString("yy-MM-dd")))
                Week3Day1.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week3Day1.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            if (strYMD.Contains(dt.AddDays(11).ToString("yy-MM-dd")))
                Week3Day2.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week3Day2.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            if (strYMD.Contains(dt.AddDays(12).ToString("yy-MM-dd")))
                Week3Day3.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week3Day3.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            if (strYMD.Contains(dt.AddDays(13).ToString("yy-MM-dd")))
                Week3Day4.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week3Day4.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            // Every Day5 cell is a Thursday at offsets 0, 7, 14, 21 and 28; here dt + 14 is the
            // 15th.
            if (strYMD.Contains(dt.AddDays(14).ToString("yy-MM-dd")))
                Week3Day5.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week3Day5.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            if (strYMD.Contains(dt.AddDays(15).ToString("yy-MM-dd")))
                Week3Day6.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week3Day6.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            if (strYMD.Contains(dt.AddDays(16).ToString("yy-MM-dd")))
                Week3Day7.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week3Day7.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            // Week4Day1 is dt + 17, the 18th, and this row runs through dt + 23, the 24th, at
            // Week4Day7.
            if (strYMD.Contains(dt.AddDays(17).ToString("yy-MM-dd")))
                Week4Day1.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week4Day1.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            if (strYMD.Contains(dt.AddDays(18).ToString("yy-MM-dd")))
                Week4Day2.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week4Day2.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            if (strYMD.Contains(dt.AddDays(19).ToString("yy-MM-dd")))
                Week4Day3.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week4Day3.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            if (strYMD.Contains(dt.AddDays(20).ToString("yy-MM-dd")))
                Week4Day4.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week4Day4.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            if (strYMD.Contains(dt.AddDays(21).ToString("yy-MM-dd")))
                Week4Day5.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week4Day5.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            if (strYMD.Contains(dt.AddDays(22).ToString("yy-MM-dd")))
                Week4Day6.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week4Day6.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            if (strYMD.Contains(dt.AddDays(23).ToString("yy-MM-dd")))
                Week4Day7.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255,(byte)254, (byte)255));
            else
                Week4Day7.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            // Week5Day1 is dt + 24, the 25th, and this fifth row is the last one a Thursday start
            // can fill.
            if (strYMD.Contains(dt.AddDays(24).ToString("yy-MM-dd")))
                Week5Day1.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week5Day1.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            if (strYMD.Contains(dt.AddDays(25).ToString("yy-MM-dd")))
                Week5Day2.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week5Day2.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            if (strYMD.Contains(dt.AddDays(26).ToString("yy-MM-dd")))
                Week5Day3.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week5Day3.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            // Offsets up to 27 (the 28th) need no month check, since every month has at least 28
            // days and these dates always fall inside it.
            if (strYMD.Contains(dt.AddDays(27).ToString("yy-MM-dd")))
                Week5Day4.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week5Day4.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            // dt + 28 is the 29th only if the month has one. In a 28-day February it rolls over to
            // March 1, whose Month differs, so the && short-circuits and the cell stays grey even
            // if that next-month key is in strYMD.
            if (dt.AddDays(28).Month == dt.Month && strYMD.Contains(dt.AddDays(28).ToString("yy-MM-dd")))
                Week5Day5.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week5Day5.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            // dt + 29 is the 30th and can leave the month only in February, leap year or not, so
            // February always leaves this cell grey.
            if (dt.AddDays(29).Month == dt.Month && strYMD.Contains(dt.AddDays(29).ToString("yy-MM-dd")))
                Week5Day6.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week5Day6.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            // dt + 30 is the 31st only in 31-day months; in a 30-day month it becomes the next
            // month's 1st and fails the Month test. Example: in a 30-day month the last day, dt +
            // 29, lands on Friday Week5Day6, so Week5Day7 turns grey here.
            if (dt.AddDays(30).Month == dt.Month && strYMD.Contains(dt.AddDays(30).ToString("yy-MM-dd")))
                Week5Day7.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)255, (byte)254, (byte)255));
            else
                Week5Day7.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

            // A Thursday start puts even a 31st on Saturday Week5Day7 (dt + 30), so row six never
            // holds a day of this month. It is painted grey without any test, which clears
            // highlights left by a layout that did use this row.
            Week6Day1.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));
            Week6Day2.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));
            Week6Day3.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));
            Week6Day4.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));
            Week6Day5.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));
            Week6Day6.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));
            Week6Day7.Foreground = new SolidColorBrush(Color.FromArgb((byte)255, (byte)91, (byte)91, (byte)91));

        }
    }
}
