/*
 * Colours the day numbers of a six-row, seven-column month grid so that dates found in strYMD
 * stand out. SetDayFistDayMondayFRG takes a date dt and places it in the second cell of the first
 * row. It then walks forward one day per cell, formats each date as a yy-MM-dd key and tests it
 * with strYMD.Contains. A match gets a near-white brush and anything else gets the grey brush. The
 * cell before dt and the cells after offset 30 are always grey, and offsets 28 to 30 must also
 * fall in dt's month.
 */
namespace EvsaVan
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;

    using System.Windows.Automation;
    using System.Windows.Automation.Peers;
    using System.Windows.Automation.Provider;
    using System.Windows.Media;


    public partial class RmSdCalendar : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        // --- FIRST DAY MONDAY FRG ---
        protected internal void SetDayFistDayMondayFRG(DateTime dt)
        {

            // Week1Day1 sits before dt in the grid and is never tested against strYMD, so it is
            // grey whatever strYMD holds.
            Week1Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // Offset 0 is dt itself, shown in the second cell. The key uses the custom format
            // yy-MM-dd, so a dt of 1 March 2024 is looked up as "24-03-01". Whatever fills strYMD
            // must use the same two-digit-year form, or nothing matches. Near-white (255, 254,
            // 255) marks a hit and grey (91, 91, 91) a miss.
            if (strYMD.Contains(dt.ToString("yy-MM-dd")))
                Week1Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week1Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // From here each cell takes the next offset. A cell in row w, column d is grid
            // position (w-1)*7+d and shows the offset equal to its position minus 2, so Week1Day3
            // at position 3 gets dt.AddDays(1).
            if (strYMD.Contains(dt.AddDays(1).ToString("yy-MM-dd")))
                Week1Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week1Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(2).ToString("yy-MM-dd")))
                Week1Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week1Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(3).ToString("yy-MM-dd")))
                Week1Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week1Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(4).ToString("yy-MM-dd")))
                Week1Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week1Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // Week1Day7, position 7, takes offset 5 and closes the first row.
            if (strYMD.Contains(dt.AddDays(5).ToString("yy-MM-dd")))
                Week1Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week1Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // Offset 6 wraps to the first column of the second row: Week2Day1 is position 8, and 8
            // minus 2 gives 6.
            if (strYMD.Contains(dt.AddDays(6).ToString("yy-MM-dd")))
                Week2Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week2Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(7).ToString("yy-MM-dd")))
                Week2Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week2Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(8).ToString("yy-MM-dd")))
                Week2Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week2Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(9).ToString("yy-MM-dd")))
                Week2Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week2Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(10).ToString("yy-MM-dd")))
                Week2Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week2Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(11).ToString("yy-MM-dd")))
                Week2Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week2Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(12).ToString("yy-MM-dd")))
                Week2Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week2Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // Week3Day1 is position 15, giving offset 13. The rows keep this seven-day step down
            // to Week5Day4.
            if (strYMD.Contains(dt.AddDays(13).ToString("yy-MM-dd")))
                Week3Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week3Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(14).ToString("yy-MM-dd")))
                Week3Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week3Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(15).ToString("yy-MM-dd")))
                Week3Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week3Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(16).ToString("yy-MM-dd")))
                Week3Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week3Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(17).ToString("yy-MM-dd")))
                Week3Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week3Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(18).ToString("yy-MM-dd")))
                Week3Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week3Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(19).ToString("yy-MM-dd")))
                Week3Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week3Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // Week4Day1 is position 22, giving offset 20.
            if (strYMD.Contains(dt.AddDays(20).ToString("yy-MM-dd")))
                Week4Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week4Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(21).ToString("yy-MM-dd")))
                Week4Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week4Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(22).ToString("yy-MM-dd")))
                Week4Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week4Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(23).ToString("yy-MM-dd")))
                Week4Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week4Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(24).ToString("yy-MM-dd")))
                Week4Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week4Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(25).ToString("yy-MM-dd")))
                Week4Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week4Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            if (strYMD.Contains(dt.AddDays(26).ToString("yy-MM-dd")))
                Week4Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week4Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // Offset 27 is the last one tested without a month check. Every month has at least 28
            // days, so if dt is the first of a month, offsets 0 to 27 stay inside it. For any
            // other dt, AddDays crosses month and year borders by itself, so these cells can show
            // and light dates of the following month.
            if (strYMD.Contains(dt.AddDays(27).ToString("yy-MM-dd")))
                Week5Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week5Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // From offset 28 on, the date must also share dt's month. For dt = 1 February 2023,
            // AddDays(28) is 1 March 2023, month 3 against 2, so Week5Day2 stays grey even when
            // strYMD holds "23-03-01". The && short-circuits, so Contains is not called for such
            // dates.
            if (dt.AddDays(28).Month == dt.Month && strYMD.Contains(dt.AddDays(28).ToString("yy-MM-dd")))
                Week5Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week5Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // When dt is the first of a month, offset 29 is only lit in a month of 30 or more
            // days. For 1 February 2024 it gives 1 March and the cell stays grey, while 29
            // February at offset 28 can still be lit.
            if (dt.AddDays(29).Month == dt.Month && strYMD.Contains(dt.AddDays(29).ToString("yy-MM-dd")))
                Week5Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week5Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // Offset 30 is the 31st day and the last cell that is checked. In a month shorter than
            // 31 days, offsets past its end give dates in the next month, and those cells stay
            // grey.
            if (dt.AddDays(30).Month == dt.Month && strYMD.Contains(dt.AddDays(30).ToString("yy-MM-dd")))
                Week5Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255));
            else
                Week5Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // The last ten cells, Week5Day5 to Week6Day7, are never tested. Together with
            // Week1Day1 and the 31 tested cells they make up all 42 cells. Every cell therefore
            // gets a new brush on each call, and no highlight from an earlier call is left behind.
            Week5Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week5Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week5Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            // Row six is grey in full, because no offset reaches it.
            Week6Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week6Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week6Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week6Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week6Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week6Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            // Week6Day7 is position 42, the final cell of the grid. It gets the same grey as every
            // other untested cell.
            Week6Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
        }
        // --- END OF FIRST DAY MONDAY FRG ---

    }

}
