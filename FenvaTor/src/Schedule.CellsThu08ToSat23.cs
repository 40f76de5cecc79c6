/*
 * Turns left-button presses on a grid of named schedule cells into a three-state toggle. Each
 * handler reads the text of one control and moves it from N to M, from M to C, and from anything
 * else back to N. The handlers share no fields: the only state is each control's own Content, so
 * cells change independently. None of them use sender or the event arguments, and none mark the
 * event handled, so the press keeps routing as usual.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;


namespace FenvaTor
{
    /// <summary>
    /// Schedule.xaml 的互動邏輯
    /// </summary>
    public partial class Schedule : Window
    {
        /// <summary>
        /// Rotates SchTH08H through N, M and C; starting at N, successive presses give M, then C,
        /// then N again.
        /// </summary>
        private void SchTH08H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTH08H.Content.ToString(), "N") == 0)
                SchTH08H.Content = "M";
            else if (String.Compare(SchTH08H.Content.ToString(), "M") == 0)
                SchTH08H.Content = "C";
            else
                SchTH08H.Content = "N";

        }

        private void SchTH09H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Content is turned into text before each test, so a non-string value such as the
            // integer 5 compares as "5", matches neither letter and is replaced by "N".
            if (String.Compare(SchTH09H.Content.ToString(), "N") == 0)
                SchTH09H.Content = "M";
            else if (String.Compare(SchTH09H.Content.ToString(), "M") == 0)
                SchTH09H.Content = "C";
            else
                SchTH09H.Content = "N";
        }

        private void SchTH10H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // String.Compare is case-sensitive here, so a lowercase "n" is not equal to "N"; it
            // falls to the else branch and becomes "N" rather than "M".
            if (String.Compare(SchTH10H.Content.ToString(), "N") == 0)
                SchTH10H.Content = "M";
            else if (String.Compare(SchTH10H.Content.ToString(), "M") == 0)
                SchTH10H.Content = "C";
            else
                SchTH10H.Content = "N";
        }

        /// <summary>
        /// SchTH11H is named directly instead of using sender, so this method changes that one
        /// control no matter which element raised the event.
        /// </summary>
        private void SchTH11H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTH11H.Content.ToString(), "N") == 0)
                SchTH11H.Content = "M";
            else if (String.Compare(SchTH11H.Content.ToString(), "M") == 0)
                SchTH11H.Content = "C";
            else
                SchTH11H.Content = "N";
        }

        private void SchTH12H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // If Content is null, ToString throws a NullReferenceException before any branch runs,
            // and SchTH12H keeps its value.
            if (String.Compare(SchTH12H.Content.ToString(), "N") == 0)
                SchTH12H.Content = "M";
            else if (String.Compare(SchTH12H.Content.ToString(), "M") == 0)
                SchTH12H.Content = "C";
            else
                SchTH12H.Content = "N";
        }

        /// <summary>
        /// Exactly one assignment happens per press: "N" gives "M", "M" gives "C", and every other
        /// value, "C" included, gives "N".
        /// </summary>
        private void SchTH13H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTH13H.Content.ToString(), "N") == 0)
                SchTH13H.Content = "M";
            else if (String.Compare(SchTH13H.Content.ToString(), "M") == 0)
                SchTH13H.Content = "C";
            else
                SchTH13H.Content = "N";
        }

        private void SchTH14H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The else branch closes the cycle: "C" has no test of its own and lands here along
            // with any unexpected text, so "X" becomes "N" on its first press.
            if (String.Compare(SchTH14H.Content.ToString(), "N") == 0)
                SchTH14H.Content = "M";
            else if (String.Compare(SchTH14H.Content.ToString(), "M") == 0)
                SchTH14H.Content = "C";
            else
                SchTH14H.Content = "N";
        }

        /// <summary>
        /// No counter is kept; the next state comes only from the text SchTH15H shows now, so
        /// setting its Content from code moves the point where the cycle resumes.
        /// </summary>
        private void SchTH15H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTH15H.Content.ToString(), "N") == 0)
                SchTH15H.Content = "M";
            else if (String.Compare(SchTH15H.Content.ToString(), "M") == 0)
                SchTH15H.Content = "C";
            else
                SchTH15H.Content = "N";
        }

        private void SchTH16H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // On the M path ToString runs twice, once for each comparison; a string Content gives
            // the same text both times, so the second test sees what the first saw.
            if (String.Compare(SchTH16H.Content.ToString(), "N") == 0)
                SchTH16H.Content = "M";
            else if (String.Compare(SchTH16H.Content.ToString(), "M") == 0)
                SchTH16H.Content = "C";
            else
                SchTH16H.Content = "N";
        }

        /// <summary>
        /// Surrounding spaces count: " N" is not equal to "N", so a padded value becomes "N" on the
        /// first press and the normal rotation starts with the second.
        /// </summary>
        private void SchTH17H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTH17H.Content.ToString(), "N") == 0)
                SchTH17H.Content = "M";
            else if (String.Compare(SchTH17H.Content.ToString(), "M") == 0)
                SchTH17H.Content = "C";
            else
                SchTH17H.Content = "N";
        }

        private void SchTH18H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The tests exclude each other, so their order does not change the result; what
            // matters is that both letters are checked before the fallback to "N".
            if (String.Compare(SchTH18H.Content.ToString(), "N") == 0)
                SchTH18H.Content = "M";
            else if (String.Compare(SchTH18H.Content.ToString(), "M") == 0)
                SchTH18H.Content = "C";
            else
                SchTH18H.Content = "N";
        }

        /// <summary>
        /// e.Handled is left false, so the press on SchTH19H keeps routing to parent elements after
        /// the cell text has changed.
        /// </summary>
        private void SchTH19H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTH19H.Content.ToString(), "N") == 0)
                SchTH19H.Content = "M";
            else if (String.Compare(SchTH19H.Content.ToString(), "M") == 0)
                SchTH19H.Content = "C";
            else
                SchTH19H.Content = "N";
        }

        private void SchTH20H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Starting from N, M or C, three presses bring SchTH20H back to its start value; any
            // other starting text becomes N on the first press and is not produced again here.
            if (String.Compare(SchTH20H.Content.ToString(), "N") == 0)
                SchTH20H.Content = "M";
            else if (String.Compare(SchTH20H.Content.ToString(), "M") == 0)
                SchTH20H.Content = "C";
            else
                SchTH20H.Content = "N";
        }

        /// <summary>
        /// Stores plain strings in SchTH21H's Content, so later reads through ToString give back
        /// exactly "N", "M" or "C".
        /// </summary>
        private void SchTH21H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTH21H.Content.ToString(), "N") == 0)
                SchTH21H.Content = "M";
            else if (String.Compare(SchTH21H.Content.ToString(), "M") == 0)
                SchTH21H.Content = "C";
            else
                SchTH21H.Content = "N";
        }

        private void SchTH22H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a zero result counts as a match; a nonzero result, as for "C" against "N",
            // sends control on to the next test.
            if (String.Compare(SchTH22H.Content.ToString(), "N") == 0)
                SchTH22H.Content = "M";
            else if (String.Compare(SchTH22H.Content.ToString(), "M") == 0)
                SchTH22H.Content = "C";
            else
                SchTH22H.Content = "N";
        }

        /// <summary>
        /// Works only on SchTH23H and has no link to the SchFR cells, so a press here leaves
        /// SchFR00H as it was.
        /// </summary>
        private void SchTH23H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTH23H.Content.ToString(), "N") == 0)
                SchTH23H.Content = "M";
            else if (String.Compare(SchTH23H.Content.ToString(), "M") == 0)
                SchTH23H.Content = "C";
            else
                SchTH23H.Content = "N";
        }

        private void SchFR00H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Trace from "M": the first test fails, the second returns zero, SchFR00H becomes "C",
            // and the else is not reached.
            if (String.Compare(SchFR00H.Content.ToString(), "N") == 0)
                SchFR00H.Content = "M";
            else if (String.Compare(SchFR00H.Content.ToString(), "M") == 0)
                SchFR00H.Content = "C";
            else
                SchFR00H.Content = "N";
        }

        /// <summary>
        /// The change happens synchronously inside the handler, so code that reads SchFR01H.Content
        /// right after the press gets the new letter.
        /// </summary>
        private void SchFR01H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchFR01H.Content.ToString(), "N") == 0)
                SchFR01H.Content = "M";
            else if (String.Compare(SchFR01H.Content.ToString(), "M") == 0)
                SchFR01H.Content = "C";
            else
                SchFR01H.Content = "N";
        }

        private void SchFR02H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Empty text fails both tests, so an empty SchFR02H shows "N" after one press.
            if (String.Compare(SchFR02H.Content.ToString(), "N") == 0)
                SchFR02H.Content = "M";
            else if (String.Compare(SchFR02H.Content.ToString(), "M") == 0)
                SchFR02H.Content = "C";
            else
                SchFR02H.Content = "N";
        }

        /// <summary>
        /// sender is ignored, so a copy of this handler for another cell needs all three SchFR03H
        /// references replaced, or presses on the new cell would cycle this one.
        /// </summary>
        private void SchFR03H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchFR03H.Content.ToString(), "N") == 0)
                SchFR03H.Content = "M";
            else if (String.Compare(SchFR03H.Content.ToString(), "M") == 0)
                SchFR03H.Content = "C";
            else
                SchFR03H.Content = "N";
        }

        private void SchFR04H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // From "C" both tests fail and SchFR04H goes back to "N", which completes the loop N,
            // M, C.
            if (String.Compare(SchFR04H.Content.ToString(), "N") == 0)
                SchFR04H.Content = "M";
            else if (String.Compare(SchFR04H.Content.ToString(), "M") == 0)
                SchFR04H.Content = "C";
            else
                SchFR04H.Content = "N";
        }

        /// <summary>
        /// Each press moves one step and nothing is remembered between calls, so two quick presses
        /// on a cell showing N leave it at C.
        /// </summary>
        private void SchFR05H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchFR05H.Content.ToString(), "N") == 0)
                SchFR05H.Content = "M";
            else if (String.Compare(SchFR05H.Content.ToString(), "M") == 0)
                SchFR05H.Content = "C";
            else
                SchFR05H.Content = "N";
        }

        private void SchFR06H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Content is read at the moment of the press, so a value set by other code in the
            // meantime is the one the cycle advances from.
            if (String.Compare(SchFR06H.Content.ToString(), "N") == 0)
                SchFR06H.Content = "M";
            else if (String.Compare(SchFR06H.Content.ToString(), "M") == 0)
                SchFR06H.Content = "C";
            else
                SchFR06H.Content = "N";
        }

        /// <summary>
        /// Moves SchFR07H one state per press: N to M, M to C, and otherwise to N.
        /// </summary>
        private void SchFR07H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchFR07H.Content.ToString(), "N") == 0)
                SchFR07H.Content = "M";
            else if (String.Compare(SchFR07H.Content.ToString(), "M") == 0)
                SchFR07H.Content = "C";
            else
                SchFR07H.Content = "N";
        }

        private void SchFR08H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A lowercase "m" does not match "M", so instead of moving on to "C" it is reset to
            // "N".
            if (String.Compare(SchFR08H.Content.ToString(), "N") == 0)
                SchFR08H.Content = "M";
            else if (String.Compare(SchFR08H.Content.ToString(), "M") == 0)
                SchFR08H.Content = "C";
            else
                SchFR08H.Content = "N";
        }

        /// <summary>
        /// Because Content is the only state, saving or restoring SchFR09H only needs that single
        /// letter; no other field changes with it.
        /// </summary>
        private void SchFR09H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchFR09H.Content.ToString(), "N") == 0)
                SchFR09H.Content = "M";
            else if (String.Compare(SchFR09H.Content.ToString(), "M") == 0)
                SchFR09H.Content = "C";
            else
                SchFR09H.Content = "N";
        }

        private void SchFR10H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Comparing ToString results means that an object whose text is exactly "N" counts as
            // N, even if it is not a string.
            if (String.Compare(SchFR10H.Content.ToString(), "N") == 0)
                SchFR10H.Content = "M";
            else if (String.Compare(SchFR10H.Content.ToString(), "M") == 0)
                SchFR10H.Content = "C";
            else
                SchFR10H.Content = "N";
        }

        /// <summary>
        /// Same three-way rotation for SchFR11H; three presses from C give N, M and C in turn.
        /// </summary>
        private void SchFR11H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchFR11H.Content.ToString(), "N") == 0)
                SchFR11H.Content = "M";
            else if (String.Compare(SchFR11H.Content.ToString(), "M") == 0)
                SchFR11H.Content = "C";
            else
                SchFR11H.Content = "N";
        }

        private void SchFR12H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // If the first test throws because Content is null, the second test is never reached
            // and no assignment takes place.
            if (String.Compare(SchFR12H.Content.ToString(), "N") == 0)
                SchFR12H.Content = "M";
            else if (String.Compare(SchFR12H.Content.ToString(), "M") == 0)
                SchFR12H.Content = "C";
            else
                SchFR12H.Content = "N";
        }

        /// <summary>
        /// Writing Content replaces whatever object was there before, so after one press SchFR13H
        /// always holds a string, whatever it held before.
        /// </summary>
        private void SchFR13H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchFR13H.Content.ToString(), "N") == 0)
                SchFR13H.Content = "M";
            else if (String.Compare(SchFR13H.Content.ToString(), "M") == 0)
                SchFR13H.Content = "C";
            else
                SchFR13H.Content = "N";
        }

        private void SchFR14H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Trace from "N": the first comparison returns zero and SchFR14H becomes "M"; the
            // other branches are skipped.
            if (String.Compare(SchFR14H.Content.ToString(), "N") == 0)
                SchFR14H.Content = "M";
            else if (String.Compare(SchFR14H.Content.ToString(), "M") == 0)
                SchFR14H.Content = "C";
            else
                SchFR14H.Content = "N";
        }

        /// <summary>
        /// Pressing this cell changes only SchFR15H; neighbouring hours keep their letters, so each
        /// hour is set on its own.
        /// </summary>
        private void SchFR15H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchFR15H.Content.ToString(), "N") == 0)
                SchFR15H.Content = "M";
            else if (String.Compare(SchFR15H.Content.ToString(), "M") == 0)
                SchFR15H.Content = "C";
            else
                SchFR15H.Content = "N";
        }

        private void SchFR16H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A multi-letter value such as "NM" equals neither single letter, so it is reset to
            // "N".
            if (String.Compare(SchFR16H.Content.ToString(), "N") == 0)
                SchFR16H.Content = "M";
            else if (String.Compare(SchFR16H.Content.ToString(), "M") == 0)
                SchFR16H.Content = "C";
            else
                SchFR16H.Content = "N";
        }

        /// <summary>
        /// The mouse position and click count in e are not read, so where on SchFR17H the press
        /// lands makes no difference to the result.
        /// </summary>
        private void SchFR17H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchFR17H.Content.ToString(), "N") == 0)
                SchFR17H.Content = "M";
            else if (String.Compare(SchFR17H.Content.ToString(), "M") == 0)
                SchFR17H.Content = "C";
            else
                SchFR17H.Content = "N";
        }

        private void SchFR18H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The fallback makes "N" the state that any unknown value starts from, so the rotation
            // always re-enters at its first step.
            if (String.Compare(SchFR18H.Content.ToString(), "N") == 0)
                SchFR18H.Content = "M";
            else if (String.Compare(SchFR18H.Content.ToString(), "M") == 0)
                SchFR18H.Content = "C";
            else
                SchFR18H.Content = "N";
        }

        /// <summary>
        /// Advances SchFR19H once per left-button press, going from the letter it shows to the next
        /// one in N, M, C.
        /// </summary>
        private void SchFR19H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchFR19H.Content.ToString(), "N") == 0)
                SchFR19H.Content = "M";
            else if (String.Compare(SchFR19H.Content.ToString(), "M") == 0)
                SchFR19H.Content = "C";
            else
                SchFR19H.Content = "N";
        }

        private void SchFR20H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Starting from "C", the value "C" is never compared; it reaches "N" only through the
            // else branch.
            if (String.Compare(SchFR20H.Content.ToString(), "N") == 0)
                SchFR20H.Content = "M";
            else if (String.Compare(SchFR20H.Content.ToString(), "M") == 0)
                SchFR20H.Content = "C";
            else
                SchFR20H.Content = "N";
        }

        /// <summary>
        /// No guard against null Content exists, so SchFR21H needs a value before its first press
        /// for this handler to finish.
        /// </summary>
        private void SchFR21H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchFR21H.Content.ToString(), "N") == 0)
                SchFR21H.Content = "M";
            else if (String.Compare(SchFR21H.Content.ToString(), "M") == 0)
                SchFR21H.Content = "C";
            else
                SchFR21H.Content = "N";
        }

        private void SchFR22H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Four presses from N give M, C, N, M: the period is three, so the state after n
            // presses depends only on n modulo three.
            if (String.Compare(SchFR22H.Content.ToString(), "N") == 0)
                SchFR22H.Content = "M";
            else if (String.Compare(SchFR22H.Content.ToString(), "M") == 0)
                SchFR22H.Content = "C";
            else
                SchFR22H.Content = "N";
        }

        /// <summary>
        /// Last of the SchFR handlers; it touches only SchFR23H and does not carry state into
        /// SchSA00H.
        /// </summary>
        private void SchFR23H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchFR23H.Content.ToString(), "N") == 0)
                SchFR23H.Content = "M";
            else if (String.Compare(SchFR23H.Content.ToString(), "M") == 0)
                SchFR23H.Content = "C";
            else
                SchFR23H.Content = "N";
        }

        private void SchSA00H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Trace from "X": both tests fail, SchSA00H becomes "N", and a second press moves it
            // to "M".
            if (String.Compare(SchSA00H.Content.ToString(), "N") == 0)
                SchSA00H.Content = "M";
            else if (String.Compare(SchSA00H.Content.ToString(), "M") == 0)
                SchSA00H.Content = "C";
            else
                SchSA00H.Content = "N";
        }

        /// <summary>
        /// Each call does at most two comparisons and one write, so the cost per press is constant
        /// whatever the cell holds.
        /// </summary>
        private void SchSA01H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSA01H.Content.ToString(), "N") == 0)
                SchSA01H.Content = "M";
            else if (String.Compare(SchSA01H.Content.ToString(), "M") == 0)
                SchSA01H.Content = "C";
            else
                SchSA01H.Content = "N";
        }

        private void SchSA02H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // String.Compare is given the current text and a literal, so the literal letters here
            // define which values are recognised.
            if (String.Compare(SchSA02H.Content.ToString(), "N") == 0)
                SchSA02H.Content = "M";
            else if (String.Compare(SchSA02H.Content.ToString(), "M") == 0)
                SchSA02H.Content = "C";
            else
                SchSA02H.Content = "N";
        }

        /// <summary>
        /// Rotates SchSA03H; the result comes only from its current text, so presses on other cells
        /// in between do not affect it.
        /// </summary>
        private void SchSA03H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSA03H.Content.ToString(), "N") == 0)
                SchSA03H.Content = "M";
            else if (String.Compare(SchSA03H.Content.ToString(), "M") == 0)
                SchSA03H.Content = "C";
            else
                SchSA03H.Content = "N";
        }

        private void SchSA04H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A tab or newline after the letter makes the text unequal to "N" or "M", and the cell
            // falls back to "N".
            if (String.Compare(SchSA04H.Content.ToString(), "N") == 0)
                SchSA04H.Content = "M";
            else if (String.Compare(SchSA04H.Content.ToString(), "M") == 0)
                SchSA04H.Content = "C";
            else
                SchSA04H.Content = "N";
        }

        /// <summary>
        /// The event arguments are not marked handled, so any handler further along the route still
        /// receives this press on SchSA05H.
        /// </summary>
        private void SchSA05H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSA05H.Content.ToString(), "N") == 0)
                SchSA05H.Content = "M";
            else if (String.Compare(SchSA05H.Content.ToString(), "M") == 0)
                SchSA05H.Content = "C";
            else
                SchSA05H.Content = "N";
        }

        private void SchSA06H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // From "M" the first test fails and the second matches, giving "C"; only then can a
            // later press return the cell to "N".
            if (String.Compare(SchSA06H.Content.ToString(), "N") == 0)
                SchSA06H.Content = "M";
            else if (String.Compare(SchSA06H.Content.ToString(), "M") == 0)
                SchSA06H.Content = "C";
            else
                SchSA06H.Content = "N";
        }

        /// <summary>
        /// Unlike a two-state checkbox, this cell has three letters, and the code fixes their order
        /// as N, M, C.
        /// </summary>
        private void SchSA07H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSA07H.Content.ToString(), "N") == 0)
                SchSA07H.Content = "M";
            else if (String.Compare(SchSA07H.Content.ToString(), "M") == 0)
                SchSA07H.Content = "C";
            else
                SchSA07H.Content = "N";
        }

        private void SchSA08H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Reads SchSA08H twice only when the value is not "N"; when it is "N" the first match
            // ends the chain after one read.
            if (String.Compare(SchSA08H.Content.ToString(), "N") == 0)
                SchSA08H.Content = "M";
            else if (String.Compare(SchSA08H.Content.ToString(), "M") == 0)
                SchSA08H.Content = "C";
            else
                SchSA08H.Content = "N";
        }

        /// <summary>
        /// Changing the letters in this method alone would make SchSA09H cycle differently from its
        /// neighbours, because each handler holds its own copy of the mapping.
        /// </summary>
        private void SchSA09H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSA09H.Content.ToString(), "N") == 0)
                SchSA09H.Content = "M";
            else if (String.Compare(SchSA09H.Content.ToString(), "M") == 0)
                SchSA09H.Content = "C";
            else
                SchSA09H.Content = "N";
        }

        private void SchSA10H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // An uppercase "C" and any other text take the same branch, so this handler cannot
            // tell them apart.
            if (String.Compare(SchSA10H.Content.ToString(), "N") == 0)
                SchSA10H.Content = "M";
            else if (String.Compare(SchSA10H.Content.ToString(), "M") == 0)
                SchSA10H.Content = "C";
            else
                SchSA10H.Content = "N";
        }

        /// <summary>
        /// Sets SchSA11H's Content directly on the calling thread; the handler runs as the press
        /// arrives, and no work is deferred.
        /// </summary>
        private void SchSA11H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSA11H.Content.ToString(), "N") == 0)
                SchSA11H.Content = "M";
            else if (String.Compare(SchSA11H.Content.ToString(), "M") == 0)
                SchSA11H.Content = "C";
            else
                SchSA11H.Content = "N";
        }

        private void SchSA12H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Trace from "C": "C" against "N" is nonzero, "C" against "M" is nonzero, so SchSA12H
            // becomes "N".
            if (String.Compare(SchSA12H.Content.ToString(), "N") == 0)
                SchSA12H.Content = "M";
            else if (String.Compare(SchSA12H.Content.ToString(), "M") == 0)
                SchSA12H.Content = "C";
            else
                SchSA12H.Content = "N";
        }

        /// <summary>
        /// The result depends only on what SchSA13H shows, not on how it got that value, so a value
        /// set in code follows the same rules as one set by clicking.
        /// </summary>
        private void SchSA13H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSA13H.Content.ToString(), "N") == 0)
                SchSA13H.Content = "M";
            else if (String.Compare(SchSA13H.Content.ToString(), "M") == 0)
                SchSA13H.Content = "C";
            else
                SchSA13H.Content = "N";
        }

        private void SchSA14H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // If ToString on a custom Content object throws, the exception leaves this handler and
            // SchSA14H keeps its old value.
            if (String.Compare(SchSA14H.Content.ToString(), "N") == 0)
                SchSA14H.Content = "M";
            else if (String.Compare(SchSA14H.Content.ToString(), "M") == 0)
                SchSA14H.Content = "C";
            else
                SchSA14H.Content = "N";
        }

        /// <summary>
        /// Two presses from M give C and then N, so the letter after n presses from M is the entry
        /// n steps after M in N, M, C.
        /// </summary>
        private void SchSA15H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSA15H.Content.ToString(), "N") == 0)
                SchSA15H.Content = "M";
            else if (String.Compare(SchSA15H.Content.ToString(), "M") == 0)
                SchSA15H.Content = "C";
            else
                SchSA15H.Content = "N";
        }

        private void SchSA16H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The "M" test runs only after the "N" test fails, so a value can never move two steps
            // in a single press.
            if (String.Compare(SchSA16H.Content.ToString(), "N") == 0)
                SchSA16H.Content = "M";
            else if (String.Compare(SchSA16H.Content.ToString(), "M") == 0)
                SchSA16H.Content = "C";
            else
                SchSA16H.Content = "N";
        }

        /// <summary>
        /// Works only on SchSA17H; sender may be a different element, but that element is never
        /// read or changed.
        /// </summary>
        private void SchSA17H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSA17H.Content.ToString(), "N") == 0)
                SchSA17H.Content = "M";
            else if (String.Compare(SchSA17H.Content.ToString(), "M") == 0)
                SchSA17H.Content = "C";
            else
                SchSA17H.Content = "N";
        }

        private void SchSA18H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Any text longer than one character, such as "MC", matches neither test and resets
            // SchSA18H to "N".
            if (String.Compare(SchSA18H.Content.ToString(), "N") == 0)
                SchSA18H.Content = "M";
            else if (String.Compare(SchSA18H.Content.ToString(), "M") == 0)
                SchSA18H.Content = "C";
            else
                SchSA18H.Content = "N";
        }

        /// <summary>
        /// Presses on SchSA19H move it along N, M, C; a value of "C" wraps back to "N".
        /// </summary>
        private void SchSA19H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSA19H.Content.ToString(), "N") == 0)
                SchSA19H.Content = "M";
            else if (String.Compare(SchSA19H.Content.ToString(), "M") == 0)
                SchSA19H.Content = "C";
            else
                SchSA19H.Content = "N";
        }

        private void SchSA20H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A zero result from the first comparison is enough to pick "M"; the remaining tests
            // are skipped once a branch is taken.
            if (String.Compare(SchSA20H.Content.ToString(), "N") == 0)
                SchSA20H.Content = "M";
            else if (String.Compare(SchSA20H.Content.ToString(), "M") == 0)
                SchSA20H.Content = "C";
            else
                SchSA20H.Content = "N";
        }

        /// <summary>
        /// Repeated presses never leave SchSA21H with anything other than "N", "M" or "C", whatever
        /// it held at the start.
        /// </summary>
        private void SchSA21H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSA21H.Content.ToString(), "N") == 0)
                SchSA21H.Content = "M";
            else if (String.Compare(SchSA21H.Content.ToString(), "M") == 0)
                SchSA21H.Content = "C";
            else
                SchSA21H.Content = "N";
        }

        private void SchSA22H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // From "N" one press gives "M"; from that "M" the next press gives "C"; from that "C"
            // the third gives "N" again.
            if (String.Compare(SchSA22H.Content.ToString(), "N") == 0)
                SchSA22H.Content = "M";
            else if (String.Compare(SchSA22H.Content.ToString(), "M") == 0)
                SchSA22H.Content = "C";
            else
                SchSA22H.Content = "N";
        }

        /// <summary>
        /// Last cell in the sequence; it follows the same rotation and affects only SchSA23H, so
        /// presses here change no other hour.
        /// </summary>
        private void SchSA23H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchSA23H.Content.ToString(), "N") == 0)
                SchSA23H.Content = "M";
            else if (String.Compare(SchSA23H.Content.ToString(), "M") == 0)
                SchSA23H.Content = "C";
            else
                SchSA23H.Content = "N";
        }
    }
}
