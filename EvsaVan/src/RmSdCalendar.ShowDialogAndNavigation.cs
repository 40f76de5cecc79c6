/*
 * Runs the date-and-time picker panel of RmSdCalendar, built entirely from the record string
 * SDfName that ShowDialog copies in. SDfName is read as fixed-width records of 26 + nAffixesPos
 * characters, each with a date field at offset nAffixesPos whose first 5 characters give
 * year-month and first 8 the day, followed by hour and minute fields. ShowDialog scans the records
 * from last to first to build strYearMonth, a run of 5-character month entries, and strYMD, a run
 * of 8-character day entries. The month buttons step nYMPos through strYearMonth and redraw the
 * grid with DayLayout. A click on a day cell fills HourCBX through CalculateHour, and
 * CalculateMinute fills MinueCBX the same way one field further on.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Globalization;

namespace EvsaVan
{
	/// <summary>
	/// RmSdCalendar.xaml の相互作用ロジック
	/// </summary>
	public partial class RmSdCalendar : System.Windows.Controls.UserControl
	{
        /// <summary>
        /// Hides the panel and disables the hour, minute and confirm controls, so after reopening
        /// they stay locked until a day click calls CalculateHour again.
        /// </summary>
        private void ExitBtn_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Hidden;
            HourCBX.IsEnabled = false;
            MinueCBX.IsEnabled = false;
            CalendarConfirm.IsEnabled = false;
        }

        /// <summary>
        /// Opens the panel for the records in i and rebuilds both candidate lists from them; a call
        /// while the panel is already visible is ignored, so a list in use is never rebuilt under
        /// the user.
        /// </summary>
        public void ShowDialog(RMPB_OBJ i)
        {
            if (Visibility == Visibility.Visible) return;

            Visibility = Visibility.Visible;
            // Only these four members are copied from i; iObj keeps its own dict, whose Source is
            // set below.
            iObj.MainHandle = i.MainHandle;
            iObj.Language = i.Language;
            iObj.SDfName = i.SDfName;
            iObj.nAffixesPos = i.nAffixesPos;
            // Clearing the selections and both candidate strings makes the scans below start from
            // empty.
            dtYM = new DateTime();
            dtYMD = new DateTime();
            dtYMDH = new DateTime();
            strSrhDateTime = null;
            strYearMonth = null;
            strYMD = null;
            string str = null;
            // Only exactly "US" picks the English string resources; any other value, null
            // included, picks the Japanese file.
            if (String.Compare(iObj.Language, "US") == 0)
                iObj.dict.Source = new Uri("/EvsaVan;component/StringRes.xaml", UriKind.Relative);
            else
                iObj.dict.Source = new Uri("/EvsaVan;component/StringRes.ja.xaml", UriKind.Relative);
            // Merging the dictionary makes the chosen strings reachable through this control's
            // resource lookups.
            this.Resources.MergedDictionaries.Add(iObj.dict);

            //月の候補を出す
            if (String.IsNullOrEmpty(strYearMonth))
            {
                // sCmp holds the entry being appended, and sCmpY the four characters at offset 18
                // of the date field, which a matching record must share besides its prefix.
                string sCmp = null;
                string sCmpY = null;
                // Walks record starts from the last record toward the first; with nAffixesPos 4
                // the stride is 30, so a 90-character SDfName starts at 60. SDfName needs at least
                // one full record, or strYearMonth stays null and the Substring after this block
                // throws.
                for (int i1 = iObj.SDfName.Length - (26 + iObj.nAffixesPos);
                    i1 >= 0; i1 -= (26 + iObj.nAffixesPos))
                {
                    // The first record reached, the last one in SDfName, seeds the month list
                    // unconditionally.
                    if (String.IsNullOrEmpty(strYearMonth))
                    {
                        //1件目はすべて登録
                        strYearMonth = iObj.SDfName.Substring(i1 + iObj.nAffixesPos, 5);
                        sCmpY = iObj.SDfName.Substring(i1 + 18 + iObj.nAffixesPos, 4);
                        // str covers the affix and the year-month, so a hit at a record start
                        // means the whole record prefix matches.
                        str = iObj.SDfName.Substring(i1, 5 + iObj.nAffixesPos);
                        // Searching forward from the beginning finds the earliest record that
                        // shares both the prefix and the offset-18 field; the record str came from
                        // always qualifies, so this search ends at it at the latest.
                        i1 = iObj.SDfName.IndexOf(str);
                        while (i1 % (26 + iObj.nAffixesPos) != 0
                            || String.Compare(
                                iObj.SDfName.Substring(i1 + iObj.nAffixesPos + 18, 4), sCmpY) != 0)
                            i1 = iObj.SDfName.IndexOf(str, i1 + 1);
                        // When that earliest match is the last record itself, the index is moved
                        // back one record.
                        if (i1 == iObj.SDfName.Length - (26 + iObj.nAffixesPos))
                            i1 = iObj.SDfName.Length - (26 + iObj.nAffixesPos)
                                - (26 + iObj.nAffixesPos);
                        // With nAffixesPos 0 a record start already passes the check; otherwise
                        // the index jumps to the next occurrence of the month text past this
                        // record's date field, repeating until one sits at a date-field offset or
                        // none is left and IndexOf returns -1.
                        while (i1 >= 0)
                        {
                            if (i1 % (26 + iObj.nAffixesPos) == iObj.nAffixesPos) break;
                            i1 = iObj.SDfName.IndexOf(strYearMonth, i1 + iObj.nAffixesPos + 1);
                        }

                        // Turns the date-field offset back into a record start, after which the
                        // for loop's step moves to the record before it; a -1 becomes -1 -
                        // nAffixesPos and ends the scan.
                        i1 -= iObj.nAffixesPos;
                    }
                    else 
                    {
                        // A month already contained in strYearMonth is skipped, so no month is
                        // added twice.
                        if (strYearMonth.Contains(iObj.SDfName.Substring(i1 + iObj.nAffixesPos, 5)))
                            continue;

                        //2件目以降は前の予定があったら登録しない
                        sCmp = iObj.SDfName.Substring(i1 + iObj.nAffixesPos, 5);
                        sCmpY = iObj.SDfName.Substring(i1 + 18 + iObj.nAffixesPos, 4);
                        str = iObj.SDfName.Substring(i1, 5 + iObj.nAffixesPos);
                        // Each new month is appended as another 5-character entry, for example
                        // "24-03" then "24-02" gives "24-0324-02", which nYMPos later reads back
                        // in steps of 5.
                        strYearMonth += sCmp;
                        // Same earliest-match search as for the first entry, but without the step
                        // back at the last record.
                        i1 = iObj.SDfName.IndexOf(str);
                        while (i1 % (26 + iObj.nAffixesPos) != 0
                            || String.Compare(
                                iObj.SDfName.Substring(i1 + iObj.nAffixesPos + 18, 4), sCmpY) != 0)
                            i1 = iObj.SDfName.IndexOf(str, i1 + 1);
                        while (i1 >= 0)
                        {
                            if (i1 % (26 + iObj.nAffixesPos) == iObj.nAffixesPos) break;
                            // Here the search restarts one character after i1, not after the date
                            // field.
                            i1 = iObj.SDfName.IndexOf(sCmp, i1 + 1);
                        }

                        i1 -= iObj.nAffixesPos;
                    }
                }

                //日付の候補をだす
                for (int i1 = iObj.SDfName.Length - (26 + iObj.nAffixesPos);
                    i1 >= 0; i1 -= (26 + iObj.nAffixesPos))
                {
                    if (String.IsNullOrEmpty(strYMD))
                    {
                        //1件目はすべて登録
                        strYMD = iObj.SDfName.Substring(i1 + iObj.nAffixesPos, 8);
                        sCmpY = iObj.SDfName.Substring(i1 + 18 + iObj.nAffixesPos, 4);
                        str = iObj.SDfName.Substring(i1, 8 + iObj.nAffixesPos);
                        i1 = iObj.SDfName.IndexOf(str);
                        while (i1 % (26 + iObj.nAffixesPos) != 0
                            || String.Compare(
                                iObj.SDfName.Substring(i1 + iObj.nAffixesPos + 18, 4), sCmpY) != 0)
                            i1 = iObj.SDfName.IndexOf(str, i1 + 1);
                        if (i1 == iObj.SDfName.Length - (26 + iObj.nAffixesPos))
                            i1 = iObj.SDfName.Length - (26 + iObj.nAffixesPos)
                                - (26 + iObj.nAffixesPos);
                        while (i1 >= 0)
                        {
                            if (i1 % (26 + iObj.nAffixesPos) == iObj.nAffixesPos) break;
                            i1 = iObj.SDfName.IndexOf(strYMD, i1 + iObj.nAffixesPos + 1);
                        }

                        i1 -= iObj.nAffixesPos;
                    }
                    else
                    {
                        // Days already present in strYMD are skipped.
                        if (strYMD.Contains(iObj.SDfName.Substring(i1 + iObj.nAffixesPos, 8)))
                            continue;

                        //2件目以降は重なる日と前の予定があったら登録しない
                        sCmp = iObj.SDfName.Substring(i1 + iObj.nAffixesPos, 8);
                        sCmpY = iObj.SDfName.Substring(i1 + 18 + iObj.nAffixesPos, 4);
                        str = iObj.SDfName.Substring(i1, 8 + iObj.nAffixesPos);
                        strYMD += sCmp;
                        i1 = iObj.SDfName.IndexOf(str);
                        while (i1 % (26 + iObj.nAffixesPos) != 0
                            || String.Compare(
                                iObj.SDfName.Substring(i1 + iObj.nAffixesPos + 18, 4), sCmpY) != 0)
                            i1 = iObj.SDfName.IndexOf(str, i1 + 1);
                        // nSaveIr keeps the earliest matching record start in case the alignment
                        // search below runs out.
                        int nSaveIr = i1;
                        while (i1 >= 0)
                        {
                            if (i1 % (26 + iObj.nAffixesPos) == iObj.nAffixesPos) break;
                            i1 = iObj.SDfName.IndexOf(sCmp, i1 + iObj.nAffixesPos + 1);
                        }
                        // When no aligned later occurrence of the day exists and the match lies
                        // beyond the first two records, the preceding record's date field, at
                        // nSaveIr - 26, is compared with the day; if it differs, i1 moves to that
                        // preceding record instead of ending the scan. With nAffixesPos 4 and
                        // nSaveIr 90, it reads 8 characters at 64, the date field of the record at
                        // 60.
                        if (i1 < 0)
                        {
                            if (nSaveIr > (26 + iObj.nAffixesPos) * 2)
                            {
                                //直前の登録がされていなかったら戻す
                                if (String.Compare(iObj.SDfName.Substring(nSaveIr - 26, 8), sCmp) != 0)
                                    i1 = nSaveIr - (26 + iObj.nAffixesPos);
                            }
                        }

                        i1 -= iObj.nAffixesPos;
                    }
                }

                // Sends the finished day list to OutputDebugString for tracing.
                OutputDebugString("ymd => " + strYMD);
            }
            // Both the month list and the day list are rebuilt from SDfName each time the panel
            // opens.
            nYMPos = 0;
            // Shows the first month entry. "yy" is parsed with the invariant culture's
            // two-digit-year rule, so "24-03" becomes March 2024 and the label reads "2024 Mar",
            // the en-US month name cut to three letters.
            dtYM = DateTime.ParseExact(strYearMonth.Substring(nYMPos, 5), "yy-MM"
                , CultureInfo.InvariantCulture);
            CultureInfo ci = new CultureInfo("en-US");
            YMLab.Content = dtYM.Year.ToString() + " " 
                + ci.DateTimeFormat.GetMonthName(dtYM.Month).Substring(0, 3);

            #region カレンダー生成

            // The left button is enabled only when a second month entry exists; the right button
            // is disabled below because position 0 is the first entry.
            if (strYearMonth.Length > 5) YMLeftBtn.IsEnabled = true;
            // The grid is first drawn from the last record: Length - 26 is offset nAffixesPos of
            // the final record, and its 17 characters are passed to DayLayout.
            DayLayout(i.SDfName.Substring(
                i.SDfName.Length - (26), 17));
            
            // Hour and minute boxes start on their first item and locked; ResetDayBKG clears any
            // highlighted cell.
            HourCBX.SelectedIndex = 0;
            HourCBX.IsEnabled = false;
            MinueCBX.SelectedIndex = 0;
            MinueCBX.IsEnabled = false;
            YMRightBtn.IsEnabled = false;
            ResetDayBKG();

            #endregion
        }

        /// <summary>
        /// Moves to the next 5-character entry of strYearMonth, first clearing the day highlight
        /// and locking the time controls, since a day picked in the old month no longer applies.
        /// </summary>
        private void YMLeftBtn_Click(object sender, RoutedEventArgs e)
        {
			#region YMLeftBtn_Clickメソッド
            HourCBX.IsEnabled = false;
            MinueCBX.IsEnabled = false;
            CalendarConfirm.IsEnabled = false;
            ResetDayBKG();
            YMRightBtn.IsEnabled = true;
            // Stepping past the last entry does not redraw; it pins nYMPos at the string length
            // and disables the button. With "24-0324-02" (length 10), clicks go from 0 to 5, which
            // shows 24-02, then to 10, which disables the button while the grid still shows 24-02.
            nYMPos += 5;
            if (nYMPos + 5 <= strYearMonth.Length)
            {
                dtYM = DateTime.ParseExact(strYearMonth.Substring(nYMPos,5), "yy-MM"
                    , CultureInfo.InvariantCulture);
                CultureInfo ci = new CultureInfo("en-US");
                YMLab.Content = dtYM.Year.ToString() + " "
                    + ci.DateTimeFormat.GetMonthName(dtYM.Month).Substring(0, 3);

                DayLayout(strYearMonth.Substring(nYMPos, 5));
            }
            else
            {
                nYMPos = strYearMonth.Length;
                YMLeftBtn.IsEnabled = false;
            }
			#endregion
        }

        /// <summary>
        /// Moves back toward the first entry of strYearMonth, clearing the selection the same way
        /// and re-enabling the left button.
        /// </summary>
        private void YMRightBtn_Click(object sender, RoutedEventArgs e)
        {
			#region YMRightBtn_Clickメソッド
            HourCBX.IsEnabled = false;
            MinueCBX.IsEnabled = false;
            CalendarConfirm.IsEnabled = false;
            ResetDayBKG();
            YMLeftBtn.IsEnabled = true;
            nYMPos -= 5;
            // From the pinned position 10 a click shows entry 5 again; below 0 the position is
            // pinned at 0 and the button disabled without a redraw.
            if (nYMPos >= 0)
            {
                dtYM = DateTime.ParseExact(strYearMonth.Substring(nYMPos, 5), "yy-MM"
                    , CultureInfo.InvariantCulture);
                CultureInfo ci = new CultureInfo("en-US");
                YMLab.Content = dtYM.Year.ToString() + " "
                    + ci.DateTimeFormat.GetMonthName(dtYM.Month).Substring(0, 3);

                DayLayout(strYearMonth.Substring(nYMPos, 5));
            }
            else
            {
                nYMPos = 0;
                YMRightBtn.IsEnabled = false;
            }
			#endregion
        }

        /// <summary>
        /// Fills HourCBX with the hours recorded for the day prefix str, whose 9 characters run up
        /// to the hour field. The scan starts at the last matching record and works backward
        /// through SDfName. HourCBX is cleared and given the "HH" placeholder first, and MinueCBX
        /// is disabled.
        /// </summary>
        protected internal void CalculateHour(string str)
        {
			#region CalculateHourメソッド
            // Finds the last occurrence of str that sits at a date-field offset; the loop also
            // stops at 0 or -1 without that check.
            int index = iObj.SDfName.LastIndexOf(str);
            while (index > 0)
            {
                if (index % (26 + iObj.nAffixesPos) == iObj.nAffixesPos) break;
                index = iObj.SDfName.LastIndexOf(str, index - 1);
            }

            // sEqCmp is the last day-plus-hour added (11 characters), used to skip duplicate
            // hours; sOvCmp is that hour and nEqCmpIx its position. nHour is the backward offset,
            // where 23 means one hour earlier modulo 24.
            String sEqCmp = null;
            String sOvCmp = null;
            int nEqCmpIx = index;
            int nHour = 23;
            MinueCBX.IsEnabled = false;
            HourCBX.IsEnabled = true;

            HourCBX.Items.Clear();
            HourCBX.Items.Add("HH");
            while (index > 0)
            {
                // A record of the same day adds its hour only when its day-plus-hour differs from
                // the one added last.
                if (String.Compare(iObj.SDfName.Substring(index,
                    9), str) == 0)
                {
                    if (String.Compare(
                        iObj.SDfName.Substring(index, 11),
                        sEqCmp) != 0)
                    {
                        sEqCmp = iObj.SDfName.Substring(index, 11);
                        sOvCmp = iObj.SDfName.Substring(index + 9, 2);
                        nEqCmpIx = index;
                        HourCBX.Items.Add(
                            iObj.SDfName.Substring(index + 9, 2));
                    }
                }
                else
                {
                    // Past the day's records, the scan stops when the last hour was "00", or when
                    // it equals the hour of the first record in SDfName while the last match lies
                    // below position 2000.
                    if (String.Compare("00", sOvCmp) == 0
                        || (String.Compare(iObj.SDfName.Substring(9 + iObj.nAffixesPos, 2),
                        sOvCmp) == 0 && nEqCmpIx < 2000))
                    {
                        break;
                    }
                }

                // Searches backward for the same day at the previous hour: with hour "05" and
                // nHour 23, (5 + 23) % 24 = 4 gives "04", and hour "00" gives "23".
                index = iObj.SDfName.LastIndexOf(
                    iObj.SDfName.Substring(index, 9)
                    + ((Convert.ToInt32(
                    iObj.SDfName.Substring(index + 9, 2)) + nHour) % 24).ToString().PadLeft(2, '0')
                    , index - 1);
                // On a miss, the search restarts at the last added hour and widens the gap one
                // hour at a time, so nHour 22 looks for "03" from "05". Once nHour reaches 0,
                // sOvCmp is set to "00", so the next record of another day ends the scan.
                while (index < 0)
                {

                    if (String.Compare("00", sOvCmp) == 0
                        || (String.Compare(iObj.SDfName.Substring(9 + iObj.nAffixesPos, 2),
                        sOvCmp) == 0 && nEqCmpIx < 2000))
                    {
                        break;
                    }
                    index = nEqCmpIx;
                    nHour = (nHour - 1) % 24;
                    sOvCmp = iObj.SDfName.Substring(index + 9, 2);
                    index = iObj.SDfName.LastIndexOf(
                        iObj.SDfName.Substring(index, 9)
                        + ((Convert.ToInt32(
                        iObj.SDfName.Substring(index + 9, 2)) + nHour) % 24).ToString().PadLeft(2, '0')
                        , index - 1); 
  
                    if (nHour == 0) 
                    {
                        sOvCmp = "00";
                        break;
                    }
                }

                // Each new position starts again from one hour earlier.
                nHour = 23;
            }
            // Selects the "HH" placeholder, so no hour is chosen yet.
            HourCBX.SelectedIndex = 0;
			#endregion
        }

        /// <summary>
        /// Runs the same backward scan as CalculateHour one field further on: str is a 12-character
        /// prefix ending before the minutes, the minutes are the two characters after it, and nMin
        /// 59 steps one minute earlier modulo 60, so "30" leads to "29". Unlike CalculateHour, it
        /// appends to MinueCBX without clearing it or adding a placeholder, does not align the
        /// first match to a record, sets no selection, and returns instead of breaking out.
        /// </summary>
        protected internal void CalculateMinute(string str)
        {
			#region CalculateMinuteメソッド
            
            int index = iObj.SDfName.LastIndexOf(str);
            String sCmp = null;
            String sCmp2 = null;
            int nEqCmpIx = index;
            int nMin = 59;
            while (index > 0)
            {
                if (String.Compare(iObj.SDfName.Substring(index,
                    12), str) == 0)
                {
                    if (String.Compare(
                        iObj.SDfName.Substring(index, 14),
                        sCmp) != 0)
                    {
                        sCmp = iObj.SDfName.Substring(index, 14);
                        sCmp2 = iObj.SDfName.Substring(index + 12, 2);
                        nEqCmpIx = index;
                        MinueCBX.Items.Add(
                            iObj.SDfName.Substring(index + 12, 2));
                    }
                }
                else
                {
                    // Once past the hour's records, the method ends when the last minute was "00",
                    // or when it matches the minute field of the first record while the last match
                    // is below 2000.
                    if (String.Compare("00", sCmp2) == 0
                        || (String.Compare(iObj.SDfName.Substring(12 + iObj.nAffixesPos, 2),
                        sCmp2) == 0 && nEqCmpIx < 2000)) return;
                }

                index = iObj.SDfName.LastIndexOf(
                    iObj.SDfName.Substring(index, 12)
                    + ((Convert.ToInt32(
                    iObj.SDfName.Substring(index + 12, 2)) + nMin) % 60).ToString().PadLeft(2, '0')
                    , index - 1);
                // On a miss, the search restarts from the last added minute with a wider gap; when
                // nMin reaches 0 it marks "00" and stops widening.
                while (index < 0)
                {

                    if (String.Compare("00", sCmp2) == 0
                        || (String.Compare(iObj.SDfName.Substring(12 + iObj.nAffixesPos, 2),
                        sCmp2) == 0 && nEqCmpIx < 2000))
                    {
                        break;
                    }
                    index = nEqCmpIx;
                    nMin = (nMin - 1) % 60;
                    sCmp2 = iObj.SDfName.Substring(index + 12, 2);
                    index = iObj.SDfName.LastIndexOf(
                        iObj.SDfName.Substring(index, 12)
                        + ((Convert.ToInt32(
                        iObj.SDfName.Substring(index + 12, 2)) + nMin) % 60).ToString().PadLeft(2, '0')
                        , index - 1);

                    if (nMin == 0)
                    {
                        sCmp2 = "00";
                        break;
                    }
                }

                nMin = 59;
            }
			#endregion
        }

        /// <summary>
        /// Handles a click on a day cell. Empty cells and cells drawn in colorGray are ignored, and
        /// the cast assumes a SolidColorBrush foreground. Otherwise the highlight moves to this
        /// cell, HourCBX is filled for the prefix "yy-MM-dd_" built from the shown month and the
        /// cell text, so month 24-03 and text "07" give "24-03-07_", and dtYMD is set to that date.
        /// </summary>
        private void Week1Day1_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1) return;
            if (((SolidColorBrush)(sender as TextBox).Foreground).Color == colorGray.Color) return;
            // ResetDayBKG runs before the new highlight so only one cell stays coloured.
            ResetDayBKG();
            Week1Day1.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));
            // If the cell text differs from the day characters stored in SDfName, no record
            // matches and HourCBX holds only "HH".
            CalculateHour(dtYM.ToString("yy-MM") + "-" + Week1Day1.Text + "_");
            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week1Day1.Text, "yy-MM-dd"
                , CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same flow as the first cell, for the second cell of the first week row.
        /// </summary>
        private void Week1Day2_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1) return;
            if (((SolidColorBrush)(sender as TextBox).Foreground).Color == colorGray.Color) return;
            ResetDayBKG();
            Week1Day2.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));
            CalculateHour(dtYM.ToString("yy-MM") + "-" + Week1Day2.Text + "_");
            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week1Day2.Text, "yy-MM-dd"
                , CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same flow for the third cell of the first row; the highlight is set on Week1Day3 by
        /// name, not through sender.
        /// </summary>
        private void Week1Day3_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1) return;
            if (((SolidColorBrush)(sender as TextBox).Foreground).Color == colorGray.Color) return;
            ResetDayBKG();
            Week1Day3.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));
            CalculateHour(dtYM.ToString("yy-MM") + "-" + Week1Day3.Text + "_");
            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week1Day3.Text, "yy-MM-dd"
                , CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same flow for the fourth cell of the first row.
        /// </summary>
        private void Week1Day4_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1) return;
            if (((SolidColorBrush)(sender as TextBox).Foreground).Color == colorGray.Color) return;
            ResetDayBKG();
            Week1Day4.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));
            CalculateHour(dtYM.ToString("yy-MM") + "-" + Week1Day4.Text + "_");
            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week1Day4.Text, "yy-MM-dd"
                , CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same flow for the fifth cell of the first row.
        /// </summary>
        private void Week1Day5_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1) return;
            if (((SolidColorBrush)(sender as TextBox).Foreground).Color == colorGray.Color) return;
            ResetDayBKG();
            Week1Day5.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));
            CalculateHour(dtYM.ToString("yy-MM") + "-" + Week1Day5.Text + "_");
            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week1Day5.Text, "yy-MM-dd"
                , CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same flow for the sixth cell of the first row.
        /// </summary>
        private void Week1Day6_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1) return;
            if (((SolidColorBrush)(sender as TextBox).Foreground).Color == colorGray.Color) return;
            ResetDayBKG();
            Week1Day6.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));
            CalculateHour(dtYM.ToString("yy-MM") + "-" + Week1Day6.Text + "_");
            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week1Day6.Text, "yy-MM-dd"
                , CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same flow for the seventh cell, the last of the first row.
        /// </summary>
        private void Week1Day7_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1) return;
            if (((SolidColorBrush)(sender as TextBox).Foreground).Color == colorGray.Color) return;
            ResetDayBKG();
            Week1Day7.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));
            CalculateHour(dtYM.ToString("yy-MM") + "-" + Week1Day7.Text + "_");
            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week1Day7.Text, "yy-MM-dd"
                , CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same flow for the first cell of the second week row.
        /// </summary>
        private void Week2Day1_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1) return;
            if (((SolidColorBrush)(sender as TextBox).Foreground).Color == colorGray.Color) return;
            ResetDayBKG();
            Week2Day1.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));
            CalculateHour(dtYM.ToString("yy-MM") + "-" + Week2Day1.Text + "_");
            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week2Day1.Text, "yy-MM-dd"
                , CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same flow for the second cell of the second row.
        /// </summary>
        private void Week2Day2_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1) return;
            if (((SolidColorBrush)(sender as TextBox).Foreground).Color == colorGray.Color) return;
            ResetDayBKG();
            Week2Day2.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));
            CalculateHour(dtYM.ToString("yy-MM") + "-" + Week2Day2.Text + "_");
            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week2Day2.Text, "yy-MM-dd"
                , CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same flow for the third cell of the second row.
        /// </summary>
        private void Week2Day3_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1) return;
            if (((SolidColorBrush)(sender as TextBox).Foreground).Color == colorGray.Color) return;
            ResetDayBKG();
            Week2Day3.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));
            CalculateHour(dtYM.ToString("yy-MM") + "-" + Week2Day3.Text + "_");
            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week2Day3.Text, "yy-MM-dd"
                , CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same flow for the fourth cell of the second row.
        /// </summary>
        private void Week2Day4_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1) return;
            if (((SolidColorBrush)(sender as TextBox).Foreground).Color == colorGray.Color) return;
            ResetDayBKG();
            Week2Day4.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));
            CalculateHour(dtYM.ToString("yy-MM") + "-" + Week2Day4.Text + "_");
            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week2Day4.Text, "yy-MM-dd"
                , CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same flow for the fifth cell of the second row.
        /// </summary>
        private void Week2Day5_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1) return;
            if (((SolidColorBrush)(sender as TextBox).Foreground).Color == colorGray.Color) return;
            ResetDayBKG();
            Week2Day5.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));
            CalculateHour(dtYM.ToString("yy-MM") + "-" + Week2Day5.Text + "_");
            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week2Day5.Text, "yy-MM-dd"
                , CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same flow for the sixth cell of the second row.
        /// </summary>
        private void Week2Day6_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1) return;
            if (((SolidColorBrush)(sender as TextBox).Foreground).Color == colorGray.Color) return;
            ResetDayBKG();
            Week2Day6.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));
            CalculateHour(dtYM.ToString("yy-MM") + "-" + Week2Day6.Text + "_");
            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week2Day6.Text, "yy-MM-dd"
                , CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same flow for the seventh cell of the second row.
        /// </summary>
        private void Week2Day7_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1) return;
            if (((SolidColorBrush)(sender as TextBox).Foreground).Color == colorGray.Color) return;
            ResetDayBKG();
            Week2Day7.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));
            CalculateHour(dtYM.ToString("yy-MM") + "-" + Week2Day7.Text + "_");
            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week2Day7.Text, "yy-MM-dd"
                , CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same flow for the first cell of the third week row.
        /// </summary>
        private void Week3Day1_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1) return;
            if (((SolidColorBrush)(sender as TextBox).Foreground).Color == colorGray.Color) return;
            ResetDayBKG();
            Week3Day1.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));
            CalculateHour(dtYM.ToString("yy-MM") + "-" + Week3Day1.Text + "_");
            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week3Day1.Text, "yy-MM-dd"
                , CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same flow for the second cell of the third row.
        /// </summary>
        private void Week3Day2_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1) return;
            if (((SolidColorBrush)(sender as TextBox).Foreground).Color == colorGray.Color) return;
            ResetDayBKG();
            Week3Day2.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));
            CalculateHour(dtYM.ToString("yy-MM") + "-" + Week3Day2.Text + "_");
            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week3Day2.Text, "yy-MM-dd"
                , CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same flow for the third cell of the third row.
        /// </summary>
        private void Week3Day3_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1) return;
            if (((SolidColorBrush)(sender as TextBox).Foreground).Color == colorGray.Color) return;
            ResetDayBKG();
            Week3Day3.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));
            CalculateHour(dtYM.ToString("yy-MM") + "-" + Week3Day3.Text + "_");
            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week3Day3.Text, "yy-MM-dd"
                , CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same flow for the fourth cell of the third row.
        /// </summary>
        private void Week3Day4_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1) return;
            if (((SolidColorBrush)(sender as TextBox).Foreground).Color == colorGray.Color) return;
            ResetDayBKG();
            Week3Day4.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));
            CalculateHour(dtYM.ToString("yy-MM") + "-" + Week3Day4.Text + "_");
            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week3Day4.Text, "yy-MM-dd"
                , CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same flow for the fifth cell of the third row.
        /// </summary>
        private void Week3Day5_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1) return;
            if (((SolidColorBrush)(sender as TextBox).Foreground).Color == colorGray.Color) return;
            ResetDayBKG();
            Week3Day5.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));
            CalculateHour(dtYM.ToString("yy-MM") + "-" + Week3Day5.Text + "_");
            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week3Day5.Text, "yy-MM-dd"
                , CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same flow for the sixth cell of the third row; dtYMD is set only after CalculateHour
        /// returns.
        /// </summary>
        private void Week3Day6_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if ((sender as TextBox).Text.Length < 1) return;
            if (((SolidColorBrush)(sender as TextBox).Foreground).Color == colorGray.Color) return;
            ResetDayBKG();
            Week3Day6.Background = new SolidColorBrush(Color.FromArgb(255, 128, 200, 200));
            CalculateHour(dtYM.ToString("yy-MM") + "-" + Week3Day6.Text + "_");
            dtYMD = DateTime.ParseExact(dtYM.ToString("yy-MM") + "-" + Week3Day6.Text, "yy-MM-dd"
                , CultureInfo.InvariantCulture);
        }
	}
}
