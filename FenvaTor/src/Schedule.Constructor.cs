/*
 * Builds the Schedule window's starting display from shared static state. It first loads the XAML,
 * then merges one string resource dictionary picked by the LanguageDict setting. It then selects
 * an entry in MDTIME from StructVendor.G1.cmd4.posttime and turns the character string
 * StructVendor.G4.strSchdule into the Content of 168 controls. The string is read as seven runs of
 * 24 characters, one run for each name group in the order SU, MO, TU, WE, TH, FR, SA. The
 * constructor only reads StructVendor, so the window shows the values held at the moment it is
 * created.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using EvsaVan;

namespace FenvaTor
{
    /// <summary>
    /// Schedule.xaml の相互作用ロジック
    /// </summary>
    public partial class Schedule : Window
    {
        /// <summary>
        /// Holds a WindowInteropHelper, the WPF class that exposes a Window's native handle. It
        /// starts as null and this constructor does not assign it, so code that reads it must set
        /// it first or check for null.
        /// </summary>
        System.Windows.Interop.WindowInteropHelper wndHelper = null;

        /// <summary>
        /// Fills the window in three steps whose order matters: load the XAML, merge the language
        /// strings, then copy shared values into the controls. An exception from any step, such as
        /// one caused by a schedule string that is too short, escapes the constructor, so the
        /// caller gets no window.
        /// </summary>
        public Schedule()
        {
            // Must run first. It creates the controls named in the XAML and assigns the fields
            // MDTIME and SchSU00H through SchSA23H, which are null until then. Any line below that
            // is moved above this call would throw a NullReferenceException.
            InitializeComponent();

            // A new dictionary is built for each window and merged only into this window's
            // Resources, so the language choice affects this window and not other windows.
            ResourceDictionary StringResource = new ResourceDictionary();
            // String.Compare returns 0 only when both strings match, and this overload is
            // case-sensitive. So "us", an empty string or a null setting (null sorts before any
            // string) all fall to the else branch and load the .ja file.
            if (String.Compare(FenvaTor.Properties.Settings.Default.LanguageDict, "US") == 0)
            {
                // Both branches point into the same relative Resources folder and differ only in
                // file name. A key defined in one file but missing from the other resolves only
                // when the file that has it is the one chosen.
                StringResource.Source = new Uri(@"..\Resources\StringResources.xaml", UriKind.Relative);
            }
            else
            {
                StringResource.Source = new Uri(@"..\Resources\StringResources.ja.xaml", UriKind.Relative);
            }
            // The merge happens after InitializeComponent, so StaticResource lookups made while
            // the XAML loaded cannot see these strings. DynamicResource references pick them up
            // once the dictionary is added here.
            this.Resources.MergedDictionaries.Add(StringResource);

            // The cast turns posttime into a zero-based item index, so a value of 0 selects the
            // first entry of MDTIME and a value of 3 selects the fourth.
            MDTIME.SelectedIndex = (Int32)StructVendor.G1.cmd4.posttime;
            // From here on, strSchdule is read one character at a time. The character at position
            // p goes to the control whose group is number p / 24 in the order SU, MO, TU, WE, TH,
            // FR, SA and whose two-digit suffix is p % 24. The mapping is "0" to N, "1" to C and
            // "2" to M. Any other character matches no branch and leaves the control's Content as
            // the XAML set it. Here p is 0, so SchSU00H takes the first character.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(0 , 1), "0") == 0)SchSU00H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(0 , 1), "1") == 0)SchSU00H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(0 , 1), "2") == 0)SchSU00H.Content = "M";

            // Position 1 gives group 1 / 24 = 0, which is SU, and suffix 1 % 24 = 1, hence
            // SchSU01H. The branches are tried in order, so a "2" costs three Substring calls
            // before the M branch runs, while a "0" stops after one.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(1, 1), "0") == 0) SchSU01H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(1, 1), "1") == 0)SchSU01H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(1 , 1), "2") == 0)SchSU01H.Content = "M";

            // A null strSchdule would already have thrown a NullReferenceException at the first
            // Substring call. From here the string must also be at least 3 characters long,
            // because Substring(2, 1) throws ArgumentOutOfRangeException when position 2 is past
            // the end.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(2 , 1), "0") == 0)SchSU02H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(2, 1), "1") == 0)SchSU02H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(2, 1), "2") == 0)SchSU02H.Content = "M";

            // Position 3 feeds SchSU03H. Each block rereads the static field
            // StructVendor.G4.strSchdule rather than a local copy, so every call sees whatever
            // string the field holds at that moment.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(3 , 1), "0") == 0)SchSU03H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(3, 1), "1") == 0)SchSU03H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(3, 1), "2") == 0)SchSU03H.Content = "M";

            // Position 4 feeds SchSU04H. To find the position for any control, multiply its group
            // number by 24 and add its suffix; here 0 x 24 + 4 = 4.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(4 , 1), "0") == 0)SchSU04H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(4, 1), "1") == 0)SchSU04H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(4, 1), "2") == 0)SchSU04H.Content = "M";

            // Position 5 feeds SchSU05H. Once a branch matches, its else-if siblings are skipped,
            // so each block assigns Content at most once and never touches a control belonging to
            // another position.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(5, 1), "0") == 0)SchSU05H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(5, 1), "1") == 0)SchSU05H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(5, 1), "2") == 0)SchSU05H.Content = "M";

            // Position 6 is 0 x 24 + 6, so it feeds SchSU06H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(6, 1), "0") == 0)SchSU06H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(6, 1), "1") == 0)SchSU06H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(6, 1), "2") == 0)SchSU06H.Content = "M";

            // Position 7 feeds SchSU07H. A "1" at this position shows C, a "0" shows N.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(7, 1), "0") == 0)SchSU07H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(7, 1), "1") == 0)SchSU07H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(7, 1), "2") == 0)SchSU07H.Content = "M";

            // Position 8 feeds SchSU08H. The string needs at least 9 characters to pass this
            // block.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(8, 1), "0") == 0)SchSU08H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(8, 1), "1") == 0)SchSU08H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(8, 1), "2") == 0)SchSU08H.Content = "M";

            // Position 9 is 0 x 24 + 9, hence SchSU09H. A string of exactly 10 characters would
            // pass this block and throw at the next one, position 10.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(9, 1), "0") == 0) SchSU09H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(9, 1), "1") == 0) SchSU09H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(9, 1), "2") == 0) SchSU09H.Content = "M";

            // Position 10 feeds SchSU10H. From here the suffix has two significant digits rather
            // than a leading zero.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(10, 1), "0") == 0)SchSU10H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(10, 1), "1") == 0)SchSU10H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(10, 1), "2") == 0)SchSU10H.Content = "M";

            // Position 11 feeds SchSU11H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(11, 1), "0") == 0)SchSU11H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(11, 1), "1") == 0)SchSU11H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(11, 1), "2") == 0)SchSU11H.Content = "M";

            // Position 12 feeds SchSU12H, the midpoint of the first run of 24.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(12, 1), "0") == 0)SchSU12H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(12, 1), "1") == 0)SchSU12H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(12, 1), "2") == 0)SchSU12H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(13, 1), "0") == 0)SchSU13H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(13, 1), "1") == 0)SchSU13H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(13, 1), "2") == 0)SchSU13H.Content = "M";

            // Position 14 feeds SchSU14H. The same three-way test applies: "2" shows M.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(14, 1), "0") == 0)SchSU14H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(14, 1), "1") == 0)SchSU14H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(14, 1), "2") == 0)SchSU14H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(15, 1), "0") == 0)SchSU15H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(15, 1), "1") == 0)SchSU15H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(15, 1), "2") == 0)SchSU15H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(16, 1), "0") == 0)SchSU16H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(16, 1), "1") == 0)SchSU16H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(16, 1), "2") == 0)SchSU16H.Content = "M";

            // Position 17 feeds SchSU17H. Reaching this block means the string already held at
            // least 17 characters, since positions 0 through 16 were read without an exception.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(17 , 1), "0") == 0)SchSU17H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(17 , 1), "1") == 0)SchSU17H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(17 , 1), "2") == 0)SchSU17H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(18, 1), "0") == 0)SchSU18H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(18, 1), "1") == 0)SchSU18H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(18, 1), "2") == 0)SchSU18H.Content = "M";
            
            // Position 19 feeds SchSU19H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(19, 1), "0") == 0)SchSU19H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(19, 1), "1") == 0)SchSU19H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(19, 1), "2") == 0)SchSU19H.Content = "M";

            // Position 20 feeds SchSU20H. Like every block, an unmatched character such as a space
            // leaves the existing Content unchanged.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(20, 1), "0") == 0)SchSU20H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(20, 1), "1") == 0)SchSU20H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(20, 1), "2") == 0)SchSU20H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(21, 1), "0") == 0)SchSU21H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(21, 1), "1") == 0)SchSU21H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(21, 1), "2") == 0)SchSU21H.Content = "M";

            // Position 22 feeds SchSU22H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(22, 1), "0") == 0)SchSU22H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(22, 1), "1") == 0)SchSU22H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(22, 1), "2") == 0)SchSU22H.Content = "M";

            // Position 23 is the last of the SU run: 23 / 24 = 0 and 23 % 24 = 23. The next
            // position, 24, wraps back to suffix 00 in the following group.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(23, 1), "0") == 0)SchSU23H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(23, 1), "1") == 0) SchSU23H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(23, 1), "2") == 0)SchSU23H.Content = "M";

            // Start of the MO run. Position 24 gives 24 / 24 = 1, the second group, and 24 % 24 =
            // 0, so it feeds SchMO00H. The string must hold at least 25 characters to get past
            // this block.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(24, 1), "0") == 0)SchMO00H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(24, 1), "1") == 0)SchMO00H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(24, 1), "2") == 0)SchMO00H.Content = "M";

            // Position 25 is 1 x 24 + 1, so it feeds SchMO01H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(25, 1), "0") == 0)SchMO01H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(25, 1), "1") == 0)SchMO01H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(25, 1), "2") == 0)SchMO01H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(26, 1), "0") == 0)SchMO02H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(26, 1), "1") == 0)SchMO02H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(26, 1), "2") == 0)SchMO02H.Content = "M";

            // Position 27 is 24 + 3, so it feeds SchMO03H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(27, 1), "0") == 0)SchMO03H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(27, 1), "1") == 0)SchMO03H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(27, 1), "2") == 0)SchMO03H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(28, 1), "0") == 0)SchMO04H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(28, 1), "1") == 0)SchMO04H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(28, 1), "2") == 0)SchMO04H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(29, 1), "0") == 0)SchMO05H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(29, 1), "1") == 0)SchMO05H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(29, 1), "2") == 0)SchMO05H.Content = "M";

            // Position 30 gives 30 / 24 = 1 (MO) and 30 % 24 = 6, so it feeds SchMO06H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(30, 1), "0") == 0)SchMO06H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(30, 1), "1") == 0)SchMO06H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(30, 1), "2") == 0)SchMO06H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(31, 1), "0") == 0)SchMO07H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(31, 1), "1") == 0)SchMO07H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(31, 1), "2") == 0)SchMO07H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(32, 1), "0") == 0)SchMO08H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(32, 1), "1") == 0)SchMO08H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(32, 1), "2") == 0)SchMO08H.Content = "M";

            // Position 33 is 24 + 9, so it feeds SchMO09H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(33, 1), "0") == 0)SchMO09H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(33, 1), "1") == 0)SchMO09H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(33, 1), "2") == 0)SchMO09H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(34, 1), "0") == 0)SchMO10H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(34, 1), "1") == 0)SchMO10H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(34, 1), "2") == 0)SchMO10H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(35, 1), "0") == 0)SchMO11H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(35, 1), "1") == 0)SchMO11H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(35, 1), "2") == 0)SchMO11H.Content = "M";

            // Position 36 is 1 x 24 + 12, so it feeds SchMO12H, halfway through the MO run.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(36, 1), "0") == 0)SchMO12H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(36, 1), "1") == 0)SchMO12H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(36, 1), "2") == 0)SchMO12H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(37, 1), "0") == 0)SchMO13H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(37, 1), "1") == 0)SchMO13H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(37, 1), "2") == 0)SchMO13H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(38, 1), "0") == 0)SchMO14H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(38, 1), "1") == 0)SchMO14H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(38, 1), "2") == 0)SchMO14H.Content = "M";

            // Position 39 minus 24 gives 15, so it feeds SchMO15H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(39, 1), "0") == 0)SchMO15H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(39, 1), "1") == 0)SchMO15H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(39, 1), "2") == 0)SchMO15H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(40, 1), "0") == 0)SchMO16H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(40, 1), "1") == 0)SchMO16H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(40, 1), "2") == 0)SchMO16H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(41, 1), "0") == 0)SchMO17H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(41, 1), "1") == 0)SchMO17H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(41, 1), "2") == 0)SchMO17H.Content = "M";

            // Position 42 minus 24 gives 18, so it feeds SchMO18H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(42, 1), "0") == 0)SchMO18H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(42, 1), "1") == 0)SchMO18H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(42, 1), "2") == 0)SchMO18H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(43, 1), "0") == 0)SchMO19H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(43, 1), "1") == 0)SchMO19H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(43, 1), "2") == 0)SchMO19H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(44, 1), "0") == 0)SchMO20H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(44, 1), "1") == 0)SchMO20H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(44, 1), "2") == 0)SchMO20H.Content = "M";

            // Position 45 minus 24 gives 21, so it feeds SchMO21H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(45, 1), "0") == 0)SchMO21H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(45, 1), "1") == 0)SchMO21H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(45, 1), "2") == 0)SchMO21H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(46, 1), "0") == 0)SchMO22H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(46, 1), "1") == 0)SchMO22H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(46, 1), "2") == 0)SchMO22H.Content = "M";

            // Position 47 is 1 x 24 + 23 and closes the MO run. A 48-character string would finish
            // this block and throw at the next one.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(47, 1), "0") == 0)SchMO23H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(47, 1), "1") == 0)SchMO23H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(47, 1), "2") == 0)SchMO23H.Content = "M";

            // Start of the TU run. Position 48 gives 48 / 24 = 2, the third group, and 48 % 24 =
            // 0, so it feeds SchTU00H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(48, 1), "0") == 0)SchTU00H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(48, 1), "1") == 0)SchTU00H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(48, 1), "2") == 0)SchTU00H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(49, 1), "0") == 0)SchTU01H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(49, 1), "1") == 0)SchTU01H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(49, 1), "2") == 0)SchTU01H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(50, 1), "0") == 0)SchTU02H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(50, 1), "1") == 0)SchTU02H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(50, 1), "2") == 0)SchTU02H.Content = "M";

            // Position 51 minus 48 gives 3, so it feeds SchTU03H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(51, 1), "0") == 0)SchTU03H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(51, 1), "1") == 0)SchTU03H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(51, 1), "2") == 0)SchTU03H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(52, 1), "0") == 0)SchTU04H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(52, 1), "1") == 0)SchTU04H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(52, 1), "2") == 0)SchTU04H.Content = "M";

            // Position 53 is 2 x 24 + 5, so it feeds SchTU05H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(53, 1), "0") == 0)SchTU05H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(53, 1), "1") == 0)SchTU05H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(53, 1), "2") == 0)SchTU05H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(54, 1), "0") == 0)SchTU06H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(54, 1), "1") == 0)SchTU06H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(54, 1), "2") == 0)SchTU06H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(55, 1), "0") == 0)SchTU07H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(55, 1), "1") == 0)SchTU07H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(55, 1), "2") == 0)SchTU07H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(56, 1), "0") == 0)SchTU08H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(56, 1), "1") == 0)SchTU08H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(56, 1), "2") == 0)SchTU08H.Content = "M";

            // Position 57 minus 48 gives 9, so it feeds SchTU09H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(57, 1), "0") == 0)SchTU09H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(57, 1), "1") == 0)SchTU09H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(57, 1), "2") == 0)SchTU09H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(58, 1), "0") == 0)SchTU10H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(58, 1), "1") == 0)SchTU10H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(58, 1), "2") == 0)SchTU10H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(59, 1), "0") == 0)SchTU11H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(59, 1), "1") == 0)SchTU11H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(59, 1), "2") == 0)SchTU11H.Content = "M";

            // Position 60 minus 48 gives 12, so it feeds SchTU12H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(60, 1), "0") == 0)SchTU12H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(60, 1), "1") == 0)SchTU12H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(60, 1), "2") == 0)SchTU12H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(61, 1), "0") == 0)SchTU13H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(61, 1), "1") == 0)SchTU13H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(61, 1), "2") == 0)SchTU13H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(62, 1), "0") == 0)SchTU14H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(62, 1), "1") == 0)SchTU14H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(62, 1), "2") == 0)SchTU14H.Content = "M";

            // Position 63 is 2 x 24 + 15, so it feeds SchTU15H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(63, 1), "0") == 0)SchTU15H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(63, 1), "1") == 0)SchTU15H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(63, 1), "2") == 0)SchTU15H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(64, 1), "0") == 0)SchTU16H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(64, 1), "1") == 0)SchTU16H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(64, 1), "2") == 0)SchTU16H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(65, 1), "0") == 0)SchTU17H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(65, 1), "1") == 0)SchTU17H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(65, 1), "2") == 0)SchTU17H.Content = "M";

            // Position 66 gives 66 % 24 = 18, so it feeds SchTU18H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(66, 1), "0") == 0)SchTU18H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(66, 1), "1") == 0)SchTU18H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(66, 1), "2") == 0)SchTU18H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(67, 1), "0") == 0)SchTU19H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(67, 1), "1") == 0)SchTU19H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(67, 1), "2") == 0)SchTU19H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(68, 1), "0") == 0)SchTU20H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(68, 1), "1") == 0)SchTU20H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(68, 1), "2") == 0)SchTU20H.Content = "M";

            // Position 69 gives 69 % 24 = 21, so it feeds SchTU21H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(69, 1), "0") == 0)SchTU21H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(69, 1), "1") == 0)SchTU21H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(69, 1), "2") == 0)SchTU21H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(70, 1), "0") == 0)SchTU22H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(70, 1), "1") == 0)SchTU22H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(70, 1), "2") == 0)SchTU22H.Content = "M";

            // Position 71 is 2 x 24 + 23 and closes the TU run, so SchTU23H is the last TU
            // control.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(71, 1), "0") == 0)SchTU23H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(71, 1), "1") == 0)SchTU23H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(71, 1), "2") == 0)SchTU23H.Content = "M";

            // Start of the WE run. Position 72 gives 72 / 24 = 3, the fourth group, with suffix 0,
            // so it feeds SchWE00H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(72, 1), "0") == 0)SchWE00H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(72, 1), "1") == 0)SchWE00H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(72, 1), "2") == 0)SchWE00H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(73, 1), "0") == 0)SchWE01H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(73, 1), "1") == 0)SchWE01H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(73, 1), "2") == 0)SchWE01H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(74, 1), "0") == 0)SchWE02H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(74, 1), "1") == 0)SchWE02H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(74, 1), "2") == 0)SchWE02H.Content = "M";

            // Position 75 minus 72 gives 3, so it feeds SchWE03H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(75, 1), "0") == 0)SchWE03H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(75, 1), "1") == 0)SchWE03H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(75, 1), "2") == 0)SchWE03H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(76, 1), "0") == 0)SchWE04H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(76, 1), "1") == 0)SchWE04H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(76, 1), "2") == 0)SchWE04H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(77, 1), "0") == 0)SchWE05H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(77, 1), "1") == 0)SchWE05H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(77, 1), "2") == 0)SchWE05H.Content = "M";

            // Position 78 minus 72 gives 6, so it feeds SchWE06H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(78, 1), "0") == 0)SchWE06H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(78, 1), "1") == 0)SchWE06H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(78, 1), "2") == 0)SchWE06H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(79, 1), "0") == 0)SchWE07H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(79, 1), "1") == 0)SchWE07H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(79, 1), "2") == 0)SchWE07H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(80, 1), "0") == 0)SchWE08H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(80, 1), "1") == 0)SchWE08H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(80, 1), "2") == 0)SchWE08H.Content = "M";

            // Position 81 minus 72 gives 9, so it feeds SchWE09H. The suffix keeps its leading
            // zero in the control name.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(81, 1), "0") == 0)SchWE09H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(81, 1), "1") == 0)SchWE09H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(81, 1), "2") == 0)SchWE09H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(82, 1), "0") == 0)SchWE10H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(82, 1), "1") == 0)SchWE10H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(82, 1), "2") == 0)SchWE10H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(83, 1), "0") == 0)SchWE11H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(83, 1), "1") == 0)SchWE11H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(83, 1), "2") == 0)SchWE11H.Content = "M";

            // Position 84 is 3 x 24 + 12, so it feeds SchWE12H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(84, 1), "0") == 0)SchWE12H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(84, 1), "1") == 0)SchWE12H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(84, 1), "2") == 0)SchWE12H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(85, 1), "0") == 0)SchWE13H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(85, 1), "1") == 0)SchWE13H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(85, 1), "2") == 0)SchWE13H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(86, 1), "0") == 0)SchWE14H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(86, 1), "1") == 0)SchWE14H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(86, 1), "2") == 0)SchWE14H.Content = "M";

            // Position 87 minus 72 gives 15, so it feeds SchWE15H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(87, 1), "0") == 0)SchWE15H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(87, 1), "1") == 0)SchWE15H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(87, 1), "2") == 0)SchWE15H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(88, 1), "0") == 0)SchWE16H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(88, 1), "1") == 0)SchWE16H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(88, 1), "2") == 0)SchWE16H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(89, 1), "0") == 0)SchWE17H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(89, 1), "1") == 0)SchWE17H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(89, 1), "2") == 0)SchWE17H.Content = "M";

            // Position 90 gives 90 % 24 = 18, so it feeds SchWE18H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(90, 1), "0") == 0)SchWE18H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(90, 1), "1") == 0)SchWE18H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(90, 1), "2") == 0)SchWE18H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(91, 1), "0") == 0)SchWE19H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(91, 1), "1") == 0)SchWE19H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(91, 1), "2") == 0)SchWE19H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(92, 1), "0") == 0)SchWE20H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(92, 1), "1") == 0)SchWE20H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(92, 1), "2") == 0)SchWE20H.Content = "M";

            // Position 93 gives 93 % 24 = 21, so it feeds SchWE21H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(93, 1), "0") == 0)SchWE21H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(93, 1), "1") == 0)SchWE21H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(93, 1), "2") == 0)SchWE21H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(94, 1), "0") == 0)SchWE22H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(94, 1), "1") == 0)SchWE22H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(94, 1), "2") == 0)SchWE22H.Content = "M";

            // Position 95 is 3 x 24 + 23 and ends the WE run.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(95, 1), "0") == 0)SchWE23H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(95, 1), "1") == 0)SchWE23H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(95, 1), "2") == 0)SchWE23H.Content = "M";

            // Start of the TH run. Position 96 gives 96 / 24 = 4, the fifth group, so it feeds
            // SchTH00H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(96, 1), "0") == 0)SchTH00H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(96, 1), "1") == 0)SchTH00H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(96, 1), "2") == 0)SchTH00H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(97, 1), "0") == 0)SchTH01H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(97, 1), "1") == 0)SchTH01H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(97, 1), "2") == 0)SchTH01H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(98, 1), "0") == 0)SchTH02H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(98, 1), "1") == 0)SchTH02H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(98, 1), "2") == 0)SchTH02H.Content = "M";

            // Position 99 minus 96 gives 3, so it feeds SchTH03H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(99, 1), "0") == 0)SchTH03H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(99, 1), "1") == 0)SchTH03H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(99, 1), "2") == 0)SchTH03H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(100, 1), "0") == 0)SchTH04H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(100, 1), "1") == 0)SchTH04H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(100, 1), "2") == 0)SchTH04H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(101, 1), "0") == 0)SchTH05H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(101, 1), "1") == 0)SchTH05H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(101, 1), "2") == 0)SchTH05H.Content = "M";

            // Position 102 minus 96 gives 6, so it feeds SchTH06H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(102, 1), "0") == 0)SchTH06H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(102, 1), "1") == 0)SchTH06H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(102, 1), "2") == 0)SchTH06H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(103, 1), "0") == 0)SchTH07H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(103, 1), "1") == 0)SchTH07H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(103, 1), "2") == 0)SchTH07H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(104, 1), "0") == 0)SchTH08H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(104, 1), "1") == 0)SchTH08H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(104, 1), "2") == 0)SchTH08H.Content = "M";

            // Position 105 minus 96 gives 9, so it feeds SchTH09H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(105, 1), "0") == 0)SchTH09H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(105, 1), "1") == 0)SchTH09H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(105, 1), "2") == 0)SchTH09H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(106, 1), "0") == 0)SchTH10H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(106, 1), "1") == 0)SchTH10H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(106, 1), "2") == 0)SchTH10H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(107, 1), "0") == 0)SchTH11H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(107, 1), "1") == 0)SchTH11H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(107, 1), "2") == 0)SchTH11H.Content = "M";

            // Position 108 is 4 x 24 + 12, so it feeds SchTH12H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(108, 1), "0") == 0)SchTH12H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(108, 1), "1") == 0)SchTH12H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(108, 1), "2") == 0)SchTH12H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(109, 1), "0") == 0)SchTH13H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(109, 1), "1") == 0)SchTH13H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(109, 1), "2") == 0)SchTH13H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(110, 1), "0") == 0)SchTH14H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(110, 1), "1") == 0)SchTH14H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(110, 1), "2") == 0)SchTH14H.Content = "M";

            // Position 111 minus 96 gives 15, so it feeds SchTH15H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(111, 1), "0") == 0)SchTH15H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(111, 1), "1") == 0)SchTH15H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(111, 1), "2") == 0)SchTH15H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(112, 1), "0") == 0)SchTH16H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(112, 1), "1") == 0)SchTH16H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(112, 1), "2") == 0)SchTH16H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(113, 1), "0") == 0)SchTH17H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(113, 1), "1") == 0)SchTH17H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(113, 1), "2") == 0)SchTH17H.Content = "M";

            // Position 114 gives 114 % 24 = 18, so it feeds SchTH18H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(114, 1), "0") == 0)SchTH18H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(114, 1), "1") == 0)SchTH18H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(114, 1), "2") == 0)SchTH18H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(115, 1), "0") == 0)SchTH19H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(115, 1), "1") == 0)SchTH19H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(115, 1), "2") == 0)SchTH19H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(116, 1), "0") == 0)SchTH20H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(116, 1), "1") == 0)SchTH20H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(116, 1), "2") == 0)SchTH20H.Content = "M";

            // Position 117 gives 117 % 24 = 21, so it feeds SchTH21H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(117, 1), "0") == 0)SchTH21H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(117, 1), "1") == 0)SchTH21H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(117, 1), "2") == 0)SchTH21H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(118, 1), "0") == 0)SchTH22H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(118, 1), "1") == 0)SchTH22H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(118, 1), "2") == 0)SchTH22H.Content = "M";

            // Position 119 is 4 x 24 + 23 and ends the TH run. The string needs at least 120
            // characters to pass this block.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(119, 1), "0") == 0)SchTH23H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(119, 1), "1") == 0)SchTH23H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(119, 1), "2") == 0)SchTH23H.Content = "M";

            // Start of the FR run. Position 120 gives 120 / 24 = 5, the sixth group, so it feeds
            // SchFR00H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(120, 1), "0") == 0)SchFR00H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(120, 1), "1") == 0)SchFR00H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(120, 1), "2") == 0)SchFR00H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(121, 1), "0") == 0)SchFR01H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(121, 1), "1") == 0)SchFR01H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(121, 1), "2") == 0)SchFR01H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(122, 1), "0") == 0)SchFR02H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(122, 1), "1") == 0)SchFR02H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(122, 1), "2") == 0)SchFR02H.Content = "M";

            // Position 123 minus 120 gives 3, so it feeds SchFR03H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(123, 1), "0") == 0)SchFR03H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(123, 1), "1") == 0)SchFR03H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(123, 1), "2") == 0)SchFR03H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(124, 1), "0") == 0)SchFR04H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(124, 1), "1") == 0)SchFR04H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(124, 1), "2") == 0)SchFR04H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(125, 1), "0") == 0)SchFR05H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(125, 1), "1") == 0)SchFR05H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(125, 1), "2") == 0)SchFR05H.Content = "M";

            // Position 126 minus 120 gives 6, so it feeds SchFR06H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(126, 1), "0") == 0)SchFR06H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(126, 1), "1") == 0)SchFR06H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(126, 1), "2") == 0)SchFR06H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(127, 1), "0") == 0)SchFR07H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(127, 1), "1") == 0)SchFR07H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(127, 1), "2") == 0)SchFR07H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(128, 1), "0") == 0)SchFR08H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(128, 1), "1") == 0)SchFR08H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(128, 1), "2") == 0)SchFR08H.Content = "M";

            // Position 129 minus 120 gives 9, so it feeds SchFR09H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(129, 1), "0") == 0)SchFR09H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(129, 1), "1") == 0)SchFR09H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(129, 1), "2") == 0)SchFR09H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(130, 1), "0") == 0)SchFR10H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(130, 1), "1") == 0)SchFR10H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(130, 1), "2") == 0)SchFR10H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(131, 1), "0") == 0)SchFR11H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(131, 1), "1") == 0)SchFR11H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(131, 1), "2") == 0)SchFR11H.Content = "M";

            // Position 132 is 5 x 24 + 12, so it feeds SchFR12H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(132, 1), "0") == 0)SchFR12H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(132, 1), "1") == 0)SchFR12H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(132, 1), "2") == 0)SchFR12H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(133, 1), "0") == 0)SchFR13H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(133, 1), "1") == 0)SchFR13H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(133, 1), "2") == 0)SchFR13H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(134, 1), "0") == 0)SchFR14H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(134, 1), "1") == 0)SchFR14H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(134, 1), "2") == 0)SchFR14H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(135, 1), "0") == 0)SchFR15H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(135, 1), "1") == 0)SchFR15H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(135, 1), "2") == 0)SchFR15H.Content = "M";

            // Position 136 is 5 x 24 + 16, so it feeds SchFR16H. The space before the comma in one
            // of its calls does not change the argument.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(136, 1), "0") == 0)SchFR16H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(136, 1), "1") == 0)SchFR16H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(136 , 1), "2") == 0)SchFR16H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(137, 1), "0") == 0)SchFR17H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(137, 1), "1") == 0)SchFR17H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(137, 1), "2") == 0)SchFR17H.Content = "M";

            // Position 138 gives 138 % 24 = 18, so it feeds SchFR18H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(138, 1), "0") == 0)SchFR18H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(138, 1), "1") == 0)SchFR18H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(138, 1), "2") == 0)SchFR18H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(139, 1), "0") == 0)SchFR19H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(139, 1), "1") == 0)SchFR19H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(139, 1), "2") == 0)SchFR19H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(140, 1), "0") == 0)SchFR20H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(140, 1), "1") == 0)SchFR20H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(140, 1), "2") == 0)SchFR20H.Content = "M";

            // Position 141 gives 141 % 24 = 21, so it feeds SchFR21H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(141, 1), "0") == 0)SchFR21H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(141, 1), "1") == 0)SchFR21H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(141, 1), "2") == 0)SchFR21H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(142, 1), "0") == 0)SchFR22H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(142, 1), "1") == 0)SchFR22H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(142, 1), "2") == 0)SchFR22H.Content = "M";

            // Position 143 is 5 x 24 + 23 and ends the FR run.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(143, 1), "0") == 0)SchFR23H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(143, 1), "1") == 0)SchFR23H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(143, 1), "2") == 0)SchFR23H.Content = "M";

            // Start of the SA run, the seventh and last group. Position 144 gives 144 / 24 = 6
            // with suffix 0, so it feeds SchSA00H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(144, 1), "0") == 0)SchSA00H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(144, 1), "1") == 0)SchSA00H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(144, 1), "2") == 0)SchSA00H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(145, 1), "0") == 0)SchSA01H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(145, 1), "1") == 0)SchSA01H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(145, 1), "2") == 0)SchSA01H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(146, 1), "0") == 0)SchSA02H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(146, 1), "1") == 0)SchSA02H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(146, 1), "2") == 0)SchSA02H.Content = "M";

            // Position 147 minus 144 gives 3, so it feeds SchSA03H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(147, 1), "0") == 0)SchSA03H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(147, 1), "1") == 0)SchSA03H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(147, 1), "2") == 0)SchSA03H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(148, 1), "0") == 0)SchSA04H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(148, 1), "1") == 0)SchSA04H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(148, 1), "2") == 0)SchSA04H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(149, 1), "0") == 0)SchSA05H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(149, 1), "1") == 0)SchSA05H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(149, 1), "2") == 0)SchSA05H.Content = "M";

            // Position 150 minus 144 gives 6, so it feeds SchSA06H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(150, 1), "0") == 0)SchSA06H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(150, 1), "1") == 0)SchSA06H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(150, 1), "2") == 0)SchSA06H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(151, 1), "0") == 0)SchSA07H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(151, 1), "1") == 0)SchSA07H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(151, 1), "2") == 0)SchSA07H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(152, 1), "0") == 0)SchSA08H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(152, 1), "1") == 0)SchSA08H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(152, 1), "2") == 0)SchSA08H.Content = "M";

            // Position 153 minus 144 gives 9, so it feeds SchSA09H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(153, 1), "0") == 0)SchSA09H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(153, 1), "1") == 0)SchSA09H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(153, 1), "2") == 0)SchSA09H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(154, 1), "0") == 0)SchSA10H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(154, 1), "1") == 0)SchSA10H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(154, 1), "2") == 0)SchSA10H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(155, 1), "0") == 0)SchSA11H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(155, 1), "1") == 0)SchSA11H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(155, 1), "2") == 0)SchSA11H.Content = "M";

            // Position 156 is 6 x 24 + 12, so it feeds SchSA12H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(156, 1), "0") == 0)SchSA12H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(156, 1), "1") == 0)SchSA12H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(156, 1), "2") == 0)SchSA12H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(157, 1), "0") == 0)SchSA13H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(157, 1), "1") == 0)SchSA13H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(157, 1), "2") == 0)SchSA13H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(158, 1), "0") == 0)SchSA14H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(158, 1), "1") == 0)SchSA14H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(158, 1), "2") == 0)SchSA14H.Content = "M";

            // Position 159 minus 144 gives 15, so it feeds SchSA15H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(159, 1), "0") == 0)SchSA15H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(159, 1), "1") == 0)SchSA15H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(159, 1), "2") == 0)SchSA15H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(160, 1), "0") == 0)SchSA16H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(160, 1), "1") == 0)SchSA16H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(160, 1), "2") == 0)SchSA16H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(161, 1), "0") == 0)SchSA17H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(161, 1), "1") == 0)SchSA17H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(161, 1), "2") == 0)SchSA17H.Content = "M";

            // Position 162 gives 162 % 24 = 18, so it feeds SchSA18H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(162, 1), "0") == 0)SchSA18H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(162, 1), "1") == 0)SchSA18H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(162, 1), "2") == 0)SchSA18H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(163, 1), "0") == 0)SchSA19H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(163, 1), "1") == 0)SchSA19H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(163, 1), "2") == 0)SchSA19H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(164, 1), "0") == 0)SchSA20H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(164, 1), "1") == 0)SchSA20H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(164, 1), "2") == 0)SchSA20H.Content = "M";

            // Position 165 gives 165 % 24 = 21, so it feeds SchSA21H.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(165, 1), "0") == 0)SchSA21H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(165, 1), "1") == 0)SchSA21H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(165, 1), "2") == 0)SchSA21H.Content = "M";

            if (String.Compare(StructVendor.G4.strSchdule.Substring(166, 1), "0") == 0)SchSA22H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(166, 1), "1") == 0)SchSA22H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(166, 1), "2") == 0)SchSA22H.Content = "M";

            // Position 167 is 6 x 24 + 23, the highest index read. So strSchdule needs 168
            // characters (7 x 24) for the constructor to finish, and any characters after position
            // 167 are never read.
            if (String.Compare(StructVendor.G4.strSchdule.Substring(167, 1), "0") == 0)SchSA23H.Content = "N";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(167, 1), "1") == 0)SchSA23H.Content = "C";
            else if (String.Compare(StructVendor.G4.strSchdule.Substring(167, 1), "2") == 0)SchSA23H.Content = "M";
        }
    }
}
