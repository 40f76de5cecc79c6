/*
 * Click handlers for the Sunday through Wednesday header labels of the schedule grid, each
 * stepping its day through a three-value cycle. Every handler first passes the day label's name
 * and its current text to ResetSch_DayHour, then reads that same text to pick the next value. It
 * writes that value both to the day label and to all 24 hour cells of that day's row. The four
 * handlers differ only in which controls they touch, so a change to the cycle has to be made in
 * each of them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FenvaTor
{
    /// <summary>
    /// Schedule.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Schedule : Window
    {
        #region 스케줄 설정 이벤트
        //일요일
        private void SchSUN_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The text passed here is the value from before the click, because it is read before
            // any assignment below; moving this call after the branches would hand
            // ResetSch_DayHour the new value instead.
            ResetSch_DayHour("SchSUN", SchSUN.Content.ToString());

            // An empty label is treated like "N", so a day with no value yet starts the cycle at
            // "M". The comparison is case-sensitive, so "n" does not match here.
            if (String.Compare(SchSUN.Content.ToString(), "N") == 0 || String.IsNullOrEmpty(SchSUN.Content.ToString()))
            {
                // Cycle order is N (or empty) to M, M to C, and anything else to N. For example,
                // three clicks on a label showing "N" give "M", then "C", then "N" again.
                SchSUN.Content = "M";
                // The hour cells run from 00H to 23H, one per hour of the day. Every one of them
                // is overwritten, so any hour set on its own before this click is replaced by the
                // day's new value.
                SchSU00H.Content = SchSU01H.Content = SchSU02H.Content = SchSU03H.Content = SchSU04H.Content = SchSU05H.Content = SchSU06H.Content = "M";
                SchSU07H.Content = SchSU08H.Content = SchSU09H.Content = SchSU10H.Content = SchSU11H.Content = SchSU12H.Content = SchSU13H.Content = "M";
                SchSU14H.Content = SchSU15H.Content = SchSU16H.Content = SchSU17H.Content = SchSU18H.Content = SchSU19H.Content = SchSU20H.Content = "M";
                SchSU21H.Content = SchSU22H.Content = SchSU23H.Content = "M";
            }
            else if (String.Compare(SchSUN.Content.ToString(), "M") == 0)
            {
                // Only an exact "M" reaches this branch, and it moves the day on to "C".
                SchSUN.Content = "C";
                // The whole row gets "C", keeping each hour cell the same as the day label after
                // the click.
                SchSU00H.Content = SchSU01H.Content = SchSU02H.Content = SchSU03H.Content = SchSU04H.Content = SchSU05H.Content = SchSU06H.Content = "C";
                SchSU07H.Content = SchSU08H.Content = SchSU09H.Content = SchSU10H.Content = SchSU11H.Content = SchSU12H.Content = SchSU13H.Content = "C";
                SchSU14H.Content = SchSU15H.Content = SchSU16H.Content = SchSU17H.Content = SchSU18H.Content = SchSU19H.Content = SchSU20H.Content = "C";
                SchSU21H.Content = SchSU22H.Content = SchSU23H.Content = "C";
            }
            else
            {
                // This branch takes "C" and also any other text the label might hold. For example,
                // a label reading "X" goes straight to "N" rather than to an error.
                SchSUN.Content = "N";
                // Resetting every hour cell to "N" puts the row back at the start of the cycle, so
                // the next click turns it all to "M".
                SchSU00H.Content = SchSU01H.Content = SchSU02H.Content = SchSU03H.Content = SchSU04H.Content = SchSU05H.Content = SchSU06H.Content = "N";
                SchSU07H.Content = SchSU08H.Content = SchSU09H.Content = SchSU10H.Content = SchSU11H.Content = SchSU12H.Content = SchSU13H.Content = "N";
                SchSU14H.Content = SchSU15H.Content = SchSU16H.Content = SchSU17H.Content = SchSU18H.Content = SchSU19H.Content = SchSU20H.Content = "N";
                SchSU21H.Content = SchSU22H.Content = SchSU23H.Content = "N";
            }
        }
        //월요일
        private void SchMON_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Monday follows the same steps as Sunday, using the SchMON label and the SchMO00H to
            // SchMO23H cells. The pre-click text is passed on before it changes.
            ResetSch_DayHour("SchMON",SchMON.Content.ToString());

            // Empty or "N" starts Monday at "M".
            if (String.Compare(SchMON.Content.ToString(), "N") == 0 || String.IsNullOrEmpty(SchMON.Content.ToString()))
            {
                SchMON.Content = "M";
                SchMO00H.Content = SchMO01H.Content = SchMO02H.Content = SchMO03H.Content = SchMO04H.Content = SchMO05H.Content = SchMO06H.Content = "M";
                SchMO07H.Content = SchMO08H.Content = SchMO09H.Content = SchMO10H.Content = SchMO11H.Content = SchMO12H.Content = SchMO13H.Content = "M";
                SchMO14H.Content = SchMO15H.Content = SchMO16H.Content = SchMO17H.Content = SchMO18H.Content = SchMO19H.Content = SchMO20H.Content = "M";
                SchMO21H.Content = SchMO22H.Content = SchMO23H.Content = "M";
            }
            else if (String.Compare(SchMON.Content.ToString(), "M") == 0)
            {
                // "M" on Monday moves the label and the whole row to "C".
                SchMON.Content = "C";
                SchMO00H.Content = SchMO01H.Content = SchMO02H.Content = SchMO03H.Content = SchMO04H.Content = SchMO05H.Content = SchMO06H.Content = "C";
                SchMO07H.Content = SchMO08H.Content = SchMO09H.Content = SchMO10H.Content = SchMO11H.Content = SchMO12H.Content = SchMO13H.Content = "C";
                SchMO14H.Content = SchMO15H.Content = SchMO16H.Content = SchMO17H.Content = SchMO18H.Content = SchMO19H.Content = SchMO20H.Content = "C";
                SchMO21H.Content = SchMO22H.Content = SchMO23H.Content = "C";
            }
            else
            {
                // Any text other than empty, "N" or "M" brings Monday back to "N".
                SchMON.Content = "N";
                SchMO00H.Content = SchMO01H.Content = SchMO02H.Content = SchMO03H.Content = SchMO04H.Content = SchMO05H.Content = SchMO06H.Content = "N";
                SchMO07H.Content = SchMO08H.Content = SchMO09H.Content = SchMO10H.Content = SchMO11H.Content = SchMO12H.Content = SchMO13H.Content = "N";
                SchMO14H.Content = SchMO15H.Content = SchMO16H.Content = SchMO17H.Content = SchMO18H.Content = SchMO19H.Content = SchMO20H.Content = "N";
                SchMO21H.Content = SchMO22H.Content = SchMO23H.Content = "N";
            }
        }
        //화요일
       
        private void SchTUE_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Tuesday repeats the pattern with the SchTUE label and the SchTU00H to SchTU23H
            // cells, calling ResetSch_DayHour with the old value first.
            ResetSch_DayHour("SchTUE",SchTUE.Content.ToString());

            // Empty or "N" on Tuesday goes to "M".
            if (String.Compare(SchTUE.Content.ToString(), "N") == 0 || String.IsNullOrEmpty(SchTUE.Content.ToString()))
            {
                SchTUE.Content = "M";
                SchTU00H.Content = SchTU01H.Content = SchTU02H.Content = SchTU03H.Content = SchTU04H.Content = SchTU05H.Content = SchTU06H.Content = "M";
                SchTU07H.Content = SchTU08H.Content = SchTU09H.Content = SchTU10H.Content = SchTU11H.Content = SchTU12H.Content = SchTU13H.Content = "M";
                SchTU14H.Content = SchTU15H.Content = SchTU16H.Content = SchTU17H.Content = SchTU18H.Content = SchTU19H.Content = SchTU20H.Content = "M";
                SchTU21H.Content = SchTU22H.Content = SchTU23H.Content = "M";
            }
            else if (String.Compare(SchTUE.Content.ToString(), "M") == 0)
            {
                // "M" on Tuesday goes to "C" for the label and all 24 hours.
                SchTUE.Content = "C";
                SchTU00H.Content = SchTU01H.Content = SchTU02H.Content = SchTU03H.Content = SchTU04H.Content = SchTU05H.Content = SchTU06H.Content = "C";
                SchTU07H.Content = SchTU08H.Content = SchTU09H.Content = SchTU10H.Content = SchTU11H.Content = SchTU12H.Content = SchTU13H.Content = "C";
                SchTU14H.Content = SchTU15H.Content = SchTU16H.Content = SchTU17H.Content = SchTU18H.Content = SchTU19H.Content = SchTU20H.Content = "C";
                SchTU21H.Content = SchTU22H.Content = SchTU23H.Content = "C";
            }
            else
            {
                // Any other Tuesday value, including "C", goes back to "N".
                SchTUE.Content = "N";
                SchTU00H.Content = SchTU01H.Content = SchTU02H.Content = SchTU03H.Content = SchTU04H.Content = SchTU05H.Content = SchTU06H.Content = "N";
                SchTU07H.Content = SchTU08H.Content = SchTU09H.Content = SchTU10H.Content = SchTU11H.Content = SchTU12H.Content = SchTU13H.Content = "N";
                SchTU14H.Content = SchTU15H.Content = SchTU16H.Content = SchTU17H.Content = SchTU18H.Content = SchTU19H.Content = SchTU20H.Content = "N";
                SchTU21H.Content = SchTU22H.Content = SchTU23H.Content = "N";
            }
        }
        //수요일
    
        private void SchWED_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Wednesday uses the SchWED label and the SchWE00H to SchWE23H cells. As with the
            // other days, the reset call sees the value from before the click.
            ResetSch_DayHour("SchWED",SchWED.Content.ToString());

            // Empty or "N" on Wednesday goes to "M".
            if (String.Compare(SchWED.Content.ToString(), "N") == 0 || String.IsNullOrEmpty(SchWED.Content.ToString()))
            {
                SchWED.Content = "M";
                SchWE00H.Content = SchWE01H.Content = SchWE02H.Content = SchWE03H.Content = SchWE04H.Content = SchWE05H.Content = SchWE06H.Content = "M";
                SchWE07H.Content = SchWE08H.Content = SchWE09H.Content = SchWE10H.Content = SchWE11H.Content = SchWE12H.Content = SchWE13H.Content = "M";
                SchWE14H.Content = SchWE15H.Content = SchWE16H.Content = SchWE17H.Content = SchWE18H.Content = SchWE19H.Content = SchWE20H.Content = "M";
                SchWE21H.Content = SchWE22H.Content = SchWE23H.Content = "M";
            }
            else if (String.Compare(SchWED.Content.ToString(), "M") == 0)
            {
                // "M" on Wednesday goes to "C".
                SchWED.Content = "C";
                SchWE00H.Content = SchWE01H.Content = SchWE02H.Content = SchWE03H.Content = SchWE04H.Content = SchWE05H.Content = SchWE06H.Content = "C";
                SchWE07H.Content = SchWE08H.Content = SchWE09H.Content = SchWE10H.Content = SchWE11H.Content = SchWE12H.Content = SchWE13H.Content = "C";
                SchWE14H.Content = SchWE15H.Content = SchWE16H.Content = SchWE17H.Content = SchWE18H.Content = SchWE19H.Content = SchWE20H.Content = "C";
                SchWE21H.Content = SchWE22H.Content = SchWE23H.Content = "C";
            }
            else
            {
                // Any other Wednesday value goes to "N", so each day's cycle always has length
                // three.
                SchWED.Content = "N";
                SchWE00H.Content = SchWE01H.Content = SchWE02H.Content = SchWE03H.Content = SchWE04H.Content = SchWE05H.Content = SchWE06H.Content = "N";
                SchWE07H.Content = SchWE08H.Content = SchWE09H.Content = SchWE10H.Content = SchWE11H.Content = SchWE12H.Content = SchWE13H.Content = "N";
                SchWE14H.Content = SchWE15H.Content = SchWE16H.Content = SchWE17H.Content = SchWE18H.Content = SchWE19H.Content = SchWE20H.Content = "N";
                // This is the last group of hour cells set in the Wednesday row, which leaves
                // every hour cell holding the same value as the SchWED label.
                SchWE21H.Content = SchWE22H.Content = SchWE23H.Content = "N";
            }
        }
        #endregion
    
    }
}
