/*
 * Handles left mouse clicks on twelve controls, Sch12H through Sch23H, one per hour number. Each
 * handler steps its control's Content through a three-value cycle and copies the new value into
 * that hour's seven cells, named SchSU..H through SchMO..H. Before choosing the next value, each
 * handler passes its own name and the text it showed before the click to ResetSch_DayHour. It then
 * reads Content again and picks the next value from that. The handlers keep no fields of their
 * own; all state lives in the controls' Content, so an hour column is only as consistent as its
 * last click.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;

namespace FenvaTor
{
    public partial class Schedule
    {
        /// <summary>
        /// Steps the 12H column: if Sch12H shows N or an empty string it becomes M, if it shows M
        /// it becomes C, and any other text, C included, becomes N. Sch12H and all seven
        /// SchSU12H..SchMO12H cells end with the same value.
        /// </summary>
        private void Sch12H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Runs before any Content changes, so ResetSch_DayHour sees the value shown before the
            // click. The test below reads Content again, so if this call alters Sch12H.Content,
            // the cycle continues from the altered text.
            ResetSch_DayHour("Sch12H", Sch12H.Content.ToString());
            // string.Compare with two arguments is case-sensitive, so a lowercase "n" or "m" fails
            // both tests and falls to the final branch, which sets N. An empty Content string is
            // treated like N and starts the cycle at M.
            if (string.Compare(Sch12H.Content.ToString(), "N") == 0 ||
                    string.IsNullOrEmpty(Sch12H.Content.ToString()))
            {
                Sch12H.Content = "M";
                // The chained assignment evaluates right to left, and each assignment yields the
                // string "M". All seven cells get the same string, whatever each one held before,
                // so per-day differences in this hour are overwritten.
                SchSU12H.Content = SchSA12H.Content = SchFR12H.Content = SchTH12H.Content =
                        SchWE12H.Content = SchTU12H.Content = SchMO12H.Content = "M";
            }
            else if (string.Compare(Sch12H.Content.ToString(), "M") == 0)
            {
                // Second step of the cycle. Example: a column showing M on all eight controls
                // shows C on all eight after this click.
                Sch12H.Content = "C";
                SchSU12H.Content = SchSA12H.Content = SchFR12H.Content = SchTH12H.Content =
                        SchWE12H.Content = SchTU12H.Content = SchMO12H.Content = "C";
            }
            else
            {
                // The catch-all branch: C, or any unexpected text such as "X", returns the column
                // to N. The next click then starts again at M.
                Sch12H.Content = "N";
                SchSU12H.Content = SchSA12H.Content = SchFR12H.Content = SchTH12H.Content =
                        SchWE12H.Content = SchTU12H.Content = SchMO12H.Content = "N";
            }
        }

        /// <summary>
        /// Same three-step cycle for the 13H column, applied to Sch13H and SchSU13H..SchMO13H. No
        /// other hour is touched.
        /// </summary>
        private void Sch13H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The name string must match the control this handler reads. A mismatched name would
            // hand ResetSch_DayHour one column's old value under another column's name.
            ResetSch_DayHour("Sch13H", Sch13H.Content.ToString());
            if (string.Compare(Sch13H.Content.ToString(), "N") == 0 ||
                    string.IsNullOrEmpty(Sch13H.Content.ToString()))
            {
                Sch13H.Content = "M";
                // Writes M into every 13H cell. A cell that was C on one day and N on another now
                // reads M on all seven.
                SchSU13H.Content = SchSA13H.Content = SchFR13H.Content = SchTH13H.Content =
                        SchWE13H.Content = SchTU13H.Content = SchMO13H.Content = "M";
            }
            else if (string.Compare(Sch13H.Content.ToString(), "M") == 0)
            {
                Sch13H.Content = "C";
                SchSU13H.Content = SchSA13H.Content = SchFR13H.Content = SchTH13H.Content =
                        SchWE13H.Content = SchTU13H.Content = SchMO13H.Content = "C";
            }
            else
            {
                Sch13H.Content = "N";
                SchSU13H.Content = SchSA13H.Content = SchFR13H.Content = SchTH13H.Content =
                        SchWE13H.Content = SchTU13H.Content = SchMO13H.Content = "N";
            }
        }

        /// <summary>
        /// 14H column. Trace: Sch14H shows "" → first branch → all eight controls read M. Click
        /// again → M branch → C. Click again → else → N.
        /// </summary>
        private void Sch14H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Receives the pre-click text of Sch14H, for example "C" on the click that resets the
            // column to N.
            ResetSch_DayHour("Sch14H", Sch14H.Content.ToString());
            if (string.Compare(Sch14H.Content.ToString(), "N") == 0 ||
                    string.IsNullOrEmpty(Sch14H.Content.ToString()))
            {
                Sch14H.Content = "M";
                SchSU14H.Content = SchSA14H.Content = SchFR14H.Content = SchTH14H.Content =
                        SchWE14H.Content = SchTU14H.Content = SchMO14H.Content = "M";
            }
            else if (string.Compare(Sch14H.Content.ToString(), "M") == 0)
            {
                Sch14H.Content = "C";
                SchSU14H.Content = SchSA14H.Content = SchFR14H.Content = SchTH14H.Content =
                        SchWE14H.Content = SchTU14H.Content = SchMO14H.Content = "C";
            }
            else
            {
                Sch14H.Content = "N";
                SchSU14H.Content = SchSA14H.Content = SchFR14H.Content = SchTH14H.Content =
                        SchWE14H.Content = SchTU14H.Content = SchMO14H.Content = "N";
            }
        }

        /// <summary>
        /// 15H column, same cycle and same write-all-seven rule. The header value alone decides the
        /// next state; the day cells' current contents are never read.
        /// </summary>
        private void Sch15H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Called with "Sch15H" and its current text before the branch decides the next value.
            ResetSch_DayHour("Sch15H", Sch15H.Content.ToString());
            if (string.Compare(Sch15H.Content.ToString(), "N") == 0 ||
                    string.IsNullOrEmpty(Sch15H.Content.ToString()))
            {
                Sch15H.Content = "M";
                SchSU15H.Content = SchSA15H.Content = SchFR15H.Content = SchTH15H.Content =
                        SchWE15H.Content = SchTU15H.Content = SchMO15H.Content = "M";
            }
            else if (string.Compare(Sch15H.Content.ToString(), "M") == 0)
            {
                Sch15H.Content = "C";
                SchSU15H.Content = SchSA15H.Content = SchFR15H.Content = SchTH15H.Content =
                        SchWE15H.Content = SchTU15H.Content = SchMO15H.Content = "C";
            }
            else
            {
                Sch15H.Content = "N";
                SchSU15H.Content = SchSA15H.Content = SchFR15H.Content = SchTH15H.Content =
                        SchWE15H.Content = SchTU15H.Content = SchMO15H.Content = "N";
            }
        }

        /// <summary>
        /// 16H column. A fourth click always returns to the value after the first click, since the
        /// cycle has length three.
        /// </summary>
        private void Sch16H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Because this call comes first, any change it makes to the 16H controls is
            // overwritten by the branch below for all eight controls.
            ResetSch_DayHour("Sch16H", Sch16H.Content.ToString());
            if (string.Compare(Sch16H.Content.ToString(), "N") == 0 ||
                    string.IsNullOrEmpty(Sch16H.Content.ToString()))
            {
                Sch16H.Content = "M";
                SchSU16H.Content = SchSA16H.Content = SchFR16H.Content = SchTH16H.Content =
                        SchWE16H.Content = SchTU16H.Content = SchMO16H.Content = "M";
            }
            else if (string.Compare(Sch16H.Content.ToString(), "M") == 0)
            {
                Sch16H.Content = "C";
                SchSU16H.Content = SchSA16H.Content = SchFR16H.Content = SchTH16H.Content =
                        SchWE16H.Content = SchTU16H.Content = SchMO16H.Content = "C";
            }
            else
            {
                Sch16H.Content = "N";
                SchSU16H.Content = SchSA16H.Content = SchFR16H.Content = SchTH16H.Content =
                        SchWE16H.Content = SchTU16H.Content = SchMO16H.Content = "N";
            }
        }

        /// <summary>
        /// 17H column, handled exactly like 12H but on the Sch17H controls.
        /// </summary>
        private void Sch17H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same order as every other handler: report the old value, then cycle.
            ResetSch_DayHour("Sch17H", Sch17H.Content.ToString());
            if (string.Compare(Sch17H.Content.ToString(), "N") == 0 ||
                    string.IsNullOrEmpty(Sch17H.Content.ToString()))
            {
                Sch17H.Content = "M";
                SchSU17H.Content = SchSA17H.Content = SchFR17H.Content = SchTH17H.Content =
                        SchWE17H.Content = SchTU17H.Content = SchMO17H.Content = "M";
            }
            else if (string.Compare(Sch17H.Content.ToString(), "M") == 0)
            {
                Sch17H.Content = "C";
                SchSU17H.Content = SchSA17H.Content = SchFR17H.Content = SchTH17H.Content =
                        SchWE17H.Content = SchTU17H.Content = SchMO17H.Content = "C";
            }
            else
            {
                Sch17H.Content = "N";
                SchSU17H.Content = SchSA17H.Content = SchFR17H.Content = SchTH17H.Content =
                        SchWE17H.Content = SchTU17H.Content = SchMO17H.Content = "N";
            }
        }

        /// <summary>
        /// 18H column. An unexpected value in Sch18H is not kept; the else branch maps it to N.
        /// </summary>
        private void Sch18H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The pre-click value is passed here; the branches below compute the post-click value
            // separately.
            ResetSch_DayHour("Sch18H", Sch18H.Content.ToString());
            if (string.Compare(Sch18H.Content.ToString(), "N") == 0 ||
                    string.IsNullOrEmpty(Sch18H.Content.ToString()))
            {
                Sch18H.Content = "M";
                SchSU18H.Content = SchSA18H.Content = SchFR18H.Content = SchTH18H.Content =
                        SchWE18H.Content = SchTU18H.Content = SchMO18H.Content = "M";
            }
            else if (string.Compare(Sch18H.Content.ToString(), "M") == 0)
            {
                Sch18H.Content = "C";
                SchSU18H.Content = SchSA18H.Content = SchFR18H.Content = SchTH18H.Content =
                        SchWE18H.Content = SchTU18H.Content = SchMO18H.Content = "C";
            }
            else
            {
                Sch18H.Content = "N";
                SchSU18H.Content = SchSA18H.Content = SchFR18H.Content = SchTH18H.Content =
                        SchWE18H.Content = SchTU18H.Content = SchMO18H.Content = "N";
            }
        }

        /// <summary>
        /// 19H column; cycles Sch19H and its seven day cells together.
        /// </summary>
        private void Sch19H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Passes "Sch19H" and its text before the click.
            ResetSch_DayHour("Sch19H", Sch19H.Content.ToString());
            if (string.Compare(Sch19H.Content.ToString(), "N") == 0 ||
                    string.IsNullOrEmpty(Sch19H.Content.ToString()))
            {
                Sch19H.Content = "M";
                SchSU19H.Content = SchSA19H.Content = SchFR19H.Content = SchTH19H.Content =
                        SchWE19H.Content = SchTU19H.Content = SchMO19H.Content = "M";
            }
            else if (string.Compare(Sch19H.Content.ToString(), "M") == 0)
            {
                Sch19H.Content = "C";
                SchSU19H.Content = SchSA19H.Content = SchFR19H.Content = SchTH19H.Content =
                        SchWE19H.Content = SchTU19H.Content = SchMO19H.Content = "C";
            }
            else
            {
                Sch19H.Content = "N";
                SchSU19H.Content = SchSA19H.Content = SchFR19H.Content = SchTH19H.Content =
                        SchWE19H.Content = SchTU19H.Content = SchMO19H.Content = "N";
            }
        }

        /// <summary>
        /// 20H column. Starting from N, three clicks give M, then C, then N.
        /// </summary>
        private void Sch20H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Runs before the 20H controls change.
            ResetSch_DayHour("Sch20H", Sch20H.Content.ToString());
            if (string.Compare(Sch20H.Content.ToString(), "N") == 0 ||
                    string.IsNullOrEmpty(Sch20H.Content.ToString()))
            {
                Sch20H.Content = "M";
                SchSU20H.Content = SchSA20H.Content = SchFR20H.Content = SchTH20H.Content =
                        SchWE20H.Content = SchTU20H.Content = SchMO20H.Content = "M";
            }
            else if (string.Compare(Sch20H.Content.ToString(), "M") == 0)
            {
                Sch20H.Content = "C";
                SchSU20H.Content = SchSA20H.Content = SchFR20H.Content = SchTH20H.Content =
                        SchWE20H.Content = SchTU20H.Content = SchMO20H.Content = "C";
            }
            else
            {
                Sch20H.Content = "N";
                SchSU20H.Content = SchSA20H.Content = SchFR20H.Content = SchTH20H.Content =
                        SchWE20H.Content = SchTU20H.Content = SchMO20H.Content = "N";
            }
        }

        /// <summary>
        /// 21H column; same three-way cycle.
        /// </summary>
        private void Sch21H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Passes "Sch21H" and its pre-click text.
            ResetSch_DayHour("Sch21H", Sch21H.Content.ToString());
            if (string.Compare(Sch21H.Content.ToString(), "N") == 0 ||
                    string.IsNullOrEmpty(Sch21H.Content.ToString()))
            {
                Sch21H.Content = "M";
                SchSU21H.Content = SchSA21H.Content = SchFR21H.Content = SchTH21H.Content =
                        SchWE21H.Content = SchTU21H.Content = SchMO21H.Content = "M";
            }
            else if (string.Compare(Sch21H.Content.ToString(), "M") == 0)
            {
                Sch21H.Content = "C";
                SchSU21H.Content = SchSA21H.Content = SchFR21H.Content = SchTH21H.Content =
                        SchWE21H.Content = SchTU21H.Content = SchMO21H.Content = "C";
            }
            else
            {
                Sch21H.Content = "N";
                SchSU21H.Content = SchSA21H.Content = SchFR21H.Content = SchTH21H.Content =
                        SchWE21H.Content = SchTU21H.Content = SchMO21H.Content = "N";
            }
        }

        /// <summary>
        /// 22H column; each click writes one value to all eight 22H controls.
        /// </summary>
        private void Sch22H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Passes "Sch22H" and its text before the click.
            ResetSch_DayHour("Sch22H", Sch22H.Content.ToString());
            if (string.Compare(Sch22H.Content.ToString(), "N") == 0 ||
                    string.IsNullOrEmpty(Sch22H.Content.ToString()))
            {
                Sch22H.Content = "M";
                SchSU22H.Content = SchSA22H.Content = SchFR22H.Content = SchTH22H.Content =
                        SchWE22H.Content = SchTU22H.Content = SchMO22H.Content = "M";
            }
            else if (string.Compare(Sch22H.Content.ToString(), "M") == 0)
            {
                Sch22H.Content = "C";
                SchSU22H.Content = SchSA22H.Content = SchFR22H.Content = SchTH22H.Content =
                        SchWE22H.Content = SchTU22H.Content = SchMO22H.Content = "C";
            }
            else
            {
                Sch22H.Content = "N";
                SchSU22H.Content = SchSA22H.Content = SchFR22H.Content = SchTH22H.Content =
                        SchWE22H.Content = SchTU22H.Content = SchMO22H.Content = "N";
            }
        }

        /// <summary>
        /// 23H column, the last hour covered here; same cycle and write-all rule as the others.
        /// </summary>
        private void Sch23H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Passes "Sch23H" and its pre-click text before the cycle step.
            ResetSch_DayHour("Sch23H", Sch23H.Content.ToString());
            if (string.Compare(Sch23H.Content.ToString(), "N") == 0 ||
                    string.IsNullOrEmpty(Sch23H.Content.ToString()))
            {
                Sch23H.Content = "M";
                SchSU23H.Content = SchSA23H.Content = SchFR23H.Content = SchTH23H.Content =
                        SchWE23H.Content = SchTU23H.Content = SchMO23H.Content = "M";
            }
            else if (string.Compare(Sch23H.Content.ToString(), "M") == 0)
            {
                Sch23H.Content = "C";
                SchSU23H.Content = SchSA23H.Content = SchFR23H.Content = SchTH23H.Content =
                        SchWE23H.Content = SchTU23H.Content = SchMO23H.Content = "C";
            }
            else
            {
                Sch23H.Content = "N";
                // Final branch for 23H: C or any other text resets all eight controls to N.
                SchSU23H.Content = SchSA23H.Content = SchFR23H.Content = SchTH23H.Content =
                        SchWE23H.Content = SchTU23H.Content = SchMO23H.Content = "N";
            }
        }
    }
}
