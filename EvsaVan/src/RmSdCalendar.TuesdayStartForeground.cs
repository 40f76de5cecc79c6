/*
 * Colours the day numbers of a six-row, seven-column calendar grid for a month whose first day
 * falls in the third column of the first row. Given dt, the month's first date, each cell from
 * that third column onward is paired with dt plus an offset that grows by one per cell. That date
 * is formatted as "yy-MM-dd" and looked up in strYMD, a member of the class kept outside this
 * method. A match gets a near-white foreground, and anything else gets the grey 5B5B5B one. Cells
 * before the month's start and after its last possible day are always set to grey, so all 42 cells
 * are reset on each call and no highlight from an earlier call survives.
 */
#pragma warning disable 1591

namespace EvsaVan {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    
    
    /// <summary>
    /// RmSdCalendar
    /// </summary>
    public partial class RmSdCalendar : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {

        /// <summary>
        /// Expects dt to be the first day of the month being shown. Offsets 0 to 27 are lit without
        /// a month check, which works because every month has at least 28 days, so day 1 plus 27 is
        /// still inside it. If dt were a later day, those offsets could run into the next month and
        /// still be highlighted. The method only sets Foreground brushes and reads strYMD. It does
        /// not change the text or layout of the cells.
        /// </summary>
        protected internal void SetDayFistDayTuesdayFRG(System.DateTime dt)
        {
            // The first two columns come before the month's first day in this layout, so they are
            // grey whatever strYMD holds.
            Week1Day1.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week1Day2.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            // Offset 0 is the month's first day. The lookup key is a two-digit year, month and day
            // joined by dashes, so strYMD has to hold dates in that same form to match; the 5th of
            // March becomes yy-03-05.
            if (strYMD.Contains(dt.ToString("yy-MM-dd")))
                Week1Day3.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week1Day3.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            // Each later cell adds one more day to dt, so the offset is the cell's position
            // counted from Week1Day3. Week1Day4 is offset 1, which is day 2 of the month.
            if (strYMD.Contains(dt.AddDays(1).ToString("yy-MM-dd")))
                Week1Day4.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week1Day4.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            if (strYMD.Contains(dt.AddDays(2).ToString("yy-MM-dd")))
                Week1Day5.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week1Day5.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            if (strYMD.Contains(dt.AddDays(3).ToString("yy-MM-dd")))
                Week1Day6.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week1Day6.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            if (strYMD.Contains(dt.AddDays(4).ToString("yy-MM-dd")))
                Week1Day7.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week1Day7.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));

            // Rows wrap every seven cells. The second row starts at offset 5 because the first row
            // holds only five of the month's days, in columns three to seven.
            if (strYMD.Contains(dt.AddDays(5).ToString("yy-MM-dd")))
                Week2Day1.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week2Day1.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            if (strYMD.Contains(dt.AddDays(6).ToString("yy-MM-dd")))
                Week2Day2.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week2Day2.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            if (strYMD.Contains(dt.AddDays(7).ToString("yy-MM-dd")))
                Week2Day3.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week2Day3.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            if (strYMD.Contains(dt.AddDays(8).ToString("yy-MM-dd")))
                Week2Day4.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week2Day4.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            if (strYMD.Contains(dt.AddDays(9).ToString("yy-MM-dd")))
                Week2Day5.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week2Day5.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            if (strYMD.Contains(dt.AddDays(10).ToString("yy-MM-dd")))
                Week2Day6.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week2Day6.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            if (strYMD.Contains(dt.AddDays(11).ToString("yy-MM-dd")))
                Week2Day7.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week2Day7.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));

            // The third row starts at offset 12, which is 5 plus 7. Each row's first offset is
            // seven more than the row before.
            if (strYMD.Contains(dt.AddDays(12).ToString("yy-MM-dd")))
                Week3Day1.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week3Day1.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            if (strYMD.Contains(dt.AddDays(13).ToString("yy-MM-dd")))
                Week3Day2.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week3Day2.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            if (strYMD.Contains(dt.AddDays(14).ToString("yy-MM-dd")))
                Week3Day3.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week3Day3.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            if (strYMD.Contains(dt.AddDays(15).ToString("yy-MM-dd")))
                Week3Day4.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week3Day4.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            if (strYMD.Contains(dt.AddDays(16).ToString("yy-MM-dd")))
                Week3Day5.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week3Day5.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            if (strYMD.Contains(dt.AddDays(17).ToString("yy-MM-dd")))
                Week3Day6.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week3Day6.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            if (strYMD.Contains(dt.AddDays(18).ToString("yy-MM-dd")))
                Week3Day7.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week3Day7.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));

            // The fourth row covers offsets 19 to 25, which are days 20 to 26 of the month and
            // exist in any month.
            if (strYMD.Contains(dt.AddDays(19).ToString("yy-MM-dd")))
                Week4Day1.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week4Day1.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            if (strYMD.Contains(dt.AddDays(20).ToString("yy-MM-dd")))
                Week4Day2.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week4Day2.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            if (strYMD.Contains(dt.AddDays(21).ToString("yy-MM-dd")))
                Week4Day3.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week4Day3.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            if (strYMD.Contains(dt.AddDays(22).ToString("yy-MM-dd")))
                Week4Day4.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week4Day4.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            if (strYMD.Contains(dt.AddDays(23).ToString("yy-MM-dd")))
                Week4Day5.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week4Day5.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            if (strYMD.Contains(dt.AddDays(24).ToString("yy-MM-dd")))
                Week4Day6.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week4Day6.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            if (strYMD.Contains(dt.AddDays(25).ToString("yy-MM-dd")))
                Week4Day7.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week4Day7.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));

            // Offsets 26 and 27 are days 27 and 28, still inside the shortest month, so these two
            // cells also skip the month test.
            if (strYMD.Contains(dt.AddDays(26).ToString("yy-MM-dd")))
                Week5Day1.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week5Day1.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            if (strYMD.Contains(dt.AddDays(27).ToString("yy-MM-dd")))
                Week5Day2.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week5Day2.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            // From offset 28, which is day 29, the date can fall in the next month. In a 28-day
            // month, dt.AddDays(28) is the 1st of the following month, so its Month differs and
            // the cell stays grey even if strYMD lists that date. The && short-circuits, so the
            // lookup runs only for dates still inside the month.
            if (dt.AddDays(28).Month == dt.Month && strYMD.Contains(dt.AddDays(28).ToString("yy-MM-dd")))
                Week5Day3.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week5Day3.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            // Offset 29 is day 30. In a 29-day month it lands on the next month's 1st, fails the
            // month test and stays grey.
            if (dt.AddDays(29).Month == dt.Month && strYMD.Contains(dt.AddDays(29).ToString("yy-MM-dd")))
                Week5Day4.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week5Day4.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            // Offset 30 is the last date checked. When dt is the 1st, this is day 31, the highest
            // day a month can have. A day past the month's end stays grey.
            if (dt.AddDays(30).Month == dt.Month && strYMD.Contains(dt.AddDays(30).ToString("yy-MM-dd")))
                Week5Day5.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0xFE, 0xFF));
            else
                Week5Day5.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            // Week5Day6 would be offset 31, past any month that starts at dt, so it and Week5Day7
            // are set to grey without a lookup.
            Week5Day6.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week5Day7.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));

            // A month starting in the third column ends by Week5Day5 even with 31 days, so no date
            // here can belong to it. The whole sixth row is set to grey on every call.
            Week6Day1.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week6Day2.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week6Day3.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week6Day4.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week6Day5.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week6Day6.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week6Day7.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
        }

    }
}
