/*
 * Recolours the 42 day cells of a Sunday-first calendar grid, six week rows of seven, from one
 * starting date, so that dates listed in strYMD stand out. The Week row and Day column give cell
 * offset (week−1)×7+(day−1) from dt, and that offset is the number of days added to dt. Each date
 * is formatted as a "yy-MM-dd" key and tested with strYMD.Contains. A match gets near-white text
 * (255,254,255) and anything else gets mid-gray (91,91,91). Every cell is assigned on each call,
 * so no highlight from an earlier call survives.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EvsaVan
{
    /// <summary>
    /// Sdc.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class RmSdCalendar : UserControl
    {
        #region 달력 함수   
        /// <summary>
        /// !일(Sun)요일!로 시작하는 날짜 결정 및 -> 현재월의 날짜 배열 순서대로 TextBox 글자색 세팅 (strYMD에 포함된 날짜 강조)
        /// </summary>
        /// <param name="dt">달력 첫 칸(일요일)에 해당하는 날짜</param>
        protected internal void SetDayFistDaySundayFRG(DateTime dt) 
        {
            #region 달력 속 날짜 색상 갱신
            // Offset 0 is dt itself, and nothing here checks that it is a Sunday, so the caller
            // must pass the date for the first cell. The key has a two-digit year, and "-" is a
            // literal separator in a custom format string. For example, the 5th of March in a year
            // ending in 24 gives "24-03-05". If strYMD holds that key, the cell turns near-white,
            // and otherwise it turns gray. Each assignment creates a new SolidColorBrush rather
            // than sharing one.
            if (this.strYMD.Contains(dt.ToString("yy-MM-dd"))) Week1Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week1Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (this.strYMD.Contains(dt.AddDays(1).ToString("yy-MM-dd"))) Week1Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week1Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (this.strYMD.Contains(dt.AddDays(2).ToString("yy-MM-dd"))) Week1Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week1Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (this.strYMD.Contains(dt.AddDays(3).ToString("yy-MM-dd"))) Week1Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week1Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (this.strYMD.Contains(dt.AddDays(4).ToString("yy-MM-dd"))) Week1Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week1Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (this.strYMD.Contains(dt.AddDays(5).ToString("yy-MM-dd"))) Week1Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week1Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (this.strYMD.Contains(dt.AddDays(6).ToString("yy-MM-dd"))) Week1Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week1Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // The second row covers offsets 7 to 13. Week2Day1 is dt plus 7 days, one week after
            // the first cell.
            if (this.strYMD.Contains(dt.AddDays(7).ToString("yy-MM-dd"))) Week2Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week2Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (this.strYMD.Contains(dt.AddDays(8).ToString("yy-MM-dd"))) Week2Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week2Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (this.strYMD.Contains(dt.AddDays(9).ToString("yy-MM-dd"))) Week2Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week2Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (this.strYMD.Contains(dt.AddDays(10).ToString("yy-MM-dd"))) Week2Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week2Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (this.strYMD.Contains(dt.AddDays(11).ToString("yy-MM-dd"))) Week2Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week2Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (this.strYMD.Contains(dt.AddDays(12).ToString("yy-MM-dd"))) Week2Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week2Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (this.strYMD.Contains(dt.AddDays(13).ToString("yy-MM-dd"))) Week2Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week2Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // The third row covers offsets 14 to 20, with the same test and no month check.
            if (this.strYMD.Contains(dt.AddDays(14).ToString("yy-MM-dd"))) Week3Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week3Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (this.strYMD.Contains(dt.AddDays(15).ToString("yy-MM-dd"))) Week3Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week3Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (this.strYMD.Contains(dt.AddDays(16).ToString("yy-MM-dd"))) Week3Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week3Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (this.strYMD.Contains(dt.AddDays(17).ToString("yy-MM-dd"))) Week3Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week3Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (this.strYMD.Contains(dt.AddDays(18).ToString("yy-MM-dd"))) Week3Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week3Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (this.strYMD.Contains(dt.AddDays(19).ToString("yy-MM-dd"))) Week3Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week3Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (this.strYMD.Contains(dt.AddDays(20).ToString("yy-MM-dd"))) Week3Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week3Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // The fourth row covers offsets 21 to 27, the last ones tested without a month check.
            // A listed date here is highlighted even when it falls in a different month from dt.
            if (this.strYMD.Contains(dt.AddDays(21).ToString("yy-MM-dd"))) Week4Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week4Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (this.strYMD.Contains(dt.AddDays(22).ToString("yy-MM-dd"))) Week4Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week4Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (this.strYMD.Contains(dt.AddDays(23).ToString("yy-MM-dd"))) Week4Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week4Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (this.strYMD.Contains(dt.AddDays(24).ToString("yy-MM-dd"))) Week4Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week4Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (this.strYMD.Contains(dt.AddDays(25).ToString("yy-MM-dd"))) Week4Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week4Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (this.strYMD.Contains(dt.AddDays(26).ToString("yy-MM-dd"))) Week4Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week4Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (this.strYMD.Contains(dt.AddDays(27).ToString("yy-MM-dd"))) Week4Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week4Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // From offset 28 on, a cell is highlighted only if its date is in the same month as dt
            // and is listed. For example, if dt is the 1st of a 31-day month, offsets 28 to 30 are
            // the 29th to 31st and can be highlighted. If dt is the 1st of a 28-day month, offset
            // 28 lands on the next month's 1st and stays gray even when listed.
            if (dt.AddDays(28).Month == dt.Month && this.strYMD.Contains(dt.AddDays(28).ToString("yy-MM-dd"))) Week5Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week5Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (dt.AddDays(29).Month == dt.Month && this.strYMD.Contains(dt.AddDays(29).ToString("yy-MM-dd"))) Week5Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week5Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            if (dt.AddDays(30).Month == dt.Month && this.strYMD.Contains(dt.AddDays(30).ToString("yy-MM-dd"))) Week5Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 254, 255)); else Week5Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            // Offsets 31 to 34 are set gray unconditionally, with no key test. A date listed in
            // strYMD never shows as highlighted in these cells.
            Week5Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week5Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week5Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week5Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));

            // The whole sixth row, offsets 35 to 41, is always gray. Resetting it on every call
            // still matters, because it replaces whatever foreground these cells held before.
            Week6Day1.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week6Day2.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week6Day3.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week6Day4.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week6Day5.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week6Day6.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            Week6Day7.Foreground = new SolidColorBrush(Color.FromArgb(255, 91, 91, 91));
            #endregion
        }
        #endregion
    }
}
