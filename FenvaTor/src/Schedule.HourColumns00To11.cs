/*
 * Handles left-clicks on the hour headers Sch00H through Sch11H, moving each header's label one
 * step through a three-value cycle and copying the new value to that hour's cell in all seven day
 * rows, SU through SA. Every handler first passes the header's name and its pre-click content to
 * ResetSch_DayHour, then reads the content again to choose the next value. The twelve handlers are
 * the same code with only the two-digit hour changed, so any change to the cycle has to be
 * repeated in each of them.
 */
using TalveNia;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FenvaTor
{
    public partial class Schedule : Window
    {
        /// <summary>
        /// Moves the 00 header and its seven day cells one step through the cycle: blank or N
        /// becomes M, M becomes C, and anything else becomes N. Example: if the header shows "M", a
        /// click leaves Sch00H and SchSU00H through SchSA00H all showing "C".
        /// </summary>
        private void Sch00H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // This runs before any Content assignment, so ResetSch_DayHour receives the value the
            // column held before this click, not the new one.
            ResetSch_DayHour(Sch00H.Name, Sch00H.Content.ToString());

            // The content is read again after ResetSch_DayHour returns, so if that call changes
            // Sch00H.Content, the next value is chosen from the changed content. A blank header
            // counts the same as N, so a fresh column moves to M on its first click.
            if (String.Compare(Sch00H.Content.ToString(), "N") == 0 || String.IsNullOrEmpty(Sch00H.Content.ToString()))
            {
                Sch00H.Content = "M";
                // The chained assignment is evaluated right to left and gives every day cell the
                // same string, so the seven cells for this hour end up matching the header.
                SchSU00H.Content = SchMO00H.Content = SchTU00H.Content = SchWE00H.Content = SchTH00H.Content = SchFR00H.Content = SchSA00H.Content = "M";
            }
            else if (String.Compare(Sch00H.Content.ToString(), "M") == 0)
            {
                // M moves to C, both for the header and for every day cell of this hour.
                Sch00H.Content = "C";
                SchSU00H.Content = SchMO00H.Content = SchTU00H.Content = SchWE00H.Content = SchTH00H.Content = SchFR00H.Content = SchSA00H.Content = "C";
            }
            else
            {
                // This catch-all branch catches C and also any other text, such as a lowercase m,
                // because String.Compare is case-sensitive here. All of it resets the column to N.
                Sch00H.Content = "N";
                SchSU00H.Content = SchMO00H.Content = SchTU00H.Content = SchWE00H.Content = SchTH00H.Content = SchFR00H.Content = SchSA00H.Content = "N";
            }
        }

        /// <summary>
        /// Runs the same cycle as the 00 handler, applied to Sch01H and the cells SchSU01H through
        /// SchSA01H.
        /// </summary>
        private void Sch01H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The name and the old content go to ResetSch_DayHour before the header is rewritten.
            // Keep this order if the branches below are changed.
            ResetSch_DayHour(Sch01H.Name, Sch01H.Content.ToString());
            if (String.Compare(Sch01H.Content.ToString(), "N") == 0 || String.IsNullOrEmpty(Sch01H.Content.ToString()))
            {
                Sch01H.Content = "M";
                SchSU01H.Content = SchMO01H.Content = SchTU01H.Content = SchWE01H.Content = SchTH01H.Content = SchFR01H.Content = SchSA01H.Content = "M";
            }
            else if (String.Compare(Sch01H.Content.ToString(), "M") == 0)
            {
                Sch01H.Content = "C";
                SchSU01H.Content = SchMO01H.Content = SchTU01H.Content = SchWE01H.Content = SchTH01H.Content = SchFR01H.Content = SchSA01H.Content = "C";
            }
            else
            {
                Sch01H.Content = "N";
                // Setting the day cells back to N makes the whole 01 column read N again. This
                // matches the state that a blank header also leads out of.
                SchSU01H.Content = SchMO01H.Content = SchTU01H.Content = SchWE01H.Content = SchTH01H.Content = SchFR01H.Content = SchSA01H.Content = "N";
            }
        }

        /// <summary>
        /// Runs the same cycle for column 02. For example, N goes to M, then C, then back to N over
        /// three clicks.
        /// </summary>
        private void Sch02H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ResetSch_DayHour(Sch02H.Name, Sch02H.Content.ToString());
            // The two tests are joined by ||, so an empty string takes the first branch without
            // being compared to "N".
            if (String.Compare(Sch02H.Content.ToString(), "N") == 0 || String.IsNullOrEmpty(Sch02H.Content.ToString()))
            {
                Sch02H.Content = "M";
                SchSU02H.Content = SchMO02H.Content = SchTU02H.Content = SchWE02H.Content = SchTH02H.Content = SchFR02H.Content = SchSA02H.Content = "M";
            }
            else if (String.Compare(Sch02H.Content.ToString(), "M") == 0)
            {
                Sch02H.Content = "C";
                SchSU02H.Content = SchMO02H.Content = SchTU02H.Content = SchWE02H.Content = SchTH02H.Content = SchFR02H.Content = SchSA02H.Content = "C";
            }
            else
            {
                Sch02H.Content = "N";
                SchSU02H.Content = SchMO02H.Content = SchTU02H.Content = SchWE02H.Content = SchTH02H.Content = SchFR02H.Content = SchSA02H.Content = "N";
            }
        }

        /// <summary>
        /// Runs the same cycle for column 03, with Sch03H and its seven day cells kept equal after
        /// every click.
        /// </summary>
        private void Sch03H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ResetSch_DayHour(Sch03H.Name, Sch03H.Content.ToString());
            if (String.Compare(Sch03H.Content.ToString(), "N") == 0 || String.IsNullOrEmpty(Sch03H.Content.ToString()))
            {
                Sch03H.Content = "M";
                SchSU03H.Content = SchMO03H.Content = SchTU03H.Content = SchWE03H.Content = SchTH03H.Content = SchFR03H.Content = SchSA03H.Content = "M";
            }
            else if (String.Compare(Sch03H.Content.ToString(), "M") == 0)
            {
                Sch03H.Content = "C";
                // The header and the day cells are written separately, so a new day row would need
                // to be added to this chain in every branch of every handler.
                SchSU03H.Content = SchMO03H.Content = SchTU03H.Content = SchWE03H.Content = SchTH03H.Content = SchFR03H.Content = SchSA03H.Content = "C";
            }
            else
            {
                Sch03H.Content = "N";
                SchSU03H.Content = SchMO03H.Content = SchTU03H.Content = SchWE03H.Content = SchTH03H.Content = SchFR03H.Content = SchSA03H.Content = "N";
            }
        }

        /// <summary>
        /// Runs the same cycle for column 04.
        /// </summary>
        private void Sch04H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The value passed here is the header's old text, for example "C" when this click is
            // about to reset the column to N.
            ResetSch_DayHour(Sch04H.Name, Sch04H.Content.ToString());
            if (String.Compare(Sch04H.Content.ToString(), "N") == 0 || String.IsNullOrEmpty(Sch04H.Content.ToString()))
            {
                Sch04H.Content = "M";
                SchSU04H.Content = SchMO04H.Content = SchTU04H.Content = SchWE04H.Content = SchTH04H.Content = SchFR04H.Content = SchSA04H.Content = "M";
            }
            else if (String.Compare(Sch04H.Content.ToString(), "M") == 0)
            {
                Sch04H.Content = "C";
                SchSU04H.Content = SchMO04H.Content = SchTU04H.Content = SchWE04H.Content = SchTH04H.Content = SchFR04H.Content = SchSA04H.Content = "C";
            }
            else
            {
                Sch04H.Content = "N";
                SchSU04H.Content = SchMO04H.Content = SchTU04H.Content = SchWE04H.Content = SchTH04H.Content = SchFR04H.Content = SchSA04H.Content = "N";
            }
        }

        /// <summary>
        /// Runs the same cycle for column 05.
        /// </summary>
        private void Sch05H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ResetSch_DayHour(Sch05H.Name, Sch05H.Content.ToString());
            if (String.Compare(Sch05H.Content.ToString(), "N") == 0 || String.IsNullOrEmpty(Sch05H.Content.ToString()))
            {
                Sch05H.Content = "M";
                SchSU05H.Content = SchMO05H.Content = SchTU05H.Content = SchWE05H.Content = SchTH05H.Content = SchFR05H.Content = SchSA05H.Content = "M";
            }
            else if (String.Compare(Sch05H.Content.ToString(), "M") == 0)
            {
                Sch05H.Content = "C";
                SchSU05H.Content = SchMO05H.Content = SchTU05H.Content = SchWE05H.Content = SchTH05H.Content = SchFR05H.Content = SchSA05H.Content = "C";
            }
            else
            {
                Sch05H.Content = "N";
                // Any text other than blank, N or M ends here, so an unexpected value in Sch05H is
                // replaced by N on the next click.
                SchSU05H.Content = SchMO05H.Content = SchTU05H.Content = SchWE05H.Content = SchTH05H.Content = SchFR05H.Content = SchSA05H.Content = "N";
            }
        }

        /// <summary>
        /// Runs the same cycle for column 06.
        /// </summary>
        private void Sch06H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ResetSch_DayHour(Sch06H.Name, Sch06H.Content.ToString());
            if (String.Compare(Sch06H.Content.ToString(), "N") == 0 || String.IsNullOrEmpty(Sch06H.Content.ToString()))
            {
                Sch06H.Content = "M";
                // The individual day cells are overwritten whatever they showed before, so any
                // value set on one day of this hour is replaced by the header's value.
                SchSU06H.Content = SchMO06H.Content = SchTU06H.Content = SchWE06H.Content = SchTH06H.Content = SchFR06H.Content = SchSA06H.Content = "M";
            }
            else if (String.Compare(Sch06H.Content.ToString(), "M") == 0)
            {
                Sch06H.Content = "C";
                SchSU06H.Content = SchMO06H.Content = SchTU06H.Content = SchWE06H.Content = SchTH06H.Content = SchFR06H.Content = SchSA06H.Content = "C";
            }
            else
            {
                Sch06H.Content = "N";
                SchSU06H.Content = SchMO06H.Content = SchTU06H.Content = SchWE06H.Content = SchTH06H.Content = SchFR06H.Content = SchSA06H.Content = "N";
            }
        }

        /// <summary>
        /// Runs the same cycle for column 07.
        /// </summary>
        private void Sch07H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ResetSch_DayHour(Sch07H.Name, Sch07H.Content.ToString());
            // Content.ToString() is called up to three times across the tests. Each call reads the
            // header as it stands after ResetSch_DayHour has run.
            if (String.Compare(Sch07H.Content.ToString(), "N") == 0 || String.IsNullOrEmpty(Sch07H.Content.ToString()))
            {
                Sch07H.Content = "M";
                SchSU07H.Content = SchMO07H.Content = SchTU07H.Content = SchWE07H.Content = SchTH07H.Content = SchFR07H.Content = SchSA07H.Content = "M";
            }
            else if (String.Compare(Sch07H.Content.ToString(), "M") == 0)
            {
                Sch07H.Content = "C";
                SchSU07H.Content = SchMO07H.Content = SchTU07H.Content = SchWE07H.Content = SchTH07H.Content = SchFR07H.Content = SchSA07H.Content = "C";
            }
            else
            {
                Sch07H.Content = "N";
                SchSU07H.Content = SchMO07H.Content = SchTU07H.Content = SchWE07H.Content = SchTH07H.Content = SchFR07H.Content = SchSA07H.Content = "N";
            }
        }

        /// <summary>
        /// Runs the same cycle for column 08.
        /// </summary>
        private void Sch08H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ResetSch_DayHour(Sch08H.Name, Sch08H.Content.ToString());
            if (String.Compare(Sch08H.Content.ToString(), "N") == 0 || String.IsNullOrEmpty(Sch08H.Content.ToString()))
            {
                Sch08H.Content = "M";
                SchSU08H.Content = SchMO08H.Content = SchTU08H.Content = SchWE08H.Content = SchTH08H.Content = SchFR08H.Content = SchSA08H.Content = "M";
            }
            else if (String.Compare(Sch08H.Content.ToString(), "M") == 0)
            {
                // M moves to C for the 08 header, and the next line copies it to all seven days.
                Sch08H.Content = "C";
                SchSU08H.Content = SchMO08H.Content = SchTU08H.Content = SchWE08H.Content = SchTH08H.Content = SchFR08H.Content = SchSA08H.Content = "C";
            }
            else
            {
                Sch08H.Content = "N";
                SchSU08H.Content = SchMO08H.Content = SchTU08H.Content = SchWE08H.Content = SchTH08H.Content = SchFR08H.Content = SchSA08H.Content = "N";
            }
        }

        /// <summary>
        /// Runs the same cycle for column 09.
        /// </summary>
        private void Sch09H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ResetSch_DayHour(Sch09H.Name, Sch09H.Content.ToString());
            if (String.Compare(Sch09H.Content.ToString(), "N") == 0 || String.IsNullOrEmpty(Sch09H.Content.ToString()))
            {
                Sch09H.Content = "M";
                SchSU09H.Content = SchMO09H.Content = SchTU09H.Content = SchWE09H.Content = SchTH09H.Content = SchFR09H.Content = SchSA09H.Content = "M";
            }
            else if (String.Compare(Sch09H.Content.ToString(), "M") == 0)
            {
                Sch09H.Content = "C";
                SchSU09H.Content = SchMO09H.Content = SchTU09H.Content = SchWE09H.Content = SchTH09H.Content = SchFR09H.Content = SchSA09H.Content = "C";
            }
            else
            {
                // From C, or from any unrecognised text, the 09 column returns to N, the start of
                // the cycle.
                Sch09H.Content = "N";
                SchSU09H.Content = SchMO09H.Content = SchTU09H.Content = SchWE09H.Content = SchTH09H.Content = SchFR09H.Content = SchSA09H.Content = "N";
            }
        }

        /// <summary>
        /// Runs the same cycle for column 10.
        /// </summary>
        private void Sch10H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ResetSch_DayHour(Sch10H.Name, Sch10H.Content.ToString());
            if (String.Compare(Sch10H.Content.ToString(), "N") == 0 || String.IsNullOrEmpty(Sch10H.Content.ToString()))
            {
                Sch10H.Content = "M";
                // All seven day cells get "M", so a first click on a blank 10 header fills the
                // whole column with M.
                SchSU10H.Content = SchMO10H.Content = SchTU10H.Content = SchWE10H.Content = SchTH10H.Content = SchFR10H.Content = SchSA10H.Content = "M";
            }
            else if (String.Compare(Sch10H.Content.ToString(), "M") == 0)
            {
                Sch10H.Content = "C";
                SchSU10H.Content = SchMO10H.Content = SchTU10H.Content = SchWE10H.Content = SchTH10H.Content = SchFR10H.Content = SchSA10H.Content = "C";
            }
            else
            {
                Sch10H.Content = "N";
                SchSU10H.Content = SchMO10H.Content = SchTU10H.Content = SchWE10H.Content = SchTH10H.Content = SchFR10H.Content = SchSA10H.Content = "N";
            }
        }

        /// <summary>
        /// Runs the same cycle for column 11, the last of the hour handlers here.
        /// </summary>
        private void Sch11H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // As in the other handlers, ResetSch_DayHour gets the header's name and its content
            // from before the click.
            ResetSch_DayHour(Sch11H.Name, Sch11H.Content.ToString());
            if (String.Compare(Sch11H.Content.ToString(), "N") == 0 || String.IsNullOrEmpty(Sch11H.Content.ToString()))
            {
                Sch11H.Content = "M";
                SchSU11H.Content = SchMO11H.Content = SchTU11H.Content = SchWE11H.Content = SchTH11H.Content = SchFR11H.Content = SchSA11H.Content = "M";
            }
            else if (String.Compare(Sch11H.Content.ToString(), "M") == 0)
            {
                Sch11H.Content = "C";
                SchSU11H.Content = SchMO11H.Content = SchTU11H.Content = SchWE11H.Content = SchTH11H.Content = SchFR11H.Content = SchSA11H.Content = "C";
            }
            else
            {
                Sch11H.Content = "N";
                // The final branch rewrites the header and all seven 11 cells to N, completing the
                // cycle for this column.
                SchSU11H.Content = SchMO11H.Content = SchTU11H.Content = SchWE11H.Content = SchTH11H.Content = SchFR11H.Content = SchSA11H.Content = "N";
            }
        }
    }
}
