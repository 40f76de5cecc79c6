/*
 * Each handler here responds to a left mouse button press on one schedule cell and moves that
 * cell's Content one step around a fixed three-state cycle: "N" becomes "M", "M" becomes "C", and
 * anything else, including "C", becomes "N". The handlers share no fields with each other; the
 * only state is the Content of the control each one names, so the label a cell shows is also what
 * its next click reads. Every handler ignores sender and e and touches only the control named in
 * its body, so which cell changes depends on how the markup wires events to methods. Three clicks
 * on a cell that shows "N" bring it back to "N".
 */
using System;
using System.Windows;
using System.Windows.Input;

using System.Xml.Xsl;
using System.Xml.XPath;


namespace FenvaTor
{
    /// <summary>
    /// Schedule.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Schedule : Window
    {
        /// <summary>
        /// Content is turned into text with ToString before each comparison, so a cell needs a
        /// non-null Content before its first click; a null Content throws a NullReferenceException
        /// at the ToString call instead of resetting.
        /// </summary>
        private void SchMO01H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The else-if chain makes each click advance exactly one step. With separate if
            // statements, a cell at "N" would be set to "M" and then, within the same click,
            // matched by the second test and set to "C".
            if (String.Compare(SchMO01H.Content.ToString(), "N") == 0) SchMO01H.Content = "M";
            else if (String.Compare(SchMO01H.Content.ToString(), "M") == 0) SchMO01H.Content = "C";
            else SchMO01H.Content = "N";
        }

        /// <summary>
        /// The two-argument String.Compare is case-sensitive, so a Content of "n" or "m" matches
        /// neither branch and falls through to "N". For example, "m" becomes "N", not "C".
        /// </summary>
        private void SchMO02H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Trace for Content "M": the first Compare returns nonzero, the second returns 0, and
            // the cell becomes "C". The next click sees "C", fails both tests and writes "N".
            if (String.Compare(SchMO02H.Content.ToString(), "N") == 0) SchMO02H.Content = "M";
            else if (String.Compare(SchMO02H.Content.ToString(), "M") == 0) SchMO02H.Content = "C";
            else SchMO02H.Content = "N";
        }

        /// <summary>
        /// Any label other than the three known letters, such as a longer word set from elsewhere,
        /// becomes "N" on the next click, so the cycle always returns to its starting state.
        /// </summary>
        private void SchMO03H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchMO03H.Content.ToString(), "N") == 0) SchMO03H.Content = "M";
            else if (String.Compare(SchMO03H.Content.ToString(), "M") == 0) SchMO03H.Content = "C";
            else SchMO03H.Content = "N";
        }
        /// <summary>
        /// Each assignment stores a plain string, so later ToString calls return that same string
        /// and the comparisons against single-letter literals stay exact.
        /// </summary>
        private void SchMO04H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchMO04H.Content.ToString(), "N") == 0) SchMO04H.Content = "M";
            else if (String.Compare(SchMO04H.Content.ToString(), "M") == 0) SchMO04H.Content = "C";
            else SchMO04H.Content = "N";
        }
        /// <summary>
        /// If the cell's first Content is a non-string object, ToString gives that object's text.
        /// Unless that text is exactly "N" or "M", the first click resets the cell to "N".
        /// </summary>
        private void SchMO05H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchMO05H.Content.ToString(), "N") == 0) SchMO05H.Content = "M";
            else if (String.Compare(SchMO05H.Content.ToString(), "M") == 0) SchMO05H.Content = "C";
            else SchMO05H.Content = "N";
        }
        /// <summary>
        /// The sender argument is not read. If this method were attached to another control's
        /// event, a click on that control would still change SchMO06H.
        /// </summary>
        private void SchMO06H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchMO06H.Content.ToString(), "N") == 0) SchMO06H.Content = "M";
            else if (String.Compare(SchMO06H.Content.ToString(), "M") == 0) SchMO06H.Content = "C";
            else SchMO06H.Content = "N";
        }
        /// <summary>
        /// On a cell that is not "N", ToString runs twice per click, once for each comparison. The
        /// second call sees the same Content because nothing is assigned before the else-if test.
        /// </summary>
        private void SchMO07H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchMO07H.Content.ToString(), "N") == 0) SchMO07H.Content = "M";
            else if (String.Compare(SchMO07H.Content.ToString(), "M") == 0) SchMO07H.Content = "C";
            else SchMO07H.Content = "N";
        }
        /// <summary>
        /// The cycle length is three, so after k clicks from "N" the label is entry (k mod 3) of N,
        /// M, C. For example, seven clicks from "N" give 7 mod 3 = 1, which is "M".
        /// </summary>
        private void SchMO08H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchMO08H.Content.ToString(), "N") == 0) SchMO08H.Content = "M";
            else if (String.Compare(SchMO08H.Content.ToString(), "M") == 0) SchMO08H.Content = "C";
            else SchMO08H.Content = "N";
        }
        /// <summary>
        /// Only the exact value "N" moves the cell to "M". That is the only way into the "M" and
        /// "C" states, so any unknown label is reset to "N" before the cell can reach them.
        /// </summary>
        private void SchMO09H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchMO09H.Content.ToString(), "N") == 0) SchMO09H.Content = "M";
            else if (String.Compare(SchMO09H.Content.ToString(), "M") == 0) SchMO09H.Content = "C";
            else SchMO09H.Content = "N";
        }
        /// <summary>
        /// String.Compare returns zero only on equality, and its sign is never used here, so the
        /// ordering between labels plays no part; only equal or not equal matters.
        /// </summary>
        private void SchMO10H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchMO10H.Content.ToString(), "N") == 0) SchMO10H.Content = "M";
            else if (String.Compare(SchMO10H.Content.ToString(), "M") == 0) SchMO10H.Content = "C";
            else SchMO10H.Content = "N";
        }
        /// <summary>
        /// Nothing here stores the label anywhere else. Code that reads the schedule must take it
        /// from this control's Content, which after any click holds "N", "M" or "C".
        /// </summary>
        private void SchMO11H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchMO11H.Content.ToString(), "N") == 0) SchMO11H.Content = "M";
            else if (String.Compare(SchMO11H.Content.ToString(), "M") == 0) SchMO11H.Content = "C";
            else SchMO11H.Content = "N";
        }
        /// <summary>
        /// A double click arrives as two separate left-button-down events, so a quick double click
        /// moves this cell two steps, for example from "N" to "C".
        /// </summary>
        private void SchMO12H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchMO12H.Content.ToString(), "N") == 0) SchMO12H.Content = "M";
            else if (String.Compare(SchMO12H.Content.ToString(), "M") == 0) SchMO12H.Content = "C";
            else SchMO12H.Content = "N";
        }
        /// <summary>
        /// The handler does not check e.ClickCount or modifier keys, so a press with Shift or Ctrl
        /// held gives the same single-step advance.
        /// </summary>
        private void SchMO13H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchMO13H.Content.ToString(), "N") == 0) SchMO13H.Content = "M";
            else if (String.Compare(SchMO13H.Content.ToString(), "M") == 0) SchMO13H.Content = "C";
            else SchMO13H.Content = "N";
        }
        /// <summary>
        /// Only the left-button event is wired to this method; a right-button press raises a
        /// different event and does not change the label.
        /// </summary>
        private void SchMO14H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchMO14H.Content.ToString(), "N") == 0) SchMO14H.Content = "M";
            else if (String.Compare(SchMO14H.Content.ToString(), "M") == 0) SchMO14H.Content = "C";
            else SchMO14H.Content = "N";
        }
        /// <summary>
        /// Trace from "C": neither comparison returns 0, so control reaches the final else and the
        /// cell returns to "N", which closes the loop.
        /// </summary>
        private void SchMO15H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchMO15H.Content.ToString(), "N") == 0) SchMO15H.Content = "M";
            else if (String.Compare(SchMO15H.Content.ToString(), "M") == 0) SchMO15H.Content = "C";
            else SchMO15H.Content = "N";
        }
        private void SchMO16H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchMO16H.Content.ToString(), "N") == 0) SchMO16H.Content = "M";
            else if (String.Compare(SchMO16H.Content.ToString(), "M") == 0) SchMO16H.Content = "C";
            else SchMO16H.Content = "N";
        }
        private void SchMO17H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchMO17H.Content.ToString(), "N") == 0) SchMO17H.Content = "M";
            else if (String.Compare(SchMO17H.Content.ToString(), "M") == 0) SchMO17H.Content = "C";
            else SchMO17H.Content = "N";
        }
        /// <summary>
        /// The three labels are distinct, so no two branches can match the same value. The order of
        /// the tests changes only how many comparisons run, not the outcome.
        /// </summary>
        private void SchMO18H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchMO18H.Content.ToString(), "N") == 0) SchMO18H.Content = "M";
            else if (String.Compare(SchMO18H.Content.ToString(), "M") == 0) SchMO18H.Content = "C";
            else SchMO18H.Content = "N";
        }
        private void SchMO19H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchMO19H.Content.ToString(), "N") == 0) SchMO19H.Content = "M";
            else if (String.Compare(SchMO19H.Content.ToString(), "M") == 0) SchMO19H.Content = "C";
            else SchMO19H.Content = "N";
        }
        /// <summary>
        /// A cell at "N" takes one comparison per click; a cell at "M", or at any other label,
        /// takes two before its assignment.
        /// </summary>
        private void SchMO20H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchMO20H.Content.ToString(), "N") == 0) SchMO20H.Content = "M";
            else if (String.Compare(SchMO20H.Content.ToString(), "M") == 0) SchMO20H.Content = "C";
            else SchMO20H.Content = "N";
        }
        private void SchMO21H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchMO21H.Content.ToString(), "N") == 0) SchMO21H.Content = "M";
            else if (String.Compare(SchMO21H.Content.ToString(), "M") == 0) SchMO21H.Content = "C";
            else SchMO21H.Content = "N";
        }
        private void SchMO22H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchMO22H.Content.ToString(), "N") == 0) SchMO22H.Content = "M";
            else if (String.Compare(SchMO22H.Content.ToString(), "M") == 0) SchMO22H.Content = "C";
            else SchMO22H.Content = "N";
        }
        /// <summary>
        /// SchMO23H is the last of the SchMO row. Like its neighbours, it changes only its own
        /// Content and does not move focus or selection to another cell.
        /// </summary>
        private void SchMO23H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchMO23H.Content.ToString(), "N") == 0) SchMO23H.Content = "M";
            else if (String.Compare(SchMO23H.Content.ToString(), "M") == 0) SchMO23H.Content = "C";
            else SchMO23H.Content = "N";
        }

        /// <summary>
        /// The SchTU group starts at index 00 and follows the same three-state rule; this handler
        /// reads and writes only SchTU00H.
        /// </summary>
        private void SchTU00H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTU00H.Content.ToString(), "N") == 0) SchTU00H.Content = "M";
            else if (String.Compare(SchTU00H.Content.ToString(), "M") == 0) SchTU00H.Content = "C";
            else SchTU00H.Content = "N";
        }

        private void SchTU01H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTU01H.Content.ToString(), "N") == 0) SchTU01H.Content = "M";
            else if (String.Compare(SchTU01H.Content.ToString(), "M") == 0) SchTU01H.Content = "C";
            else SchTU01H.Content = "N";
        }
        /// <summary>
        /// Setting Content replaces the previous string outright. The click changes no other
        /// property of the control, such as its colour or tooltip.
        /// </summary>
        private void SchTU02H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTU02H.Content.ToString(), "N") == 0) SchTU02H.Content = "M";
            else if (String.Compare(SchTU02H.Content.ToString(), "M") == 0) SchTU02H.Content = "C";
            else SchTU02H.Content = "N";
        }
        private void SchTU03H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTU03H.Content.ToString(), "N") == 0) SchTU03H.Content = "M";
            else if (String.Compare(SchTU03H.Content.ToString(), "M") == 0) SchTU03H.Content = "C";
            else SchTU03H.Content = "N";
        }
        private void SchTU04H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTU04H.Content.ToString(), "N") == 0) SchTU04H.Content = "M";
            else if (String.Compare(SchTU04H.Content.ToString(), "M") == 0) SchTU04H.Content = "C";
            else SchTU04H.Content = "N";
        }
        private void SchTU05H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTU05H.Content.ToString(), "N") == 0) SchTU05H.Content = "M";
            else if (String.Compare(SchTU05H.Content.ToString(), "M") == 0) SchTU05H.Content = "C";
            else SchTU05H.Content = "N";
        }
        /// <summary>
        /// The test is an exact match on "N", so a Content with surrounding whitespace, such as "
        /// N", does not advance to "M" but is reset to "N".
        /// </summary>
        private void SchTU06H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTU06H.Content.ToString(), "N") == 0) SchTU06H.Content = "M";
            else if (String.Compare(SchTU06H.Content.ToString(), "M") == 0) SchTU06H.Content = "C";
            else SchTU06H.Content = "N";
        }
        private void SchTU07H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTU07H.Content.ToString(), "N") == 0) SchTU07H.Content = "M";
            else if (String.Compare(SchTU07H.Content.ToString(), "M") == 0) SchTU07H.Content = "C";
            else SchTU07H.Content = "N";
        }
        private void SchTU08H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTU08H.Content.ToString(), "N") == 0) SchTU08H.Content = "M";
            else if (String.Compare(SchTU08H.Content.ToString(), "M") == 0) SchTU08H.Content = "C";
            else SchTU08H.Content = "N";
        }
        private void SchTU09H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTU09H.Content.ToString(), "N") == 0) SchTU09H.Content = "M";
            else if (String.Compare(SchTU09H.Content.ToString(), "M") == 0) SchTU09H.Content = "C";
            else SchTU09H.Content = "N";
        }
        /// <summary>
        /// Four clicks from "M" go M to C, C to N, N to M and M to C, ending on "C", since 4 mod 3
        /// = 1 step past "M".
        /// </summary>
        private void SchTU10H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTU10H.Content.ToString(), "N") == 0) SchTU10H.Content = "M";
            else if (String.Compare(SchTU10H.Content.ToString(), "M") == 0) SchTU10H.Content = "C";
            else SchTU10H.Content = "N";
        }
        private void SchTU11H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTU11H.Content.ToString(), "N") == 0) SchTU11H.Content = "M";
            else if (String.Compare(SchTU11H.Content.ToString(), "M") == 0) SchTU11H.Content = "C";
            else SchTU11H.Content = "N";
        }
        private void SchTU12H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTU12H.Content.ToString(), "N") == 0) SchTU12H.Content = "M";
            else if (String.Compare(SchTU12H.Content.ToString(), "M") == 0) SchTU12H.Content = "C";
            else SchTU12H.Content = "N";
        }
        private void SchTU13H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTU13H.Content.ToString(), "N") == 0) SchTU13H.Content = "M";
            else if (String.Compare(SchTU13H.Content.ToString(), "M") == 0) SchTU13H.Content = "C";
            else SchTU13H.Content = "N";
        }
        /// <summary>
        /// The assignment happens synchronously inside the handler, so reading the cell right after
        /// a click shows the new label.
        /// </summary>
        private void SchTU14H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTU14H.Content.ToString(), "N") == 0) SchTU14H.Content = "M";
            else if (String.Compare(SchTU14H.Content.ToString(), "M") == 0) SchTU14H.Content = "C";
            else SchTU14H.Content = "N";
        }
        private void SchTU15H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTU15H.Content.ToString(), "N") == 0) SchTU15H.Content = "M";
            else if (String.Compare(SchTU15H.Content.ToString(), "M") == 0) SchTU15H.Content = "C";
            else SchTU15H.Content = "N";
        }
        private void SchTU16H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTU16H.Content.ToString(), "N") == 0) SchTU16H.Content = "M";
            else if (String.Compare(SchTU16H.Content.ToString(), "M") == 0) SchTU16H.Content = "C";
            else SchTU16H.Content = "N";
        }
        private void SchTU17H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTU17H.Content.ToString(), "N") == 0) SchTU17H.Content = "M";
            else if (String.Compare(SchTU17H.Content.ToString(), "M") == 0) SchTU17H.Content = "C";
            else SchTU17H.Content = "N";
        }
        /// <summary>
        /// The cycle only moves forward. Going back from "C" to "M" takes two more clicks, passing
        /// through "N".
        /// </summary>
        private void SchTU18H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTU18H.Content.ToString(), "N") == 0) SchTU18H.Content = "M";
            else if (String.Compare(SchTU18H.Content.ToString(), "M") == 0) SchTU18H.Content = "C";
            else SchTU18H.Content = "N";
        }
        private void SchTU19H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTU19H.Content.ToString(), "N") == 0) SchTU19H.Content = "M";
            else if (String.Compare(SchTU19H.Content.ToString(), "M") == 0) SchTU19H.Content = "C";
            else SchTU19H.Content = "N";
        }
        private void SchTU20H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTU20H.Content.ToString(), "N") == 0) SchTU20H.Content = "M";
            else if (String.Compare(SchTU20H.Content.ToString(), "M") == 0) SchTU20H.Content = "C";
            else SchTU20H.Content = "N";
        }
        private void SchTU21H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTU21H.Content.ToString(), "N") == 0) SchTU21H.Content = "M";
            else if (String.Compare(SchTU21H.Content.ToString(), "M") == 0) SchTU21H.Content = "C";
            else SchTU21H.Content = "N";
        }
        private void SchTU22H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTU22H.Content.ToString(), "N") == 0) SchTU22H.Content = "M";
            else if (String.Compare(SchTU22H.Content.ToString(), "M") == 0) SchTU22H.Content = "C";
            else SchTU22H.Content = "N";
        }
        /// <summary>
        /// SchTU23H is the last of the SchTU group; the next group starts again at index 00.
        /// </summary>
        private void SchTU23H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTU23H.Content.ToString(), "N") == 0) SchTU23H.Content = "M";
            else if (String.Compare(SchTU23H.Content.ToString(), "M") == 0) SchTU23H.Content = "C";
            else SchTU23H.Content = "N";
        }

        /// <summary>
        /// The SchWE group matches the SchTU group one for one, from index 00 through 23, with the
        /// same transitions and no shared counter between cells.
        /// </summary>
        private void SchWE00H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchWE00H.Content.ToString(), "N") == 0) SchWE00H.Content = "M";
            else if (String.Compare(SchWE00H.Content.ToString(), "M") == 0) SchWE00H.Content = "C";
            else SchWE00H.Content = "N";
        }

        private void SchWE01H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchWE01H.Content.ToString(), "N") == 0) SchWE01H.Content = "M";
            else if (String.Compare(SchWE01H.Content.ToString(), "M") == 0) SchWE01H.Content = "C";
            else SchWE01H.Content = "N";
        }
        private void SchWE02H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchWE02H.Content.ToString(), "N") == 0) SchWE02H.Content = "M";
            else if (String.Compare(SchWE02H.Content.ToString(), "M") == 0) SchWE02H.Content = "C";
            else SchWE02H.Content = "N";
        }
        private void SchWE03H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchWE03H.Content.ToString(), "N") == 0) SchWE03H.Content = "M";
            else if (String.Compare(SchWE03H.Content.ToString(), "M") == 0) SchWE03H.Content = "C";
            else SchWE03H.Content = "N";
        }
        private void SchWE04H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchWE04H.Content.ToString(), "N") == 0) SchWE04H.Content = "M";
            else if (String.Compare(SchWE04H.Content.ToString(), "M") == 0) SchWE04H.Content = "C";
            else SchWE04H.Content = "N";
        }
        /// <summary>
        /// Cells never affect each other: clicking SchWE05H changes only SchWE05H, even when a
        /// neighbouring cell holds the same label.
        /// </summary>
        private void SchWE05H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchWE05H.Content.ToString(), "N") == 0) SchWE05H.Content = "M";
            else if (String.Compare(SchWE05H.Content.ToString(), "M") == 0) SchWE05H.Content = "C";
            else SchWE05H.Content = "N";
        }
        private void SchWE06H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchWE06H.Content.ToString(), "N") == 0) SchWE06H.Content = "M";
            else if (String.Compare(SchWE06H.Content.ToString(), "M") == 0) SchWE06H.Content = "C";
            else SchWE06H.Content = "N";
        }
        private void SchWE07H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchWE07H.Content.ToString(), "N") == 0) SchWE07H.Content = "M";
            else if (String.Compare(SchWE07H.Content.ToString(), "M") == 0) SchWE07H.Content = "C";
            else SchWE07H.Content = "N";
        }
        private void SchWE08H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchWE08H.Content.ToString(), "N") == 0) SchWE08H.Content = "M";
            else if (String.Compare(SchWE08H.Content.ToString(), "M") == 0) SchWE08H.Content = "C";
            else SchWE08H.Content = "N";
        }
        private void SchWE09H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchWE09H.Content.ToString(), "N") == 0) SchWE09H.Content = "M";
            else if (String.Compare(SchWE09H.Content.ToString(), "M") == 0) SchWE09H.Content = "C";
            else SchWE09H.Content = "N";
        }
        /// <summary>
        /// If other code sets this cell's Content to "C" directly, the next click resets it to "N",
        /// just as if the user had reached "C" by clicking.
        /// </summary>
        private void SchWE10H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchWE10H.Content.ToString(), "N") == 0) SchWE10H.Content = "M";
            else if (String.Compare(SchWE10H.Content.ToString(), "M") == 0) SchWE10H.Content = "C";
            else SchWE10H.Content = "N";
        }
        private void SchWE11H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchWE11H.Content.ToString(), "N") == 0) SchWE11H.Content = "M";
            else if (String.Compare(SchWE11H.Content.ToString(), "M") == 0) SchWE11H.Content = "C";
            else SchWE11H.Content = "N";
        }
        private void SchWE12H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchWE12H.Content.ToString(), "N") == 0) SchWE12H.Content = "M";
            else if (String.Compare(SchWE12H.Content.ToString(), "M") == 0) SchWE12H.Content = "C";
            else SchWE12H.Content = "N";
        }
        private void SchWE13H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchWE13H.Content.ToString(), "N") == 0) SchWE13H.Content = "M";
            else if (String.Compare(SchWE13H.Content.ToString(), "M") == 0) SchWE13H.Content = "C";
            else SchWE13H.Content = "N";
        }
        private void SchWE14H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchWE14H.Content.ToString(), "N") == 0) SchWE14H.Content = "M";
            else if (String.Compare(SchWE14H.Content.ToString(), "M") == 0) SchWE14H.Content = "C";
            else SchWE14H.Content = "N";
        }
        private void SchWE15H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchWE15H.Content.ToString(), "N") == 0) SchWE15H.Content = "M";
            else if (String.Compare(SchWE15H.Content.ToString(), "M") == 0) SchWE15H.Content = "C";
            else SchWE15H.Content = "N";
        }
        private void SchWE16H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchWE16H.Content.ToString(), "N") == 0) SchWE16H.Content = "M";
            else if (String.Compare(SchWE16H.Content.ToString(), "M") == 0) SchWE16H.Content = "C";
            else SchWE16H.Content = "N";
        }
        private void SchWE17H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchWE17H.Content.ToString(), "N") == 0) SchWE17H.Content = "M";
            else if (String.Compare(SchWE17H.Content.ToString(), "M") == 0) SchWE17H.Content = "C";
            else SchWE17H.Content = "N";
        }
        private void SchWE18H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchWE18H.Content.ToString(), "N") == 0) SchWE18H.Content = "M";
            else if (String.Compare(SchWE18H.Content.ToString(), "M") == 0) SchWE18H.Content = "C";
            else SchWE18H.Content = "N";
        }
        private void SchWE19H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchWE19H.Content.ToString(), "N") == 0) SchWE19H.Content = "M";
            else if (String.Compare(SchWE19H.Content.ToString(), "M") == 0) SchWE19H.Content = "C";
            else SchWE19H.Content = "N";
        }
        private void SchWE20H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchWE20H.Content.ToString(), "N") == 0) SchWE20H.Content = "M";
            else if (String.Compare(SchWE20H.Content.ToString(), "M") == 0) SchWE20H.Content = "C";
            else SchWE20H.Content = "N";
        }
        private void SchWE21H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchWE21H.Content.ToString(), "N") == 0) SchWE21H.Content = "M";
            else if (String.Compare(SchWE21H.Content.ToString(), "M") == 0) SchWE21H.Content = "C";
            else SchWE21H.Content = "N";
        }
        private void SchWE22H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchWE22H.Content.ToString(), "N") == 0) SchWE22H.Content = "M";
            else if (String.Compare(SchWE22H.Content.ToString(), "M") == 0) SchWE22H.Content = "C";
            else SchWE22H.Content = "N";
        }
        /// <summary>
        /// SchWE23H is the last of the SchWE group, and its transitions match the rest.
        /// </summary>
        private void SchWE23H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchWE23H.Content.ToString(), "N") == 0) SchWE23H.Content = "M";
            else if (String.Compare(SchWE23H.Content.ToString(), "M") == 0) SchWE23H.Content = "C";
            else SchWE23H.Content = "N";
        }

        /// <summary>
        /// SchTH00H starts the SchTH group, which uses the same N, M, C cycle, each handler on its
        /// own Content.
        /// </summary>
        private void SchTH00H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTH00H.Content.ToString(), "N") == 0) SchTH00H.Content = "M";
            else if (String.Compare(SchTH00H.Content.ToString(), "M") == 0) SchTH00H.Content = "C";
            else SchTH00H.Content = "N";
        }

        private void SchTH01H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTH01H.Content.ToString(), "N") == 0) SchTH01H.Content = "M";
            else if (String.Compare(SchTH01H.Content.ToString(), "M") == 0) SchTH01H.Content = "C";
            else SchTH01H.Content = "N";
        }
        private void SchTH02H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTH02H.Content.ToString(), "N") == 0) SchTH02H.Content = "M";
            else if (String.Compare(SchTH02H.Content.ToString(), "M") == 0) SchTH02H.Content = "C";
            else SchTH02H.Content = "N";
        }
        private void SchTH03H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTH03H.Content.ToString(), "N") == 0) SchTH03H.Content = "M";
            else if (String.Compare(SchTH03H.Content.ToString(), "M") == 0) SchTH03H.Content = "C";
            else SchTH03H.Content = "N";
        }
        /// <summary>
        /// Trace for SchTH04H starting at "N": the first click gives "M", the second "C" and the
        /// third "N", matching the three-click period.
        /// </summary>
        private void SchTH04H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTH04H.Content.ToString(), "N") == 0) SchTH04H.Content = "M";
            else if (String.Compare(SchTH04H.Content.ToString(), "M") == 0) SchTH04H.Content = "C";
            else SchTH04H.Content = "N";
        }
        private void SchTH05H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTH05H.Content.ToString(), "N") == 0) SchTH05H.Content = "M";
            else if (String.Compare(SchTH05H.Content.ToString(), "M") == 0) SchTH05H.Content = "C";
            else SchTH05H.Content = "N";
        }
        private void SchTH06H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTH06H.Content.ToString(), "N") == 0) SchTH06H.Content = "M";
            else if (String.Compare(SchTH06H.Content.ToString(), "M") == 0) SchTH06H.Content = "C";
            else SchTH06H.Content = "N";
        }
        /// <summary>
        /// SchTH07H follows the same rule. Like every handler here it returns void, so any consumer
        /// must read the label from Content when it needs it.
        /// </summary>
        private void SchTH07H_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (String.Compare(SchTH07H.Content.ToString(), "N") == 0) SchTH07H.Content = "M";
            else if (String.Compare(SchTH07H.Content.ToString(), "M") == 0) SchTH07H.Content = "C";
            else SchTH07H.Content = "N";
        }
    }
}
