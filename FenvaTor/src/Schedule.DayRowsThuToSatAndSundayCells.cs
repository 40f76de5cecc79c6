/*
 * Click handlers for a WPF schedule grid, where each cell is a label cycling through the three
 * values "N", "M" and "C" in that order, with anything unrecognised returning to "N". The
 * Thursday, Friday and Saturday header labels first pass their own name and current value to
 * ResetSch_DayHour. They then move themselves to the next value and copy it to all 24 hour labels
 * of their row. The Sunday hour handlers and the Monday midnight handler each advance only their
 * own label and touch no header. So a row can drift from its header after single-cell clicks,
 * until the next header click overwrites every hour in it.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using System.Windows.Shell;

namespace FenvaTor
{
    /// <summary>
    /// Schedule.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Schedule : Window
    {
        /// <summary>
        /// Hour(1時間) 연동
        /// </summary>
        private void SchTHU_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Runs before any Content is changed, so ResetSch_DayHour receives the value the
            // header held before this click; moving the call below the branches would hand it the
            // new value instead.
            ResetSch_DayHour("SchTHU", SchTHU.Content.ToString());

            // Content must be non-null, since ToString is called on it directly. An empty string
            // is treated like "N", so an unset header goes to "M" on its first click.
            // String.Compare here is case-sensitive, so "n" or "m" fall through to the final
            // branch and become "N".
            if (String.Compare(SchTHU.Content.ToString(), "N") == 0 || String.IsNullOrEmpty(SchTHU.Content.ToString()))
            {
                // Example: a header showing "N" becomes "M", and the chained assignment below sets
                // SchTH00H through SchTH23H to "M" as well.
                SchTHU.Content = "M";
                // The chained assignment evaluates right to left, giving all 24 hour labels the
                // same string; any hour values set by earlier single-cell clicks are overwritten.
                SchTH00H.Content = SchTH01H.Content = SchTH02H.Content = SchTH03H.Content = SchTH04H.Content = SchTH05H.Content = SchTH06H.Content = SchTH07H.Content = SchTH08H.Content = SchTH09H.Content =
                SchTH10H.Content = SchTH11H.Content = SchTH12H.Content = SchTH13H.Content = SchTH14H.Content = SchTH15H.Content = SchTH16H.Content = SchTH17H.Content = SchTH18H.Content = SchTH19H.Content =
                SchTH20H.Content = SchTH21H.Content = SchTH22H.Content = SchTH23H.Content = "M";
            }
            else if (String.Compare(SchTHU.Content.ToString(), "M") == 0)
            {
                // Second step of the cycle: "M" moves to "C" for the header and the whole Thursday
                // row.
                SchTHU.Content = "C";
                SchTH00H.Content = SchTH01H.Content = SchTH02H.Content = SchTH03H.Content = SchTH04H.Content = SchTH05H.Content = SchTH06H.Content = SchTH07H.Content = SchTH08H.Content = SchTH09H.Content =
                SchTH10H.Content = SchTH11H.Content = SchTH12H.Content = SchTH13H.Content = SchTH14H.Content = SchTH15H.Content = SchTH16H.Content = SchTH17H.Content = SchTH18H.Content = SchTH19H.Content =
                SchTH20H.Content = SchTH21H.Content = SchTH22H.Content = SchTH23H.Content = "C";
            }
            else
            {
                // Reached from "C" and from any other non-empty text, so an unexpected value such
                // as "X" resets the header and row to "N" rather than advancing.
                SchTHU.Content = "N";
                SchTH00H.Content = SchTH01H.Content = SchTH02H.Content = SchTH03H.Content = SchTH04H.Content = SchTH05H.Content = SchTH06H.Content = SchTH07H.Content = SchTH08H.Content = SchTH09H.Content =
                SchTH10H.Content = SchTH11H.Content = SchTH12H.Content = SchTH13H.Content = SchTH14H.Content = SchTH15H.Content = SchTH16H.Content = SchTH17H.Content = SchTH18H.Content = SchTH19H.Content =
                SchTH20H.Content = SchTH21H.Content = SchTH22H.Content = SchTH23H.Content = "N";
            }
        }

        /// <summary>
        /// Hour(1時間) 연동
        /// </summary>
        private void SchFRI_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same pattern as the Thursday handler, using the Friday header name and the SchFR
            // hour labels; the old header value is captured before the change below.
            ResetSch_DayHour("SchFRI", SchFRI.Content.ToString());

            // As for Thursday, an empty Friday header counts as "N" and a null Content would throw
            // at ToString.
            if (String.Compare(SchFRI.Content.ToString(), "N") == 0 || String.IsNullOrEmpty(SchFRI.Content.ToString()))
            {
                SchFRI.Content = "M";
                // Sets every Friday hour label from 00 to 23 to "M", so after this click the row
                // is uniform whatever single cells held before.
                SchFR00H.Content = SchFR01H.Content = SchFR02H.Content = SchFR03H.Content = SchFR04H.Content = SchFR05H.Content = SchFR06H.Content = SchFR07H.Content = SchFR08H.Content = SchFR09H.Content =
                SchFR10H.Content = SchFR11H.Content = SchFR12H.Content = SchFR13H.Content = SchFR14H.Content = SchFR15H.Content = SchFR16H.Content = SchFR17H.Content = SchFR18H.Content = SchFR19H.Content =
                SchFR20H.Content = SchFR21H.Content = SchFR22H.Content = SchFR23H.Content = "M";
            }
            else if (String.Compare(SchFRI.Content.ToString(), "M") == 0)
            {
                // From "M" the Friday header and all its hours become "C".
                SchFRI.Content = "C";
                SchFR00H.Content = SchFR01H.Content = SchFR02H.Content = SchFR03H.Content = SchFR04H.Content = SchFR05H.Content = SchFR06H.Content = SchFR07H.Content = SchFR08H.Content = SchFR09H.Content =
                SchFR10H.Content = SchFR11H.Content = SchFR12H.Content = SchFR13H.Content = SchFR14H.Content = SchFR15H.Content = SchFR16H.Content = SchFR17H.Content = SchFR18H.Content = SchFR19H.Content =
                SchFR20H.Content = SchFR21H.Content = SchFR22H.Content = SchFR23H.Content = "C";
            }
            else
            {
                // Any value other than "N", "M" or empty, including "C", returns the Friday header
                // and row to "N", closing the three-step cycle.
                SchFRI.Content = "N";
                SchFR00H.Content = SchFR01H.Content = SchFR02H.Content = SchFR03H.Content = SchFR04H.Content = SchFR05H.Content = SchFR06H.Content = SchFR07H.Content = SchFR08H.Content = SchFR09H.Content =
                SchFR10H.Content = SchFR11H.Content = SchFR12H.Content = SchFR13H.Content = SchFR14H.Content = SchFR15H.Content = SchFR16H.Content = SchFR17H.Content = SchFR18H.Content = SchFR19H.Content =
                SchFR20H.Content = SchFR21H.Content = SchFR22H.Content = SchFR23H.Content = "N";
            }
        }

        /// <summary>
        /// Hour(1時間) 연동
        /// </summary>
        private void SchSAT_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Saturday follows the same order: ResetSch_DayHour gets "SchSAT" and the unchanged
            // header text before the row is rewritten.
            ResetSch_DayHour("SchSAT", SchSAT.Content.ToString());

            // An empty Saturday header starts the cycle at "M", the same as "N".
            if (String.Compare(SchSAT.Content.ToString(), "N") == 0 || String.IsNullOrEmpty(SchSAT.Content.ToString()))
            {
                SchSAT.Content = "M";
                // Copies "M" to SchSA00H through SchSA23H in one chained statement.
                SchSA00H.Content = SchSA01H.Content = SchSA02H.Content = SchSA03H.Content = SchSA04H.Content = SchSA05H.Content = SchSA06H.Content = SchSA07H.Content = SchSA08H.Content = SchSA09H.Content =
                SchSA10H.Content = SchSA11H.Content = SchSA12H.Content = SchSA13H.Content = SchSA14H.Content = SchSA15H.Content = SchSA16H.Content = SchSA17H.Content = SchSA18H.Content = SchSA19H.Content =
                SchSA20H.Content = SchSA21H.Content = SchSA22H.Content = SchSA23H.Content = "M";
            }
            else if (String.Compare(SchSAT.Content.ToString(), "M") == 0)
            {
                SchSAT.Content = "C";
                // Copies "C" to every Saturday hour label, matching the header set just above.
                SchSA00H.Content = SchSA01H.Content = SchSA02H.Content = SchSA03H.Content = SchSA04H.Content = SchSA05H.Content = SchSA06H.Content = SchSA07H.Content = SchSA08H.Content = SchSA09H.Content =
                SchSA10H.Content = SchSA11H.Content = SchSA12H.Content = SchSA13H.Content = SchSA14H.Content = SchSA15H.Content = SchSA16H.Content = SchSA17H.Content = SchSA18H.Content = SchSA19H.Content =
                SchSA20H.Content = SchSA21H.Content = SchSA22H.Content = SchSA23H.Content = "C";
            }
            else
            {
                // Final branch of the Saturday cycle; "C" or any unrecognised text resets header
                // and row to "N".
                SchSAT.Content = "N";
                SchSA00H.Content = SchSA01H.Content = SchSA02H.Content = SchSA03H.Content = SchSA04H.Content = SchSA05H.Content = SchSA06H.Content = SchSA07H.Content = SchSA08H.Content = SchSA09H.Content =
                SchSA10H.Content = SchSA11H.Content = SchSA12H.Content = SchSA13H.Content = SchSA14H.Content = SchSA15H.Content = SchSA16H.Content = SchSA17H.Content = SchSA18H.Content = SchSA19H.Content =
                SchSA20H.Content = SchSA21H.Content = SchSA22H.Content = SchSA23H.Content = "N";
            }
        }

        /// <summary>
        /// Sunday hour cells cycle on their own: no header is read or written and ResetSch_DayHour
        /// is not called, so a click here changes exactly one label.
        /// </summary>
        private void SchSU00H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Unlike the header handlers there is no empty-string check: empty Content matches
            // neither "N" nor "M" and lands in the else branch, becoming "N" rather than "M".
            // Example: "" gives "N", then "M", then "C", then "N" again.
            if (String.Compare(SchSU00H.Content.ToString(), "N") == 0)
                SchSU00H.Content = "M";
            else if (String.Compare(SchSU00H.Content.ToString(), "M") == 0)
                SchSU00H.Content = "C";
            else
                SchSU00H.Content = "N";
        }

        /// <summary>
        /// Same three-step cycle for the 01 cell; each hour label has its own handler, so changes
        /// to the cycle must be repeated in every one of them.
        /// </summary>
        private void SchSU01H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSU01H.Content.ToString(), "N") == 0)
                SchSU01H.Content = "M";
            else if (String.Compare(SchSU01H.Content.ToString(), "M") == 0)
                SchSU01H.Content = "C";
            else
                SchSU01H.Content = "N";
        }

        private void SchSU02H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSU02H.Content.ToString(), "N") == 0)
                SchSU02H.Content = "M";
            else if (String.Compare(SchSU02H.Content.ToString(), "M") == 0)
                SchSU02H.Content = "C";
            else
                SchSU02H.Content = "N";
        }

        private void SchSU03H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSU03H.Content.ToString(), "N") == 0)
                SchSU03H.Content = "M";
            else if (String.Compare(SchSU03H.Content.ToString(), "M") == 0)
                SchSU03H.Content = "C";
            else
                SchSU03H.Content = "N";
        }

        /// <summary>
        /// Content is read through ToString on each comparison, so a non-string Content is compared
        /// by its string form.
        /// </summary>
        private void SchSU04H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSU04H.Content.ToString(), "N") == 0)
                SchSU04H.Content = "M";
            else if (String.Compare(SchSU04H.Content.ToString(), "M") == 0)
                SchSU04H.Content = "C";
            else
                SchSU04H.Content = "N";
        }

        private void SchSU05H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSU05H.Content.ToString(), "N") == 0)
                SchSU05H.Content = "M";
            else if (String.Compare(SchSU05H.Content.ToString(), "M") == 0)
                SchSU05H.Content = "C";
            else
                SchSU05H.Content = "N";
        }

        private void SchSU06H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSU06H.Content.ToString(), "N") == 0)
                SchSU06H.Content = "M";
            else if (String.Compare(SchSU06H.Content.ToString(), "M") == 0)
                SchSU06H.Content = "C";
            else
                SchSU06H.Content = "N";
        }

        private void SchSU07H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSU07H.Content.ToString(), "N") == 0)
                SchSU07H.Content = "M";
            else if (String.Compare(SchSU07H.Content.ToString(), "M") == 0)
                SchSU07H.Content = "C";
            else
                SchSU07H.Content = "N";
        }

        private void SchSU08H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSU08H.Content.ToString(), "N") == 0)
                SchSU08H.Content = "M";
            else if (String.Compare(SchSU08H.Content.ToString(), "M") == 0)
                SchSU08H.Content = "C";
            else
                SchSU08H.Content = "N";
        }

        /// <summary>
        /// A value of "C" and any unrecognised text both go to "N", so the cycle recovers from
        /// unexpected content on one click.
        /// </summary>
        private void SchSU09H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSU09H.Content.ToString(), "N") == 0)
                SchSU09H.Content = "M";
            else if (String.Compare(SchSU09H.Content.ToString(), "M") == 0)
                SchSU09H.Content = "C";
            else
                SchSU09H.Content = "N";
        }

        private void SchSU10H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSU10H.Content.ToString(), "N") == 0)
                SchSU10H.Content = "M";
            else if (String.Compare(SchSU10H.Content.ToString(), "M") == 0)
                SchSU10H.Content = "C";
            else
                SchSU10H.Content = "N";
        }

        private void SchSU11H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSU11H.Content.ToString(), "N") == 0)
                SchSU11H.Content = "M";
            else if (String.Compare(SchSU11H.Content.ToString(), "M") == 0)
                SchSU11H.Content = "C";
            else
                SchSU11H.Content = "N";
        }

        private void SchSU12H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSU12H.Content.ToString(), "N") == 0)
                SchSU12H.Content = "M";
            else if (String.Compare(SchSU12H.Content.ToString(), "M") == 0)
                SchSU12H.Content = "C";
            else
                SchSU12H.Content = "N";
        }

        private void SchSU13H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSU13H.Content.ToString(), "N") == 0)
                SchSU13H.Content = "M";
            else if (String.Compare(SchSU13H.Content.ToString(), "M") == 0)
                SchSU13H.Content = "C";
            else
                SchSU13H.Content = "N";
        }

        /// <summary>
        /// A click here does not update SchSUN or any other header; the row can show mixed values
        /// until the next header click overwrites every hour.
        /// </summary>
        private void SchSU14H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSU14H.Content.ToString(), "N") == 0)
                SchSU14H.Content = "M";
            else if (String.Compare(SchSU14H.Content.ToString(), "M") == 0)
                SchSU14H.Content = "C";
            else
                SchSU14H.Content = "N";
        }

        private void SchSU15H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSU15H.Content.ToString(), "N") == 0)
                SchSU15H.Content = "M";
            else if (String.Compare(SchSU15H.Content.ToString(), "M") == 0)
                SchSU15H.Content = "C";
            else
                SchSU15H.Content = "N";
        }

        private void SchSU16H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSU16H.Content.ToString(), "N") == 0)
                SchSU16H.Content = "M";
            else if (String.Compare(SchSU16H.Content.ToString(), "M") == 0)
                SchSU16H.Content = "C";
            else
                SchSU16H.Content = "N";
        }

        private void SchSU17H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSU17H.Content.ToString(), "N") == 0)
                SchSU17H.Content = "M";
            else if (String.Compare(SchSU17H.Content.ToString(), "M") == 0)
                SchSU17H.Content = "C";
            else
                SchSU17H.Content = "N";
        }

        private void SchSU18H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSU18H.Content.ToString(), "N") == 0)
                SchSU18H.Content = "M";
            else if (String.Compare(SchSU18H.Content.ToString(), "M") == 0)
                SchSU18H.Content = "C";
            else
                SchSU18H.Content = "N";
        }

        /// <summary>
        /// Null Content would throw at the first ToString, as in every hour handler here.
        /// </summary>
        private void SchSU19H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSU19H.Content.ToString(), "N") == 0)
                SchSU19H.Content = "M";
            else if (String.Compare(SchSU19H.Content.ToString(), "M") == 0)
                SchSU19H.Content = "C";
            else
                SchSU19H.Content = "N";
        }

        private void SchSU20H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSU20H.Content.ToString(), "N") == 0)
                SchSU20H.Content = "M";
            else if (String.Compare(SchSU20H.Content.ToString(), "M") == 0)
                SchSU20H.Content = "C";
            else
                SchSU20H.Content = "N";
        }

        private void SchSU21H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSU21H.Content.ToString(), "N") == 0)
                SchSU21H.Content = "M";
            else if (String.Compare(SchSU21H.Content.ToString(), "M") == 0)
                SchSU21H.Content = "C";
            else
                SchSU21H.Content = "N";
        }

        private void SchSU22H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSU22H.Content.ToString(), "N") == 0)
                SchSU22H.Content = "M";
            else if (String.Compare(SchSU22H.Content.ToString(), "M") == 0)
                SchSU22H.Content = "C";
            else
                SchSU22H.Content = "N";
        }

        /// <summary>
        /// Last Sunday hour cell; together with 00 through 22 it makes up the 24 labels per day
        /// used throughout this grid.
        /// </summary>
        private void SchSU23H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSU23H.Content.ToString(), "N") == 0)
                SchSU23H.Content = "M";
            else if (String.Compare(SchSU23H.Content.ToString(), "M") == 0)
                SchSU23H.Content = "C";
            else
                SchSU23H.Content = "N";
        }

        /// <summary>
        /// Monday midnight cell, using the same independent cycle as the Sunday cells: "N" to "M",
        /// "M" to "C", anything else to "N", with no header involved.
        /// </summary>
        private void SchMO00H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchMO00H.Content.ToString(), "N") == 0)
                SchMO00H.Content = "M";
            else if (String.Compare(SchMO00H.Content.ToString(), "M") == 0)
                SchMO00H.Content = "C";
            else
                SchMO00H.Content = "N";
        }
    }
}
