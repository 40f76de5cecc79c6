/*
 * Fills a grid of day cells, six week rows by seven weekday columns, for one month named by a
 * string that begins with a two-digit year and month in yy-MM form. DayLayout parses that prefix
 * into the 1st of the month. It branches first on the weekday of that date and then on the month's
 * length, and in each of the resulting 28 cases it writes either a zero-padded two-digit day label
 * or an empty string into all 42 cells. Column Day1 holds Sundays and Day7 holds Saturdays, so the
 * weekday of the 1st decides how many leading blanks row Week1 gets and whether the month reaches
 * row Week6. Once the labels are written, the same date goes to one weekday-specific
 * SetDayFist…FRG method. After that, the edge rows get borders so that blank cells show no frame.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;

namespace EvsaVan
{
    /// <summary>
    /// RmSdCalendar.xaml 的互動邏輯
    /// </summary>
    public partial class RmSdCalendar : UserControl
    {

        /// <summary>
        /// Only the first five characters of t are read, as a yy-MM year and month; anything after
        /// them is ignored. The method rewrites the Text of every one of the 42 cells, so no label
        /// from the month shown before survives, and then calls exactly one SetDayFist…FRG method
        /// and sets borders. A null t, a t shorter than five characters, or a prefix that is not a
        /// valid two-digit year and month makes the first statement throw before any cell is
        /// changed.
        /// </summary>
        protected internal void DayLayout(string t)
        {
            // The method appends "-01" to build the 1st of the month and parses it with the
            // invariant culture, so regional settings cannot change how the year or month is read.
            // Only this date is used afterwards: its weekday picks the outer branch, and its year
            // and month feed DaysInMonth. The invariant culture's calendar maps the two-digit year
            // to a full year, and that full year decides whether February has 28 or 29 days below.
            DateTime dt = DateTime.ParseExact(t.Substring(0, 5) + "-01", "yy-MM-dd", CultureInfo.InvariantCulture);
            // The weekday of the 1st gives an offset w, with Sunday as 0 and Saturday as 6. Day d
            // then lands in row (d-1+w)/7+1 and column (d-1+w)%7+1, using integer division, and
            // every branch below is this rule written out cell by cell. For a Sunday start w is 0,
            // so day 01 sits in Week1Day1 and row Week1 has no leading blanks.
            if (dt.DayOfWeek == DayOfWeek.Sunday)
            {
                // DaysInMonth always returns 28 to 31, so exactly one of the four length branches
                // runs for every month. A 28-day month that starts on Sunday fills rows Week1 to
                // Week4 exactly, since 4 × 7 = 28, which leaves rows Week5 and Week6 entirely
                // blank.
                if (DateTime.DaysInMonth(dt.Year, dt.Month) == 28)
                {
                    Week1Day1.Text = "01";
                    // Going down a column adds 7 each row (01, 08, 15, 22), because consecutive
                    // rows are consecutive weeks.
                    Week2Day1.Text = "08";
                    Week3Day1.Text = "15";
                    Week4Day1.Text = "22";
                    // Rows Week5 and Week6 are cleared explicitly in each branch. A cell keeps its
                    // old Text unless it is assigned, so these empty strings are what remove
                    // labels left by a longer month shown earlier.
                    Week5Day1.Text = "";
                    Week6Day1.Text = "";
                    Week1Day2.Text = "02";
                    Week2Day2.Text = "09";
                    Week3Day2.Text = "16";
                    Week4Day2.Text = "23";
                    Week5Day2.Text = "";
                    Week6Day2.Text = "";
                    Week1Day3.Text = "03";
                    Week2Day3.Text = "10";
                    Week3Day3.Text = "17";
                    Week4Day3.Text = "24";
                    Week5Day3.Text = "";
                    Week6Day3.Text = "";
                    Week1Day4.Text = "04";
                    Week2Day4.Text = "11";
                    Week3Day4.Text = "18";
                    Week4Day4.Text = "25";
                    Week5Day4.Text = "";
                    Week6Day4.Text = "";
                    Week1Day5.Text = "05";
                    Week2Day5.Text = "12";
                    Week3Day5.Text = "19";
                    Week4Day5.Text = "26";
                    Week5Day5.Text = "";
                    Week6Day5.Text = "";
                    Week1Day6.Text = "06";
                    Week2Day6.Text = "13";
                    Week3Day6.Text = "20";
                    Week4Day6.Text = "27";
                    Week5Day6.Text = "";
                    Week6Day6.Text = "";
                    Week1Day7.Text = "07";
                    Week2Day7.Text = "14";
                    Week3Day7.Text = "21";
                    Week4Day7.Text = "28";
                    Week5Day7.Text = "";
                    Week6Day7.Text = "";
                }
                else if (DateTime.DaysInMonth(dt.Year, dt.Month) == 29)
                {
                    // For 29 days from a Sunday, day 29 has offset 28, giving row 28/7+1 = 5 and
                    // column 28%7+1 = 1. So only Week5Day1 gains a label compared with the 28-day
                    // case.
                    Week1Day1.Text = "01";
                    Week2Day1.Text = "08";
                    Week3Day1.Text = "15";
                    Week4Day1.Text = "22";
                    Week5Day1.Text = "29";
                    Week6Day1.Text = "";
                    Week1Day2.Text = "02";
                    Week2Day2.Text = "09";
                    Week3Day2.Text = "16";
                    Week4Day2.Text = "23";
                    Week5Day2.Text = "";
                    Week6Day2.Text = "";
                    Week1Day3.Text = "03";
                    Week2Day3.Text = "10";
                    Week3Day3.Text = "17";
                    Week4Day3.Text = "24";
                    Week5Day3.Text = "";
                    Week6Day3.Text = "";
                    Week1Day4.Text = "04";
                    Week2Day4.Text = "11";
                    Week3Day4.Text = "18";
                    Week4Day4.Text = "25";
                    Week5Day4.Text = "";
                    Week6Day4.Text = "";
                    Week1Day5.Text = "05";
                    Week2Day5.Text = "12";
                    Week3Day5.Text = "19";
                    Week4Day5.Text = "26";
                    Week5Day5.Text = "";
                    Week6Day5.Text = "";
                    Week1Day6.Text = "06";
                    Week2Day6.Text = "13";
                    Week3Day6.Text = "20";
                    Week4Day6.Text = "27";
                    Week5Day6.Text = "";
                    Week6Day6.Text = "";
                    Week1Day7.Text = "07";
                    Week2Day7.Text = "14";
                    Week3Day7.Text = "21";
                    Week4Day7.Text = "28";
                    Week5Day7.Text = "";
                    Week6Day7.Text = "";
                }
                else if (DateTime.DaysInMonth(dt.Year, dt.Month) == 30)
                {
                    // For 30 days, day 30 has offset 29, giving row 5 and column 2, so Week5Day1
                    // and Week5Day2 carry 29 and 30.
                    Week1Day1.Text = "01";
                    Week2Day1.Text = "08";
                    Week3Day1.Text = "15";
                    Week4Day1.Text = "22";
                    Week5Day1.Text = "29";
                    Week6Day1.Text = "";
                    Week1Day2.Text = "02";
                    Week2Day2.Text = "09";
                    Week3Day2.Text = "16";
                    Week4Day2.Text = "23";
                    Week5Day2.Text = "30";
                    Week6Day2.Text = "";
                    Week1Day3.Text = "03";
                    Week2Day3.Text = "10";
                    Week3Day3.Text = "17";
                    Week4Day3.Text = "24";
                    Week5Day3.Text = "";
                    Week6Day3.Text = "";
                    Week1Day4.Text = "04";
                    Week2Day4.Text = "11";
                    Week3Day4.Text = "18";
                    Week4Day4.Text = "25";
                    Week5Day4.Text = "";
                    Week6Day4.Text = "";
                    Week1Day5.Text = "05";
                    Week2Day5.Text = "12";
                    Week3Day5.Text = "19";
                    Week4Day5.Text = "26";
                    Week5Day5.Text = "";
                    Week6Day5.Text = "";
                    Week1Day6.Text = "06";
                    Week2Day6.Text = "13";
                    Week3Day6.Text = "20";
                    Week4Day6.Text = "27";
                    Week5Day6.Text = "";
                    Week6Day6.Text = "";
                    Week1Day7.Text = "07";
                    Week2Day7.Text = "14";
                    Week3Day7.Text = "21";
                    Week4Day7.Text = "28";
                    Week5Day7.Text = "";
                    Week6Day7.Text = "";
                }
                else if (DateTime.DaysInMonth(dt.Year, dt.Month) == 31)
                {
                    // For 31 days, days 29 to 31 fill Week5Day1 to Week5Day3. Row Week6 stays
                    // empty, because a Sunday start reaches at most offset 30, which is still in
                    // row 5.
                    Week1Day1.Text = "01";
                    Week2Day1.Text = "08";
                    Week3Day1.Text = "15";
                    Week4Day1.Text = "22";
                    Week5Day1.Text = "29";
                    Week6Day1.Text = "";
                    Week1Day2.Text = "02";
                    Week2Day2.Text = "09";
                    Week3Day2.Text = "16";
                    Week4Day2.Text = "23";
                    Week5Day2.Text = "30";
                    Week6Day2.Text = "";
                    Week1Day3.Text = "03";
                    Week2Day3.Text = "10";
                    Week3Day3.Text = "17";
                    Week4Day3.Text = "24";
                    // The last day of a 31-day month starting on Sunday: offset 30 gives row 5,
                    // column 3.
                    Week5Day3.Text = "31";
                    Week6Day3.Text = "";
                    Week1Day4.Text = "04";
                    Week2Day4.Text = "11";
                    Week3Day4.Text = "18";
                    Week4Day4.Text = "25";
                    Week5Day4.Text = "";
                    Week6Day4.Text = "";
                    Week1Day5.Text = "05";
                    Week2Day5.Text = "12";
                    Week3Day5.Text = "19";
                    Week4Day5.Text = "26";
                    Week5Day5.Text = "";
                    Week6Day5.Text = "";
                    Week1Day6.Text = "06";
                    Week2Day6.Text = "13";
                    Week3Day6.Text = "20";
                    Week4Day6.Text = "27";
                    Week5Day6.Text = "";
                    Week6Day6.Text = "";
                    Week1Day7.Text = "07";
                    Week2Day7.Text = "14";
                    Week3Day7.Text = "21";
                    Week4Day7.Text = "28";
                    Week5Day7.Text = "";
                    Week6Day7.Text = "";
                }
                // This runs only for a Sunday 1st, after all 42 labels for the month have been
                // written, and receives the parsed 1st rather than the raw string.
                SetDayFistDaySundayFRG(dt);
            }
            else if (dt.DayOfWeek == DayOfWeek.Monday)
            {
                // For a Monday start w is 1, so Week1Day1 is blank, day 01 sits in Day2, and every
                // date is one column to the right of the Sunday layout. Day 07 wraps to Week2Day1.
                // For 28 days the last day has offset 28, giving row 5 and column 1, which is why
                // Week5Day1 holds 28 even in the shortest month.
                if (DateTime.DaysInMonth(dt.Year, dt.Month) == 28)
                {
                    // This is the only leading blank for a Monday start; the border pass at the
                    // end turns its frame off.
                    Week1Day1.Text = "";
                    Week2Day1.Text = "07";
                    Week3Day1.Text = "14";
                    Week4Day1.Text = "21";
                    Week5Day1.Text = "28";
                    Week6Day1.Text = "";
                    Week1Day2.Text = "01";
                    Week2Day2.Text = "08";
                    Week3Day2.Text = "15";
                    Week4Day2.Text = "22";
                    Week5Day2.Text = "";
                    Week6Day2.Text = "";
                    Week1Day3.Text = "02";
                    Week2Day3.Text = "09";
                    Week3Day3.Text = "16";
                    Week4Day3.Text = "23";
                    Week5Day3.Text = "";
                    Week6Day3.Text = "";
                    Week1Day4.Text = "03";
                    Week2Day4.Text = "10";
                    Week3Day4.Text = "17";
                    Week4Day4.Text = "24";
                    Week5Day4.Text = "";
                    Week6Day4.Text = "";
                    Week1Day5.Text = "04";
                    Week2Day5.Text = "11";
                    Week3Day5.Text = "18";
                    Week4Day5.Text = "25";
                    Week5Day5.Text = "";
                    Week6Day5.Text = "";
                    Week1Day6.Text = "05";
                    Week2Day6.Text = "12";
                    Week3Day6.Text = "19";
                    Week4Day6.Text = "26";
                    Week5Day6.Text = "";
                    Week6Day6.Text = "";
                    Week1Day7.Text = "06";
                    Week2Day7.Text = "13";
                    Week3Day7.Text = "20";
                    Week4Day7.Text = "27";
                    Week5Day7.Text = "";
                    Week6Day7.Text = "";
                }
                else if (DateTime.DaysInMonth(dt.Year, dt.Month) == 29)
                {
                    // For 29 days from a Monday, day 29 has offset 29, giving row 5 and column 2,
                    // which adds Week5Day2.
                    Week1Day1.Text = "";
                    Week2Day1.Text = "07";
                    Week3Day1.Text = "14";
                    Week4Day1.Text = "21";
                    Week5Day1.Text = "28";
                    Week6Day1.Text = "";
                    Week1Day2.Text = "01";
                    Week2Day2.Text = "08";
                    Week3Day2.Text = "15";
                    Week4Day2.Text = "22";
                    Week5Day2.Text = "29";
                    Week6Day2.Text = "";
                    Week1Day3.Text = "02";
                    Week2Day3.Text = "09";
                    Week3Day3.Text = "16";
                    Week4Day3.Text = "23";
                    Week5Day3.Text = "";
                    Week6Day3.Text = "";
                    Week1Day4.Text = "03";
                    Week2Day4.Text = "10";
                    Week3Day4.Text = "17";
                    Week4Day4.Text = "24";
                    Week5Day4.Text = "";
                    Week6Day4.Text = "";
                    Week1Day5.Text = "04";
                    Week2Day5.Text = "11";
                    Week3Day5.Text = "18";
                    Week4Day5.Text = "25";
                    Week5Day5.Text = "";
                    Week6Day5.Text = "";
                    Week1Day6.Text = "05";
                    Week2Day6.Text = "12";
                    Week3Day6.Text = "19";
                    Week4Day6.Text = "26";
                    Week5Day6.Text = "";
                    Week6Day6.Text = "";
                    Week1Day7.Text = "06";
                    Week2Day7.Text = "13";
                    Week3Day7.Text = "20";
                    Week4Day7.Text = "27";
                    Week5Day7.Text = "";
                    Week6Day7.Text = "";
                }
                else if (DateTime.DaysInMonth(dt.Year, dt.Month) == 30)
                {
                    // For 30 days, day 30 has offset 30, giving row 5 and column 3.
                    Week1Day1.Text = "";
                    Week2Day1.Text = "07";
                    Week3Day1.Text = "14";
                    Week4Day1.Text = "21";
                    Week5Day1.Text = "28";
                    Week6Day1.Text = "";
                    Week1Day2.Text = "01";
                    Week2Day2.Text = "08";
                    Week3Day2.Text = "15";
                    Week4Day2.Text = "22";
                    Week5Day2.Text = "29";
                    Week6Day2.Text = "";
                    Week1Day3.Text = "02";
                    Week2Day3.Text = "09";
                    Week3Day3.Text = "16";
                    Week4Day3.Text = "23";
                    Week5Day3.Text = "30";
                    Week6Day3.Text = "";
                    Week1Day4.Text = "03";
                    Week2Day4.Text = "10";
                    Week3Day4.Text = "17";
                    Week4Day4.Text = "24";
                    Week5Day4.Text = "";
                    Week6Day4.Text = "";
                    Week1Day5.Text = "04";
                    Week2Day5.Text = "11";
                    Week3Day5.Text = "18";
                    Week4Day5.Text = "25";
                    Week5Day5.Text = "";
                    Week6Day5.Text = "";
                    Week1Day6.Text = "05";
                    Week2Day6.Text = "12";
                    Week3Day6.Text = "19";
                    Week4Day6.Text = "26";
                    Week5Day6.Text = "";
                    Week6Day6.Text = "";
                    Week1Day7.Text = "06";
                    Week2Day7.Text = "13";
                    Week3Day7.Text = "20";
                    Week4Day7.Text = "27";
                    Week5Day7.Text = "";
                    Week6Day7.Text = "";
                }
                else if (DateTime.DaysInMonth(dt.Year, dt.Month) == 31)
                {
                    // For 31 days, day 31 has offset 31, giving row 31/7+1 = 5 and column 31%7+1 =
                    // 4. So Week5Day4 carries 31 and row Week6 stays blank.
                    Week1Day1.Text = "";
                    Week2Day1.Text = "07";
                    Week3Day1.Text = "14";
                    Week4Day1.Text = "21";
                    Week5Day1.Text = "28";
                    Week6Day1.Text = "";
                    Week1Day2.Text = "01";
                    Week2Day2.Text = "08";
                    Week3Day2.Text = "15";
                    Week4Day2.Text = "22";
                    Week5Day2.Text = "29";
                    Week6Day2.Text = "";
                    Week1Day3.Text = "02";
                    Week2Day3.Text = "09";
                    Week3Day3.Text = "16";
                    Week4Day3.Text = "23";
                    Week5Day3.Text = "30";
                    Week6Day3.Text = "";
                    Week1Day4.Text = "03";
                    Week2Day4.Text = "10";
                    Week3Day4.Text = "17";
                    Week4Day4.Text = "24";
                    Week5Day4.Text = "31";
                    Week6Day4.Text = "";
                    Week1Day5.Text = "04";
                    Week2Day5.Text = "11";
                    Week3Day5.Text = "18";
                    Week4Day5.Text = "25";
                    Week5Day5.Text = "";
                    Week6Day5.Text = "";
                    Week1Day6.Text = "05";
                    Week2Day6.Text = "12";
                    Week3Day6.Text = "19";
                    Week4Day6.Text = "26";
                    Week5Day6.Text = "";
                    Week6Day6.Text = "";
                    Week1Day7.Text = "06";
                    Week2Day7.Text = "13";
                    Week3Day7.Text = "20";
                    Week4Day7.Text = "27";
                    Week5Day7.Text = "";
                    Week6Day7.Text = "";
                }
                // This is called only for a Monday 1st, once the Monday layout for the month's
                // length is in place.
                SetDayFistDayMondayFRG(dt);
            }
            else if (dt.DayOfWeek == DayOfWeek.Tuesday)
            {
                // For a Tuesday start w is 2, so Week1Day1 and Week1Day2 are blank and day 01 is
                // in Day3. For 28 days, day 28 has offset 29, giving row 5 and column 2, so
                // Week5Day1 and Week5Day2 hold 27 and 28.
                if (DateTime.DaysInMonth(dt.Year, dt.Month) == 28)
                {
                    // Sunday and Monday of row Week1 fall before the 1st and stay empty.
                    Week1Day1.Text = "";
                    Week2Day1.Text = "06";
                    Week3Day1.Text = "13";
                    Week4Day1.Text = "20";
                    Week5Day1.Text = "27";
                    Week6Day1.Text = "";
                    Week1Day2.Text = "";
                    Week2Day2.Text = "07";
                    Week3Day2.Text = "14";
                    Week4Day2.Text = "21";
                    Week5Day2.Text = "28";
                    Week6Day2.Text = "";
                    // Day 01 for a Tuesday start; dates then run left to right and wrap after
                    // column 7.
                    Week1Day3.Text = "01";
                    Week2Day3.Text = "08";
                    Week3Day3.Text = "15";
                    Week4Day3.Text = "22";
                    Week5Day3.Text = "";
                    Week6Day3.Text = "";
                    Week1Day4.Text = "02";
                    Week2Day4.Text = "09";
                    Week3Day4.Text = "16";
                    Week4Day4.Text = "23";
                    Week5Day4.Text = "";
                    Week6Day4.Text = "";
                    Week1Day5.Text = "03";
                    Week2Day5.Text = "10";
                    Week3Day5.Text = "17";
                    Week4Day5.Text = "24";
                    Week5Day5.Text = "";
                    Week6Day5.Text = "";
                    Week1Day6.Text = "04";
                    Week2Day6.Text = "11";
                    Week3Day6.Text = "18";
                    Week4Day6.Text = "25";
                    Week5Day6.Text = "";
                    Week6Day6.Text = "";
                    Week1Day7.Text = "05";
                    Week2Day7.Text = "12";
                    Week3Day7.Text = "19";
                    Week4Day7.Text = "26";
                    Week5Day7.Text = "";
                    Week6Day7.Text = "";
                }
                else if (DateTime.DaysInMonth(dt.Year, dt.Month) == 29)
                {
                    // For 29 days from a Tuesday, day 29 has offset 30, giving row 5 and column 3.
                    Week1Day1.Text = "";
                    Week2Day1.Text = "06";
                    Week3Day1.Text = "13";
                    Week4Day1.Text = "20";
                    Week5Day1.Text = "27";
                    Week6Day1.Text = "";
                    Week1Day2.Text = "";
                    Week2Day2.Text = "07";
                    Week3Day2.Text = "14";
                    Week4Day2.Text = "21";
                    Week5Day2.Text = "28";
                    Week6Day2.Text = "";
                    Week1Day3.Text = "01";
                    Week2Day3.Text = "08";
                    Week3Day3.Text = "15";
                    Week4Day3.Text = "22";
                    Week5Day3.Text = "29";
                    Week6Day3.Text = "";
                    Week1Day4.Text = "02";
                    Week2Day4.Text = "09";
                    Week3Day4.Text = "16";
                    Week4Day4.Text = "23";
                    Week5Day4.Text = "";
                    Week6Day4.Text = "";
                    Week1Day5.Text = "03";
                    Week2Day5.Text = "10";
                    Week3Day5.Text = "17";
                    Week4Day5.Text = "24";
                    Week5Day5.Text = "";
                    Week6Day5.Text = "";
                    Week1Day6.Text = "04";
                    Week2Day6.Text = "11";
                    Week3Day6.Text = "18";
                    Week4Day6.Text = "25";
                    Week5Day6.Text = "";
                    Week6Day6.Text = "";
                    Week1Day7.Text = "05";
                    Week2Day7.Text = "12";
                    Week3Day7.Text = "19";
                    Week4Day7.Text = "26";
                    Week5Day7.Text = "";
                    Week6Day7.Text = "";
                }
                else if (DateTime.DaysInMonth(dt.Year, dt.Month) == 30)
                {
                    // For 30 days, day 30 has offset 31, giving row 5 and column 4.
                    Week1Day1.Text = "";
                    Week2Day1.Text = "06";
                    Week3Day1.Text = "13";
                    Week4Day1.Text = "20";
                    Week5Day1.Text = "27";
                    Week6Day1.Text = "";
                    Week1Day2.Text = "";
                    Week2Day2.Text = "07";
                    Week3Day2.Text = "14";
                    Week4Day2.Text = "21";
                    Week5Day2.Text = "28";
                    Week6Day2.Text = "";
                    Week1Day3.Text = "01";
                    Week2Day3.Text = "08";
                    Week3Day3.Text = "15";
                    Week4Day3.Text = "22";
                    Week5Day3.Text = "29";
                    Week6Day3.Text = "";
                    Week1Day4.Text = "02";
                    Week2Day4.Text = "09";
                    Week3Day4.Text = "16";
                    Week4Day4.Text = "23";
                    Week5Day4.Text = "30";
                    Week6Day4.Text = "";
                    Week1Day5.Text = "03";
                    Week2Day5.Text = "10";
                    Week3Day5.Text = "17";
                    Week4Day5.Text = "24";
                    Week5Day5.Text = "";
                    Week6Day5.Text = "";
                    Week1Day6.Text = "04";
                    Week2Day6.Text = "11";
                    Week3Day6.Text = "18";
                    Week4Day6.Text = "25";
                    Week5Day6.Text = "";
                    Week6Day6.Text = "";
                    Week1Day7.Text = "05";
                    Week2Day7.Text = "12";
                    Week3Day7.Text = "19";
                    Week4Day7.Text = "26";
                    Week5Day7.Text = "";
                    Week6Day7.Text = "";
                }
                else if (DateTime.DaysInMonth(dt.Year, dt.Month) == 31)
                {
                    // For 31 days, day 31 has offset 32, giving row 5 and column 5, so a Tuesday
                    // start still fits in five rows.
                    Week1Day1.Text = "";
                    Week2Day1.Text = "06";
                    Week3Day1.Text = "13";
                    Week4Day1.Text = "20";
                    Week5Day1.Text = "27";
                    Week6Day1.Text = "";
                    Week1Day2.Text = "";
                    Week2Day2.Text = "07";
                    Week3Day2.Text = "14";
                    Week4Day2.Text = "21";
                    Week5Day2.Text = "28";
                    Week6Day2.Text = "";
                    Week1Day3.Text = "01";
                    Week2Day3.Text = "08";
                    Week3Day3.Text = "15";
                    Week4Day3.Text = "22";
                    Week5Day3.Text = "29";
                    Week6Day3.Text = "";
                    Week1Day4.Text = "02";
                    Week2Day4.Text = "09";
                    Week3Day4.Text = "16";
                    Week4Day4.Text = "23";
                    Week5Day4.Text = "30";
                    Week6Day4.Text = "";
                    Week1Day5.Text = "03";
                    Week2Day5.Text = "10";
                    Week3Day5.Text = "17";
                    Week4Day5.Text = "24";
                    Week5Day5.Text = "31";
                    Week6Day5.Text = "";
                    Week1Day6.Text = "04";
                    Week2Day6.Text = "11";
                    Week3Day6.Text = "18";
                    Week4Day6.Text = "25";
                    Week5Day6.Text = "";
                    Week6Day6.Text = "";
                    Week1Day7.Text = "05";
                    Week2Day7.Text = "12";
                    Week3Day7.Text = "19";
                    Week4Day7.Text = "26";
                    Week5Day7.Text = "";
                    Week6Day7.Text = "";
                }
                // This is called only for a Tuesday 1st, after the labels above have been written.
                SetDayFistDayTuesdayFRG(dt);
            }
            else if (dt.DayOfWeek == DayOfWeek.Wednesday)
            {
                // For a Wednesday start w is 3: three leading blanks, with day 01 in Week1Day4.
                // For 28 days, day 28 has offset 30, giving row 5 and column 3.
                if (DateTime.DaysInMonth(dt.Year, dt.Month) == 28)
                {
                    Week1Day1.Text = "";
                    Week2Day1.Text = "05";
                    Week3Day1.Text = "12";
                    Week4Day1.Text = "19";
                    Week5Day1.Text = "26";
                    Week6Day1.Text = "";
                    Week1Day2.Text = "";
                    Week2Day2.Text = "06";
                    Week3Day2.Text = "13";
                    Week4Day2.Text = "20";
                    Week5Day2.Text = "27";
                    Week6Day2.Text = "";
                    Week1Day3.Text = "";
                    Week2Day3.Text = "07";
                    Week3Day3.Text = "14";
                    Week4Day3.Text = "21";
                    Week5Day3.Text = "28";
                    Week6Day3.Text = "";
                    // Day 01 sits in the fourth column, so days 01 to 04 fill the rest of row
                    // Week1.
                    Week1Day4.Text = "01";
                    Week2Day4.Text = "08";
                    Week3Day4.Text = "15";
                    Week4Day4.Text = "22";
                    Week5Day4.Text = "";
                    Week6Day4.Text = "";
                    Week1Day5.Text = "02";
                    Week2Day5.Text = "09";
                    Week3Day5.Text = "16";
                    Week4Day5.Text = "23";
                    Week5Day5.Text = "";
                    Week6Day5.Text = "";
                    Week1Day6.Text = "03";
                    Week2Day6.Text = "10";
                    Week3Day6.Text = "17";
                    Week4Day6.Text = "24";
                    Week5Day6.Text = "";
                    Week6Day6.Text = "";
                    Week1Day7.Text = "04";
                    Week2Day7.Text = "11";
                    Week3Day7.Text = "18";
                    Week4Day7.Text = "25";
                    Week5Day7.Text = "";
                    Week6Day7.Text = "";
                }
                else if (DateTime.DaysInMonth(dt.Year, dt.Month) == 29)
                {
                    // For 29 days from a Wednesday, day 29 has offset 31, giving row 5 and column
                    // 4.
                    Week1Day1.Text = "";
                    Week2Day1.Text = "05";
                    Week3Day1.Text = "12";
                    Week4Day1.Text = "19";
                    Week5Day1.Text = "26";
                    Week6Day1.Text = "";
                    Week1Day2.Text = "";
                    Week2Day2.Text = "06";
                    Week3Day2.Text = "13";
                    Week4Day2.Text = "20";
                    Week5Day2.Text = "27";
                    Week6Day2.Text = "";
                    Week1Day3.Text = "";
                    Week2Day3.Text = "07";
                    Week3Day3.Text = "14";
                    Week4Day3.Text = "21";
                    Week5Day3.Text = "28";
                    Week6Day3.Text = "";
                    Week1Day4.Text = "01";
                    Week2Day4.Text = "08";
                    Week3Day4.Text = "15";
                    Week4Day4.Text = "22";
                    Week5Day4.Text = "29";
                    Week6Day4.Text = "";
                    Week1Day5.Text = "02";
                    Week2Day5.Text = "09";
                    Week3Day5.Text = "16";
                    Week4Day5.Text = "23";
                    Week5Day5.Text = "";
                    Week6Day5.Text = "";
                    Week1Day6.Text = "03";
                    Week2Day6.Text = "10";
                    Week3Day6.Text = "17";
                    Week4Day6.Text = "24";
                    Week5Day6.Text = "";
                    Week6Day6.Text = "";
                    Week1Day7.Text = "04";
                    Week2Day7.Text = "11";
                    Week3Day7.Text = "18";
                    Week4Day7.Text = "25";
                    Week5Day7.Text = "";
                    Week6Day7.Text = "";
                }
                else if (DateTime.DaysInMonth(dt.Year, dt.Month) == 30)
                {
                    // For 30 days, day 30 has offset 32, giving row 5 and column 5.
                    Week1Day1.Text = "";
                    Week2Day1.Text = "05";
                    Week3Day1.Text = "12";
                    Week4Day1.Text = "19";
                    Week5Day1.Text = "26";
                    Week6Day1.Text = "";
                    Week1Day2.Text = "";
                    Week2Day2.Text = "06";
                    Week3Day2.Text = "13";
                    Week4Day2.Text = "20";
                    Week5Day2.Text = "27";
                    Week6Day2.Text = "";
                    Week1Day3.Text = "";
                    Week2Day3.Text = "07";
                    Week3Day3.Text = "14";
                    Week4Day3.Text = "21";
                    Week5Day3.Text = "28";
                    Week6Day3.Text = "";
                    Week1Day4.Text = "01";
                    Week2Day4.Text = "08";
                    Week3Day4.Text = "15";
                    Week4Day4.Text = "22";
                    Week5Day4.Text = "29";
                    Week6Day4.Text = "";
                    Week1Day5.Text = "02";
                    Week2Day5.Text = "09";
                    Week3Day5.Text = "16";
                    Week4Day5.Text = "23";
                    Week5Day5.Text = "30";
                    Week6Day5.Text = "";
                    Week1Day6.Text = "03";
                    Week2Day6.Text = "10";
                    Week3Day6.Text = "17";
                    Week4Day6.Text = "24";
                    Week5Day6.Text = "";
                    Week6Day6.Text = "";
                    Week1Day7.Text = "04";
                    Week2Day7.Text = "11";
                    Week3Day7.Text = "18";
                    Week4Day7.Text = "25";
                    Week5Day7.Text = "";
                    Week6Day7.Text = "";
                }
                else if (DateTime.DaysInMonth(dt.Year, dt.Month) == 31)
                {
                    // For 31 days, day 31 has offset 33, giving row 5 and column 6; row Week6 is
                    // still unused.
                    Week1Day1.Text = "";
                    Week2Day1.Text = "05";
                    Week3Day1.Text = "12";
                    Week4Day1.Text = "19";
                    Week5Day1.Text = "26";
                    Week6Day1.Text = "";
                    Week1Day2.Text = "";
                    Week2Day2.Text = "06";
                    Week3Day2.Text = "13";
                    Week4Day2.Text = "20";
                    Week5Day2.Text = "27";
                    Week6Day2.Text = "";
                    Week1Day3.Text = "";
                    Week2Day3.Text = "07";
                    Week3Day3.Text = "14";
                    Week4Day3.Text = "21";
                    Week5Day3.Text = "28";
                    Week6Day3.Text = "";
                    Week1Day4.Text = "01";
                    Week2Day4.Text = "08";
                    Week3Day4.Text = "15";
                    Week4Day4.Text = "22";
                    Week5Day4.Text = "29";
                    Week6Day4.Text = "";
                    Week1Day5.Text = "02";
                    Week2Day5.Text = "09";
                    Week3Day5.Text = "16";
                    Week4Day5.Text = "23";
                    Week5Day5.Text = "30";
                    Week6Day5.Text = "";
                    Week1Day6.Text = "03";
                    Week2Day6.Text = "10";
                    Week3Day6.Text = "17";
                    Week4Day6.Text = "24";
                    Week5Day6.Text = "31";
                    Week6Day6.Text = "";
                    Week1Day7.Text = "04";
                    Week2Day7.Text = "11";
                    Week3Day7.Text = "18";
                    Week4Day7.Text = "25";
                    Week5Day7.Text = "";
                    Week6Day7.Text = "";
                }
                // This is called only for a Wednesday 1st, after the Wednesday layout has been
                // written.
                SetDayFistDayWednesdayFRG(dt);
            }
            else if (dt.DayOfWeek == DayOfWeek.Thursday)
            {
                // For a Thursday start w is 4: four leading blanks, with day 01 in Week1Day5. For
                // 28 days, day 28 has offset 31, giving row 5 and column 4.
                if (DateTime.DaysInMonth(dt.Year, dt.Month) == 28)
                {
                    Week1Day1.Text = "";
                    Week2Day1.Text = "04";
                    Week3Day1.Text = "11";
                    Week4Day1.Text = "18";
                    Week5Day1.Text = "25";
                    Week6Day1.Text = "";
                    Week1Day2.Text = "";
                    Week2Day2.Text = "05";
                    Week3Day2.Text = "12";
                    Week4Day2.Text = "19";
                    Week5Day2.Text = "26";
                    Week6Day2.Text = "";
                    Week1Day3.Text = "";
                    Week2Day3.Text = "06";
                    Week3Day3.Text = "13";
                    Week4Day3.Text = "20";
                    Week5Day3.Text = "27";
                    Week6Day3.Text = "";
                    Week1Day4.Text = "";
                    Week2Day4.Text = "07";
                    Week3Day4.Text = "14";
                    Week4Day4.Text = "21";
                    Week5Day4.Text = "28";
                    Week6Day4.Text = "";
                    // Days 01 to 03 fill the last three columns of row Week1.
                    Week1Day5.Text = "01";
                    Week2Day5.Text = "08";
                    Week3Day5.Text = "15";
                    Week4Day5.Text = "22";
                    Week5Day5.Text = "";
                    Week6Day5.Text = "";
                    Week1Day6.Text = "02";
                    Week2Day6.Text = "09";
                    Week3Day6.Text = "16";
                    Week4Day6.Text = "23";
                    Week5Day6.Text = "";
                    Week6Day6.Text = "";
                    Week1Day7.Text = "03";
                    Week2Day7.Text = "10";
                    Week3Day7.Text = "17";
                    Week4Day7.Text = "24";
                    Week5Day7.Text = "";
                    Week6Day7.Text = "";
                }
                else if (DateTime.DaysInMonth(dt.Year, dt.Month) == 29)
                {
                    // For 29 days from a Thursday, day 29 has offset 32, giving row 5 and column
                    // 5.
                    Week1Day1.Text = "";
                    Week2Day1.Text = "04";
                    Week3Day1.Text = "11";
                    Week4Day1.Text = "18";
                    Week5Day1.Text = "25";
                    Week6Day1.Text = "";
                    Week1Day2.Text = "";
                    Week2Day2.Text = "05";
                    Week3Day2.Text = "12";
                    Week4Day2.Text = "19";
                    Week5Day2.Text = "26";
                    Week6Day2.Text = "";
                    Week1Day3.Text = "";
                    Week2Day3.Text = "06";
                    Week3Day3.Text = "13";
                    Week4Day3.Text = "20";
                    Week5Day3.Text = "27";
                    Week6Day3.Text = "";
                    Week1Day4.Text = "";
                    Week2Day4.Text = "07";
                    Week3Day4.Text = "14";
                    Week4Day4.Text = "21";
                    Week5Day4.Text = "28";
                    Week6Day4.Text = "";
                    Week1Day5.Text = "01";
                    Week2Day5.Text = "08";
                    Week3Day5.Text = "15";
                    Week4Day5.Text = "22";
                    Week5Day5.Text = "29";
                    Week6Day5.Text = "";
                    Week1Day6.Text = "02";
                    Week2Day6.Text = "09";
                    Week3Day6.Text = "16";
                    Week4Day6.Text = "23";
                    Week5Day6.Text = "";
                    Week6Day6.Text = "";
                    Week1Day7.Text = "03";
                    Week2Day7.Text = "10";
                    Week3Day7.Text = "17";
                    Week4Day7.Text = "24";
                    Week5Day7.Text = "";
                    Week6Day7.Text = "";
                }
                else if (DateTime.DaysInMonth(dt.Year, dt.Month) == 30)
                {
                    // For 30 days, day 30 has offset 33, giving row 5 and column 6.
                    Week1Day1.Text = "";
                    Week2Day1.Text = "04";
                    Week3Day1.Text = "11";
                    Week4Day1.Text = "18";
                    Week5Day1.Text = "25";
                    Week6Day1.Text = "";
                    Week1Day2.Text = "";
                    Week2Day2.Text = "05";
                    Week3Day2.Text = "12";
                    Week4Day2.Text = "19";
                    Week5Day2.Text = "26";
                    Week6Day2.Text = "";
                    Week1Day3.Text = "";
                    Week2Day3.Text = "06";
                    Week3Day3.Text = "13";
                    Week4Day3.Text = "20";
                    Week5Day3.Text = "27";
                    Week6Day3.Text = "";
                    Week1Day4.Text = "";
                    Week2Day4.Text = "07";
                    Week3Day4.Text = "14";
                    Week4Day4.Text = "21";
                    Week5Day4.Text = "28";
                    Week6Day4.Text = "";
                    Week1Day5.Text = "01";
                    Week2Day5.Text = "08";
                    Week3Day5.Text = "15";
                    Week4Day5.Text = "22";
                    Week5Day5.Text = "29";
                    Week6Day5.Text = "";
                    Week1Day6.Text = "02";
                    Week2Day6.Text = "09";
                    Week3Day6.Text = "16";
                    Week4Day6.Text = "23";
                    Week5Day6.Text = "30";
                    Week6Day6.Text = "";
                    Week1Day7.Text = "03";
                    Week2Day7.Text = "10";
                    Week3Day7.Text = "17";
                    Week4Day7.Text = "24";
                    Week5Day7.Text = "";
                    Week6Day7.Text = "";
                }
                else if (DateTime.DaysInMonth(dt.Year, dt.Month) == 31)
                {
                    // For 31 days, day 31 has offset 34, giving row 5 and column 7. This is the
                    // last cell of row Week5, so a Thursday start never reaches row Week6.
                    Week1Day1.Text = "";
                    Week2Day1.Text = "04";
                    Week3Day1.Text = "11";
                    Week4Day1.Text = "18";
                    Week5Day1.Text = "25";
                    Week6Day1.Text = "";
                    Week1Day2.Text = "";
                    Week2Day2.Text = "05";
                    Week3Day2.Text = "12";
                    Week4Day2.Text = "19";
                    Week5Day2.Text = "26";
                    Week6Day2.Text = "";
                    Week1Day3.Text = "";
                    Week2Day3.Text = "06";
                    Week3Day3.Text = "13";
                    Week4Day3.Text = "20";
                    Week5Day3.Text = "27";
                    Week6Day3.Text = "";
                    Week1Day4.Text = "";
                    Week2Day4.Text = "07";
                    Week3Day4.Text = "14";
                    Week4Day4.Text = "21";
                    Week5Day4.Text = "28";
                    Week6Day4.Text = "";
                    Week1Day5.Text = "01";
                    Week2Day5.Text = "08";
                    Week3Day5.Text = "15";
                    Week4Day5.Text = "22";
                    Week5Day5.Text = "29";
                    Week6Day5.Text = "";
                    Week1Day6.Text = "02";
                    Week2Day6.Text = "09";
                    Week3Day6.Text = "16";
                    Week4Day6.Text = "23";
                    Week5Day6.Text = "30";
                    Week6Day6.Text = "";
                    Week1Day7.Text = "03";
                    Week2Day7.Text = "10";
                    Week3Day7.Text = "17";
                    Week4Day7.Text = "24";
                    // Offset 34 for day 31 is the only Thursday case that labels Week5Day7.
                    Week5Day7.Text = "31";
                    Week6Day7.Text = "";
                }
                // This is called only for a Thursday 1st, after the Thursday layout has been
                // written.
                SetDayFistDayThursdayFRG(dt);
            }
            else if (dt.DayOfWeek == DayOfWeek.Friday)
            {
                // For a Friday start w is 5: five leading blanks, with day 01 in Week1Day6. For 28
                // days, day 28 has offset 32, giving row 5 and column 5.
                if (DateTime.DaysInMonth(dt.Year, dt.Month) == 28)
                {
                    Week1Day1.Text = "";
                    Week2Day1.Text = "03";
                    Week3Day1.Text = "10";
                    Week4Day1.Text = "17";
                    Week5Day1.Text = "24";
                    Week6Day1.Text = "";
                    Week1Day2.Text = "";
                    Week2Day2.Text = "04";
                    Week3Day2.Text = "11";
                    Week4Day2.Text = "18";
                    Week5Day2.Text = "25";
                    Week6Day2.Text = "";
                    Week1Day3.Text = "";
                    Week2Day3.Text = "05";
                    Week3Day3.Text = "12";
                    Week4Day3.Text = "19";
                    Week5Day3.Text = "26";
                    Week6Day3.Text = "";
                    Week1Day4.Text = "";
                    Week2Day4.Text = "06";
                    Week3Day4.Text = "13";
                    Week4Day4.Text = "20";
                    Week5Day4.Text = "27";
                    Week6Day4.Text = "";
                    Week1Day5.Text = "";
                    Week2Day5.Text = "07";
                    Week3Day5.Text = "14";
                    Week4Day5.Text = "21";
                    Week5Day5.Text = "28";
                    Week6Day5.Text = "";
                    // Only Friday and Saturday of row Week1 carry dates (01 and 02).
                    Week1Day6.Text = "01";
                    Week2Day6.Text = "08";
                    Week3Day6.Text = "15";
                    Week4Day6.Text = "22";
                    Week5Day6.Text = "";
                    Week6Day6.Text = "";
                    Week1Day7.Text = "02";
                    Week2Day7.Text = "09";
                    Week3Day7.Text = "16";
                    Week4Day7.Text = "23";
                    Week5Day7.Text = "";
                    Week6Day7.Text = "";
                }
                else if (DateTime.DaysInMonth(dt.Year, dt.Month) == 29)
                {
                    // For 29 days from a Friday, day 29 has offset 33, giving row 5 and column 6.
                    Week1Day1.Text = "";
                    Week2Day1.Text = "03";
                    Week3Day1.Text = "10";
                    Week4Day1.Text = "17";
                    Week5Day1.Text = "24";
                    Week6Day1.Text = "";
                    Week1Day2.Text = "";
                    Week2Day2.Text = "04";
                    Week3Day2.Text = "11";
                    Week4Day2.Text = "18";
                    Week5Day2.Text = "25";
                    Week6Day2.Text = "";
                    Week1Day3.Text = "";
                    Week2Day3.Text = "05";
                    Week3Day3.Text = "12";
                    Week4Day3.Text = "19";
                    Week5Day3.Text = "26";
                    Week6Day3.Text = "";
                    Week1Day4.Text = "";
                    Week2Day4.Text = "06";
                    Week3Day4.Text = "13";
                    Week4Day4.Text = "20";
                    Week5Day4.Text = "27";
                    Week6Day4.Text = "";
                    Week1Day5.Text = "";
                    Week2Day5.Text = "07";
                    Week3Day5.Text = "14";
                    Week4Day5.Text = "21";
                    Week5Day5.Text = "28";
                    Week6Day5.Text = "";
                    Week1Day6.Text = "01";
                    Week2Day6.Text = "08";
                    Week3Day6.Text = "15";
                    Week4Day6.Text = "22";
                    Week5Day6.Text = "29";
                    Week6Day6.Text = "";
                    Week1Day7.Text = "02";
                    Week2Day7.Text = "09";
                    Week3Day7.Text = "16";
                    Week4Day7.Text = "23";
                    Week5Day7.Text = "";
                    Week6Day7.Text = "";
                }
                else if (DateTime.DaysInMonth(dt.Year, dt.Month) == 30)
                {
                    // For 30 days, day 30 has offset 34, giving row 5 and column 7, which fills
                    // row Week5 to its end.
                    Week1Day1.Text = "";
                    Week2Day1.Text = "03";
                    Week3Day1.Text = "10";
                    Week4Day1.Text = "17";
                    Week5Day1.Text = "24";
                    Week6Day1.Text = "";
                    Week1Day2.Text = "";
                    Week2Day2.Text = "04";
                    Week3Day2.Text = "11";
                    Week4Day2.Text = "18";
                    Week5Day2.Text = "25";
                    Week6Day2.Text = "";
                    Week1Day3.Text = "";
                    Week2Day3.Text = "05";
                    Week3Day3.Text = "12";
                    Week4Day3.Text = "19";
                    Week5Day3.Text = "26";
                    Week6Day3.Text = "";
                    Week1Day4.Text = "";
                    Week2Day4.Text = "06";
                    Week3Day4.Text = "13";
                    Week4Day4.Text = "20";
                    Week5Day4.Text = "27";
                    Week6Day4.Text = "";
                    Week1Day5.Text = "";
                    Week2Day5.Text = "07";
                    Week3Day5.Text = "14";
                    Week4Day5.Text = "21";
                    Week5Day5.Text = "28";
                    Week6Day5.Text = "";
                    Week1Day6.Text = "01";
                    Week2Day6.Text = "08";
                    Week3Day6.Text = "15";
                    Week4Day6.Text = "22";
                    Week5Day6.Text = "29";
                    Week6Day6.Text = "";
                    Week1Day7.Text = "02";
                    Week2Day7.Text = "09";
                    Week3Day7.Text = "16";
                    Week4Day7.Text = "23";
                    Week5Day7.Text = "30";
                    Week6Day7.Text = "";
                }
                else if (DateTime.DaysInMonth(dt.Year, dt.Month) == 31)
                {
                    // For 31 days, day 31 has offset 35, giving row 35/7+1 = 6 and column 35%7+1 =
                    // 1. This is one of only three cases that write a date into row Week6.
                    Week1Day1.Text = "";
                    Week2Day1.Text = "03";
                    Week3Day1.Text = "10";
                    Week4Day1.Text = "17";
                    Week5Day1.Text = "24";
                    // This is the single Week6 label for a Friday start; every other Week6 cell
                    // stays blank.
                    Week6Day1.Text = "31";
                    Week1Day2.Text = "";
                    Week2Day2.Text = "04";
                    Week3Day2.Text = "11";
                    Week4Day2.Text = "18";
                    Week5Day2.Text = "25";
                    Week6Day2.Text = "";
                    Week1Day3.Text = "";
                    Week2Day3.Text = "05";
                    Week3Day3.Text = "12";
                    Week4Day3.Text = "19";
                    Week5Day3.Text = "26";
                    Week6Day3.Text = "";
                    Week1Day4.Text = "";
                    Week2Day4.Text = "06";
                    Week3Day4.Text = "13";
                    Week4Day4.Text = "20";
                    Week5Day4.Text = "27";
                    Week6Day4.Text = "";
                    Week1Day5.Text = "";
                    Week2Day5.Text = "07";
                    Week3Day5.Text = "14";
                    Week4Day5.Text = "21";
                    Week5Day5.Text = "28";
                    Week6Day5.Text = "";
                    Week1Day6.Text = "01";
                    Week2Day6.Text = "08";
                    Week3Day6.Text = "15";
                    Week4Day6.Text = "22";
                    Week5Day6.Text = "29";
                    Week6Day6.Text = "";
                    Week1Day7.Text = "02";
                    Week2Day7.Text = "09";
                    Week3Day7.Text = "16";
                    Week4Day7.Text = "23";
                    Week5Day7.Text = "30";
                    Week6Day7.Text = "";
                }
                // This is called only for a Friday 1st, after the Friday layout has been written.
                SetDayFistDayFridayFRG(dt);
            }
            else if (dt.DayOfWeek == DayOfWeek.Saturday)
            {
                // For a Saturday start w is 6: six leading blanks, and day 01 is the only date in
                // row Week1, in column 7. For 28 days, day 28 has offset 33, giving row 5 and
                // column 6, so Week5Day7 stays blank.
                if (DateTime.DaysInMonth(dt.Year, dt.Month) == 28)
                {
                    Week1Day1.Text = "";
                    Week2Day1.Text = "02";
                    Week3Day1.Text = "09";
                    Week4Day1.Text = "16";
                    Week5Day1.Text = "23";
                    Week6Day1.Text = "";
                    Week1Day2.Text = "";
                    Week2Day2.Text = "03";
                    Week3Day2.Text = "10";
                    Week4Day2.Text = "17";
                    Week5Day2.Text = "24";
                    Week6Day2.Text = "";
                    Week1Day3.Text = "";
                    Week2Day3.Text = "04";
                    Week3Day3.Text = "11";
                    Week4Day3.Text = "18";
                    Week5Day3.Text = "25";
                    Week6Day3.Text = "";
                    Week1Day4.Text = "";
                    Week2Day4.Text = "05";
                    Week3Day4.Text = "12";
                    Week4Day4.Text = "19";
                    Week5Day4.Text = "26";
                    Week6Day4.Text = "";
                    Week1Day5.Text = "";
                    Week2Day5.Text = "06";
                    Week3Day5.Text = "13";
                    Week4Day5.Text = "20";
                    Week5Day5.Text = "27";
                    Week6Day5.Text = "";
                    Week1Day6.Text = "";
                    Week2Day6.Text = "07";
                    Week3Day6.Text = "14";
                    Week4Day6.Text = "21";
                    Week5Day6.Text = "28";
                    Week6Day6.Text = "";
                    // Week1Day7 is the only labelled cell of row Week1 for a Saturday start.
                    Week1Day7.Text = "01";
                    Week2Day7.Text = "08";
                    Week3Day7.Text = "15";
                    Week4Day7.Text = "22";
                    Week5Day7.Text = "";
                    Week6Day7.Text = "";
                }
                else if (DateTime.DaysInMonth(dt.Year, dt.Month) == 29)
                {
                    // For 29 days from a Saturday, day 29 has offset 34, giving row 5 and column
                    // 7.
                    Week1Day1.Text = "";
                    Week2Day1.Text = "02";
                    Week3Day1.Text = "09";
                    Week4Day1.Text = "16";
                    Week5Day1.Text = "23";
                    Week6Day1.Text = "";
                    Week1Day2.Text = "";
                    Week2Day2.Text = "03";
                    Week3Day2.Text = "10";
                    Week4Day2.Text = "17";
                    Week5Day2.Text = "24";
                    Week6Day2.Text = "";
                    Week1Day3.Text = "";
                    Week2Day3.Text = "04";
                    Week3Day3.Text = "11";
                    Week4Day3.Text = "18";
                    Week5Day3.Text = "25";
                    Week6Day3.Text = "";
                    Week1Day4.Text = "";
                    Week2Day4.Text = "05";
                    Week3Day4.Text = "12";
                    Week4Day4.Text = "19";
                    Week5Day4.Text = "26";
                    Week6Day4.Text = "";
                    Week1Day5.Text = "";
                    Week2Day5.Text = "06";
                    Week3Day5.Text = "13";
                    Week4Day5.Text = "20";
                    Week5Day5.Text = "27";
                    Week6Day5.Text = "";
                    Week1Day6.Text = "";
                    Week2Day6.Text = "07";
                    Week3Day6.Text = "14";
                    Week4Day6.Text = "21";
                    Week5Day6.Text = "28";
                    Week6Day6.Text = "";
                    Week1Day7.Text = "01";
                    Week2Day7.Text = "08";
                    Week3Day7.Text = "15";
                    Week4Day7.Text = "22";
                    Week5Day7.Text = "29";
                    Week6Day7.Text = "";
                }
                else if (DateTime.DaysInMonth(dt.Year, dt.Month) == 30)
                {
                    // For 30 days, day 30 has offset 35, giving row 6 and column 1, so Week6Day1
                    // holds 30.
                    Week1Day1.Text = "";
                    Week2Day1.Text = "02";
                    Week3Day1.Text = "09";
                    Week4Day1.Text = "16";
                    Week5Day1.Text = "23";
                    // Day 30 wraps into row Week6 because row Week5 ends at day 29 for a Saturday
                    // start.
                    Week6Day1.Text = "30";
                    Week1Day2.Text = "";
                    Week2Day2.Text = "03";
                    Week3Day2.Text = "10";
                    Week4Day2.Text = "17";
                    Week5Day2.Text = "24";
                    Week6Day2.Text = "";
                    Week1Day3.Text = "";
                    Week2Day3.Text = "04";
                    Week3Day3.Text = "11";
                    Week4Day3.Text = "18";
                    Week5Day3.Text = "25";
                    Week6Day3.Text = "";
                    Week1Day4.Text = "";
                    Week2Day4.Text = "05";
                    Week3Day4.Text = "12";
                    Week4Day4.Text = "19";
                    Week5Day4.Text = "26";
                    Week6Day4.Text = "";
                    Week1Day5.Text = "";
                    Week2Day5.Text = "06";
                    Week3Day5.Text = "13";
                    Week4Day5.Text = "20";
                    Week5Day5.Text = "27";
                    Week6Day5.Text = "";
                    Week1Day6.Text = "";
                    Week2Day6.Text = "07";
                    Week3Day6.Text = "14";
                    Week4Day6.Text = "21";
                    Week5Day6.Text = "28";
                    Week6Day6.Text = "";
                    Week1Day7.Text = "01";
                    Week2Day7.Text = "08";
                    Week3Day7.Text = "15";
                    Week4Day7.Text = "22";
                    Week5Day7.Text = "29";
                    Week6Day7.Text = "";
                }
                else if (DateTime.DaysInMonth(dt.Year, dt.Month) == 31)
                {
                    // For 31 days, day 31 has offset 36, giving row 6 and column 2. This is the
                    // largest offset any month reaches, so the six rows are always enough and
                    // Week6Day3 to Week6Day7 are never labelled.
                    Week1Day1.Text = "";
                    Week2Day1.Text = "02";
                    Week3Day1.Text = "09";
                    Week4Day1.Text = "16";
                    Week5Day1.Text = "23";
                    // Days 30 and 31 both spill into row Week6 for a 31-day month that starts on
                    // Saturday.
                    Week6Day1.Text = "30";
                    Week1Day2.Text = "";
                    Week2Day2.Text = "03";
                    Week3Day2.Text = "10";
                    Week4Day2.Text = "17";
                    Week5Day2.Text = "24";
                    Week6Day2.Text = "31";
                    Week1Day3.Text = "";
                    Week2Day3.Text = "04";
                    Week3Day3.Text = "11";
                    Week4Day3.Text = "18";
                    Week5Day3.Text = "25";
                    Week6Day3.Text = "";
                    Week1Day4.Text = "";
                    Week2Day4.Text = "05";
                    Week3Day4.Text = "12";
                    Week4Day4.Text = "19";
                    Week5Day4.Text = "26";
                    Week6Day4.Text = "";
                    Week1Day5.Text = "";
                    Week2Day5.Text = "06";
                    Week3Day5.Text = "13";
                    Week4Day5.Text = "20";
                    Week5Day5.Text = "27";
                    Week6Day5.Text = "";
                    Week1Day6.Text = "";
                    Week2Day6.Text = "07";
                    Week3Day6.Text = "14";
                    Week4Day6.Text = "21";
                    Week5Day6.Text = "28";
                    Week6Day6.Text = "";
                    Week1Day7.Text = "01";
                    Week2Day7.Text = "08";
                    Week3Day7.Text = "15";
                    Week4Day7.Text = "22";
                    Week5Day7.Text = "29";
                    Week6Day7.Text = "";
                }
                // This is called only for a Saturday 1st, after the Saturday layout has been
                // written.
                SetDayFistDaySaturdayFRG(dt);
            }
            // Only rows Week1, Week5 and Week6 can hold blanks in the layouts above. Rows Week2 to
            // Week4 always hold days between 2 and 28, so their borders are not touched here and
            // keep whatever they already had. An empty Text gets a zero border, and any label gets
            // a one-unit frame on all four sides. This runs after the SetDayFist…FRG call, so it
            // judges each cell's Text as it stands after that call.
            if (Week1Day1.Text.Length < 1) Week1Day1.BorderThickness = new Thickness(0, 0, 0, 0); else Week1Day1.BorderThickness = new Thickness(1, 1, 1, 1);
            if (Week1Day2.Text.Length < 1) Week1Day2.BorderThickness = new Thickness(0, 0, 0, 0); else Week1Day2.BorderThickness = new Thickness(1, 1, 1, 1);
            if (Week1Day3.Text.Length < 1) Week1Day3.BorderThickness = new Thickness(0, 0, 0, 0); else Week1Day3.BorderThickness = new Thickness(1, 1, 1, 1);
            if (Week1Day4.Text.Length < 1) Week1Day4.BorderThickness = new Thickness(0, 0, 0, 0); else Week1Day4.BorderThickness = new Thickness(1, 1, 1, 1);
            if (Week1Day5.Text.Length < 1) Week1Day5.BorderThickness = new Thickness(0, 0, 0, 0); else Week1Day5.BorderThickness = new Thickness(1, 1, 1, 1);
            if (Week1Day6.Text.Length < 1) Week1Day6.BorderThickness = new Thickness(0, 0, 0, 0); else Week1Day6.BorderThickness = new Thickness(1, 1, 1, 1);
            // Week1Day7 holds a date in every layout above (from 01 for a Saturday start to 07 for
            // a Sunday start), so with those labels it always gets the one-unit frame.
            if (Week1Day7.Text.Length < 1) Week1Day7.BorderThickness = new Thickness(0, 0, 0, 0); else Week1Day7.BorderThickness = new Thickness(1, 1, 1, 1);
            // Row Week5: Week5Day1 is blank only for a 28-day month starting on Sunday, where the
            // whole row is empty. In every other case, the cells after the month's last day are
            // the ones that lose their frame.
            if (Week5Day1.Text.Length < 1) Week5Day1.BorderThickness = new Thickness(0, 0, 0, 0); else Week5Day1.BorderThickness = new Thickness(1, 1, 1, 1);
            if (Week5Day2.Text.Length < 1) Week5Day2.BorderThickness = new Thickness(0, 0, 0, 0); else Week5Day2.BorderThickness = new Thickness(1, 1, 1, 1);
            if (Week5Day3.Text.Length < 1) Week5Day3.BorderThickness = new Thickness(0, 0, 0, 0); else Week5Day3.BorderThickness = new Thickness(1, 1, 1, 1);
            if (Week5Day4.Text.Length < 1) Week5Day4.BorderThickness = new Thickness(0, 0, 0, 0); else Week5Day4.BorderThickness = new Thickness(1, 1, 1, 1);
            if (Week5Day5.Text.Length < 1) Week5Day5.BorderThickness = new Thickness(0, 0, 0, 0); else Week5Day5.BorderThickness = new Thickness(1, 1, 1, 1);
            if (Week5Day6.Text.Length < 1) Week5Day6.BorderThickness = new Thickness(0, 0, 0, 0); else Week5Day6.BorderThickness = new Thickness(1, 1, 1, 1);
            // Week5Day7 is labelled only when the last day reaches offset 34 or more: Thursday
            // with 31 days, Friday with 30 or 31, and Saturday with 29, 30 or 31.
            if (Week5Day7.Text.Length < 1) Week5Day7.BorderThickness = new Thickness(0, 0, 0, 0); else Week5Day7.BorderThickness = new Thickness(1, 1, 1, 1);
            // Row Week6: only Week6Day1 (Friday with 31 days, Saturday with 30 or 31) and
            // Week6Day2 (Saturday with 31) ever receive labels. The other five cells are blank in
            // every layout above.
            if (Week6Day1.Text.Length < 1) Week6Day1.BorderThickness = new Thickness(0, 0, 0, 0); else Week6Day1.BorderThickness = new Thickness(1, 1, 1, 1);
            if (Week6Day2.Text.Length < 1) Week6Day2.BorderThickness = new Thickness(0, 0, 0, 0); else Week6Day2.BorderThickness = new Thickness(1, 1, 1, 1);
            if (Week6Day3.Text.Length < 1) Week6Day3.BorderThickness = new Thickness(0, 0, 0, 0); else Week6Day3.BorderThickness = new Thickness(1, 1, 1, 1);
            if (Week6Day4.Text.Length < 1) Week6Day4.BorderThickness = new Thickness(0, 0, 0, 0); else Week6Day4.BorderThickness = new Thickness(1, 1, 1, 1);
            if (Week6Day5.Text.Length < 1) Week6Day5.BorderThickness = new Thickness(0, 0, 0, 0); else Week6Day5.BorderThickness = new Thickness(1, 1, 1, 1);
            if (Week6Day6.Text.Length < 1) Week6Day6.BorderThickness = new Thickness(0, 0, 0, 0); else Week6Day6.BorderThickness = new Thickness(1, 1, 1, 1);
            // Week6Day7 would need offset 41, well past the maximum of 36, so under the layouts
            // above it always ends with a zero border.
            if (Week6Day7.Text.Length < 1) Week6Day7.BorderThickness = new Thickness(0, 0, 0, 0); else Week6Day7.BorderThickness = new Thickness(1, 1, 1, 1);
        }

    }
}
