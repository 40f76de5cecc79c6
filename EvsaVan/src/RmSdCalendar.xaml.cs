/*
 * Code-behind for a WPF user control that lays out day cells in a six-by-seven grid named
 * Week1Day1 through Week6Day7, next to the HourCBX and MinueCBX combo boxes. The constructor
 * builds the XAML tree, gives each combo box one placeholder entry and gives every one of the 42
 * cells its own gray border brush. ResetDayBKG repaints all 42 cell backgrounds with a single dark
 * color, replacing whatever background each cell had. It relies on the constructor having run,
 * because the named cells exist only after InitializeComponent. The class also holds three
 * strings, a position counter and three DateTime values, which start as null, zero and
 * DateTime.MinValue.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace EvsaVan
{
    public partial class RmSdCalendar : UserControl
    {
        /// <summary>
        /// Sends one line to an attached debugger through Debugger.Log, with level 0 and no
        /// category. The fixed tag at the front makes the lines easy to filter, and the CRLF ends
        /// each message. When no debugger is attached, nothing is shown.
        /// </summary>
        protected internal static void OutputDebugString(string str) { Debugger.Log(0, null, "####[FenveniaSdCalendar] " + str + "\r\n"); }

        /// <summary>
        /// Created with the instance, so iObj is never null once construction starts, and the
        /// constructor can assign its dict member right away.
        /// </summary>
        private RMPB_OBJ iObj = new RMPB_OBJ();
        /// <summary>
        /// Same ARGB value as the border brushes set in the constructor: fully opaque, with equal
        /// red, green and blue, so the color is a neutral gray.
        /// </summary>
        private SolidColorBrush colorGray = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));

        /// <summary>
        /// All three strings start as null rather than empty, so any code that reads them before
        /// they are assigned must handle null.
        /// </summary>
        private String strYearMonth = null;
        private String strYMD = null;
        private String strSrhDateTime = null;

        /// <summary>
        /// Starts at zero. No code shown here changes it.
        /// </summary>
        int nYMPos = 0;

        /// <summary>
        /// A parameterless DateTime constructor yields DateTime.MinValue, so all three fields start
        /// at that value until something assigns them.
        /// </summary>
        DateTime dtYM = new DateTime();
        DateTime dtYMD = new DateTime();
        DateTime dtYMDH = new DateTime();
		
        public RmSdCalendar()
        {
            // Must run first: it creates the named elements HourCBX, MinueCBX and the WeekNDayM
            // cells, which are null before this call, so any line above it that touches them would
            // throw.
            this.InitializeComponent();

            // Gives iObj a new, empty ResourceDictionary of its own, separate from any dictionary
            // the XAML loaded.
            iObj.dict = new ResourceDictionary();

            // Adding the placeholder before setting SelectedIndex to 0 makes the box show "HH"
            // instead of being blank. Index 0 exists only because this item was just added.
            HourCBX.Items.Add("HH");
            HourCBX.SelectedIndex = 0;
            // Same pattern as HourCBX: one "MM" entry is added and then selected, so the minute
            // box starts with visible text.
            MinueCBX.Items.Add("MM");
            MinueCBX.SelectedIndex = 0;

            // Each cell gets its own new SolidColorBrush rather than a shared one. Changing one
            // brush's Color later therefore recolors only that cell. The 42 assignments cover
            // weeks 1 to 6 and days 1 to 7 with the same gray.
            Week1Day1.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week1Day2.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week1Day3.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week1Day4.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week1Day5.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week1Day6.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week1Day7.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week2Day1.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week2Day2.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week2Day3.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week2Day4.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week2Day5.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week2Day6.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week2Day7.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week3Day1.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week3Day2.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week3Day3.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week3Day4.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week3Day5.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week3Day6.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week3Day7.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week4Day1.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week4Day2.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week4Day3.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week4Day4.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week4Day5.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week4Day6.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week4Day7.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week5Day1.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week5Day2.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week5Day3.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week5Day4.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week5Day5.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week5Day6.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week5Day7.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week6Day1.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week6Day2.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week6Day3.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week6Day4.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week6Day5.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week6Day6.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
            Week6Day7.BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x5B, 0x5B, 0x5B));
        }

        /// <summary>
        /// Sets the Background of every one of the 42 cells, in the same week and day order as the
        /// constructor. Call it only after construction, because before InitializeComponent the
        /// cells are null and the first assignment would throw a NullReferenceException.
        /// </summary>
        protected internal void ResetDayBKG()
        {
            // Each cell again gets a separate brush instance, fully opaque with red 0x20, green
            // 0x16 and blue 0x14. This gives a very dark, slightly warm color, and it replaces any
            // background the cell had before the call.
            Week1Day1.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week1Day2.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week1Day3.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week1Day4.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week1Day5.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week1Day6.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week1Day7.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week2Day1.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week2Day2.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week2Day3.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week2Day4.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week2Day5.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week2Day6.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week2Day7.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week3Day1.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week3Day2.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week3Day3.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week3Day4.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week3Day5.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week3Day6.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week3Day7.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week4Day1.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week4Day2.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week4Day3.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week4Day4.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week4Day5.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week4Day6.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week4Day7.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week5Day1.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week5Day2.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week5Day3.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week5Day4.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week5Day5.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week5Day6.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week5Day7.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week6Day1.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week6Day2.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week6Day3.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week6Day4.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week6Day5.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week6Day6.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
            Week6Day7.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x20, 0x16, 0x14));
        }
    }
}
