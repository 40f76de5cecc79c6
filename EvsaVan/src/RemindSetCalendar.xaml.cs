/*
 * Runs a month-calendar panel for setting reminders: a grid of six week rows by seven day cells,
 * month navigation buttons, hour and minute pickers, and a confirm button. Each handler delegates
 * to static helpers on RMSDcontrol, passing this control and the owning MainWindow, so the grid
 * drawing, month arithmetic and reminder insertion all live outside this class. YMLab's text, in
 * the form "year/month, Week n", is the shared state: the month buttons parse it, build a new one
 * from the helper's result, and then redraw the grid. The time pickers write into
 * RMSDcontrol.RemindTime rather than into fields here, so the chosen time is held on RMSDcontrol
 * between clicks.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.Data.Sql;
using System.Data.SqlClient;

namespace EvsaVan
{
    /// <summary>
    /// RemindSetCalendar.xaml 的互動邏輯
    /// </summary>
    public partial class RmSdCalendar : UserControl
    {
        /// <summary>
        /// The owner window cast to MainWindow; the cast yields null for any other window type, and
        /// the constructor dereferences it straight away, so the control can only be built with a
        /// MainWindow owner.
        /// </summary>
        MainWindow OwMainWin;

        /// <summary>
        /// InitializeComponent must run first because it creates the named elements whose events
        /// are wired below. Because the handlers are attached after it, any selection set on
        /// HourCBX or MinueCBX in markup does not reach RemindTime until the user changes it.
        /// </summary>
        public RmSdCalendar(System.Windows.Window OwnerWin)
        {
            InitializeComponent();

            ExitBtn.Click    += ExitBtn_Click;
            YMLeftBtn.Click  += YMLeftBtn_Click;
            YMRightBtn.Click += YMRightBtn_Click;

            // Each of the 42 cells gets its own handler, and every handler passes its own cell to
            // RMInsert. The Preview (tunneling) event is used, so the handler runs before any
            // child element inside the cell can handle the mouse-down and stop a bubbling event.
            Week1Day1.PreviewMouseLeftButtonDown += Week1Day1_PreviewMouseLeftButtonDown;
            Week1Day2.PreviewMouseLeftButtonDown += Week1Day2_PreviewMouseLeftButtonDown;
            Week1Day3.PreviewMouseLeftButtonDown += Week1Day3_PreviewMouseLeftButtonDown;
            Week1Day4.PreviewMouseLeftButtonDown += Week1Day4_PreviewMouseLeftButtonDown;
            Week1Day5.PreviewMouseLeftButtonDown += Week1Day5_PreviewMouseLeftButtonDown;
            Week1Day6.PreviewMouseLeftButtonDown += Week1Day6_PreviewMouseLeftButtonDown;
            Week1Day7.PreviewMouseLeftButtonDown += Week1Day7_PreviewMouseLeftButtonDown;

            Week2Day1.PreviewMouseLeftButtonDown += Week2Day1_PreviewMouseLeftButtonDown;
            Week2Day2.PreviewMouseLeftButtonDown += Week2Day2_PreviewMouseLeftButtonDown;
            Week2Day3.PreviewMouseLeftButtonDown += Week2Day3_PreviewMouseLeftButtonDown;
            Week2Day4.PreviewMouseLeftButtonDown += Week2Day4_PreviewMouseLeftButtonDown;
            Week2Day5.PreviewMouseLeftButtonDown += Week2Day5_PreviewMouseLeftButtonDown;
            Week2Day6.PreviewMouseLeftButtonDown += Week2Day6_PreviewMouseLeftButtonDown;
            Week2Day7.PreviewMouseLeftButtonDown += Week2Day7_PreviewMouseLeftButtonDown;

            Week3Day1.PreviewMouseLeftButtonDown += Week3Day1_PreviewMouseLeftButtonDown;
            Week3Day2.PreviewMouseLeftButtonDown += Week3Day2_PreviewMouseLeftButtonDown;
            Week3Day3.PreviewMouseLeftButtonDown += Week3Day3_PreviewMouseLeftButtonDown;
            Week3Day4.PreviewMouseLeftButtonDown += Week3Day4_PreviewMouseLeftButtonDown;
            Week3Day5.PreviewMouseLeftButtonDown += Week3Day5_PreviewMouseLeftButtonDown;
            Week3Day6.PreviewMouseLeftButtonDown += Week3Day6_PreviewMouseLeftButtonDown;
            Week3Day7.PreviewMouseLeftButtonDown += Week3Day7_PreviewMouseLeftButtonDown;

            Week4Day1.PreviewMouseLeftButtonDown += Week4Day1_PreviewMouseLeftButtonDown;
            Week4Day2.PreviewMouseLeftButtonDown += Week4Day2_PreviewMouseLeftButtonDown;
            Week4Day3.PreviewMouseLeftButtonDown += Week4Day3_PreviewMouseLeftButtonDown;
            Week4Day4.PreviewMouseLeftButtonDown += Week4Day4_PreviewMouseLeftButtonDown;
            Week4Day5.PreviewMouseLeftButtonDown += Week4Day5_PreviewMouseLeftButtonDown;
            Week4Day6.PreviewMouseLeftButtonDown += Week4Day6_PreviewMouseLeftButtonDown;
            Week4Day7.PreviewMouseLeftButtonDown += Week4Day7_PreviewMouseLeftButtonDown;

            Week5Day1.PreviewMouseLeftButtonDown += Week5Day1_PreviewMouseLeftButtonDown;
            Week5Day2.PreviewMouseLeftButtonDown += Week5Day2_PreviewMouseLeftButtonDown;
            Week5Day3.PreviewMouseLeftButtonDown += Week5Day3_PreviewMouseLeftButtonDown;
            Week5Day4.PreviewMouseLeftButtonDown += Week5Day4_PreviewMouseLeftButtonDown;
            Week5Day5.PreviewMouseLeftButtonDown += Week5Day5_PreviewMouseLeftButtonDown;
            Week5Day6.PreviewMouseLeftButtonDown += Week5Day6_PreviewMouseLeftButtonDown;
            Week5Day7.PreviewMouseLeftButtonDown += Week5Day7_PreviewMouseLeftButtonDown;

            Week6Day1.PreviewMouseLeftButtonDown += Week6Day1_PreviewMouseLeftButtonDown;
            Week6Day2.PreviewMouseLeftButtonDown += Week6Day2_PreviewMouseLeftButtonDown;
            Week6Day3.PreviewMouseLeftButtonDown += Week6Day3_PreviewMouseLeftButtonDown;
            Week6Day4.PreviewMouseLeftButtonDown += Week6Day4_PreviewMouseLeftButtonDown;
            Week6Day5.PreviewMouseLeftButtonDown += Week6Day5_PreviewMouseLeftButtonDown;
            Week6Day6.PreviewMouseLeftButtonDown += Week6Day6_PreviewMouseLeftButtonDown;
            Week6Day7.PreviewMouseLeftButtonDown += Week6Day7_PreviewMouseLeftButtonDown;

            HourCBX.SelectionChanged  += HourCBX_SelectionChanged;
            MinueCBX.SelectionChanged += MinueCBX_SelectionChanged;
            CalendarConfirm.Click     += Confirm_Click;

            // Assigned after the subscriptions, which is harmless since none of those events can
            // fire inside the constructor; it must be set before the two lines below use it.
            OwMainWin = OwnerWin as MainWindow;

            // The label starts from the main window's TodayString and the grid is then drawn from
            // it; later month clicks parse this text, so it has to keep the "year/month, ..."
            // shape.
            YMLab.Content = OwMainWin.TodayString;
            RMSDcontrol.RefreshCalendar(this, OwMainWin);
        }

        /// <summary>
        /// Hides the two note elements on the main window together with this control; nothing is
        /// removed, so showing the panel again only needs Visibility set back.
        /// </summary>
        private void ExitBtn_Click(object sender, RoutedEventArgs e)
        {
            OwMainWin.rmsdNote.Visibility         = Visibility.Collapsed;
            OwMainWin.rmsdNoteBtn.Visibility      = Visibility.Collapsed;

            this.Visibility = Visibility.Collapsed;
        }
    

        private void YMLeftBtn_Click(object sender, RoutedEventArgs e)
        {
            // The text before the first comma is split on '/', and the first two pieces become
            // year and month; for example "100/7, Week 2" gives "100/7", then {100, 7}. A label
            // without '/' throws IndexOutOfRangeException on subStrings[1], and a non-numeric or
            // out-of-range piece makes Int16.Parse throw.
            string[] joinStrings     = YMLab.Content.ToString().Split(',');
            string[] subStrings      = joinStrings[0].Split('/');
            int[] YearMonth          = { Int16.Parse(subStrings[0]), Int16.Parse(subStrings[1]) };
                   
            // Steps one month back through ChangeMonth, then rebuilds the label in the same "a/b,
            // Week n" format so the next click can parse it again. The grid is redrawn only after
            // the label is updated.
            RMSDcontrol.RMSDCtrlStrings NewTimeString = RMSDcontrol.ChangeMonth(YearMonth, -1, OwMainWin);
            YMLab.Content = NewTimeString.Date[0] + "/" + NewTimeString.Date[1] + ", Week " +NewTimeString.Week;
 
            RMSDcontrol.RefreshCalendar(this, OwMainWin);
        }

        /// <summary>
        /// Mirror of YMLeftBtn_Click with a step of +1: same label parsing, same failure cases, and
        /// the same rebuild-then-refresh order.
        /// </summary>
        private void YMRightBtn_Click(object sender, RoutedEventArgs e)
        {
            string[] joinStrings = YMLab.Content.ToString().Split(',');
            string[] subStrings = joinStrings[0].Split('/');
            int[] YearMonth = { Int16.Parse(subStrings[0]), Int16.Parse(subStrings[1]) };

            RMSDcontrol.RMSDCtrlStrings NewTimeString = RMSDcontrol.ChangeMonth(YearMonth, 1, OwMainWin);
            YMLab.Content = NewTimeString.Date[0] + "/" + NewTimeString.Date[1] + ", Week " + NewTimeString.Week;

            RMSDcontrol.RefreshCalendar(this, OwMainWin);
        }

        /// <summary>
        /// All 42 cell handlers follow this pattern: the named cell itself, not sender, is passed
        /// to RMInsert, so a handler wired to the wrong cell would insert for the cell it names.
        /// </summary>
        private void Week1Day1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week1Day1, this, OwMainWin);
        }

        private void Week1Day2_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week1Day2, this, OwMainWin);
        }

        private void Week1Day3_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week1Day3, this, OwMainWin);
        }

        private void Week1Day4_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week1Day4, this, OwMainWin);
        }

        private void Week1Day5_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week1Day5, this, OwMainWin);
        }

        private void Week1Day6_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week1Day6, this, OwMainWin);
        }

        private void Week1Day7_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week1Day7, this, OwMainWin);
        }

        private void Week2Day1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week2Day1, this, OwMainWin);
        }

        private void Week2Day2_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week2Day2, this, OwMainWin);
        }

        private void Week2Day3_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week2Day3, this, OwMainWin);
        }

        private void Week2Day4_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week2Day4, this, OwMainWin);
        }

        private void Week2Day5_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week2Day5, this, OwMainWin);
        }

        private void Week2Day6_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week2Day6, this, OwMainWin);
        }

        private void Week2Day7_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week2Day7, this, OwMainWin);
        }

        private void Week3Day1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week3Day1, this, OwMainWin);
        }

        private void Week3Day2_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week3Day2, this, OwMainWin);
        }

        private void Week3Day3_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week3Day3, this, OwMainWin);
        }

        private void Week3Day4_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week3Day4, this, OwMainWin);
        }

        private void Week3Day5_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week3Day5, this, OwMainWin);
        }

        private void Week3Day6_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week3Day6, this, OwMainWin);
        }

        private void Week3Day7_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week3Day7, this, OwMainWin);
        }

        private void Week4Day1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week4Day1, this, OwMainWin);
        }

        private void Week4Day2_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week4Day2, this, OwMainWin);
        }

        private void Week4Day3_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week4Day3, this, OwMainWin);
        }

        private void Week4Day4_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week4Day4, this, OwMainWin);
        }

        private void Week4Day5_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week4Day5, this, OwMainWin);
        }

        private void Week4Day6_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week4Day6, this, OwMainWin);
        }

        private void Week4Day7_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week4Day7, this, OwMainWin);
        }

        private void Week5Day1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week5Day1, this, OwMainWin);
        }

        private void Week5Day2_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week5Day2, this, OwMainWin);
        }

        private void Week5Day3_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week5Day3, this, OwMainWin);
        }

        private void Week5Day4_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week5Day4, this, OwMainWin);
        }

        private void Week5Day5_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week5Day5, this, OwMainWin);
        }

        private void Week5Day6_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week5Day6, this, OwMainWin);
        }

        private void Week5Day7_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week5Day7, this, OwMainWin);
        }

        private void Week6Day1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week6Day1, this, OwMainWin);
        }

        private void Week6Day2_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week6Day2, this, OwMainWin);
        }

        private void Week6Day3_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week6Day3, this, OwMainWin);
        }

        private void Week6Day4_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week6Day4, this, OwMainWin);
        }

        private void Week6Day5_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week6Day5, this, OwMainWin);
        }

        private void Week6Day6_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week6Day6, this, OwMainWin);
        }

        private void Week6Day7_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RMSDcontrol.RMInsert(Week6Day7, this, OwMainWin);
        }
        
        /// <summary>
        /// Stores the selected index as the hour text, so the items must run from hour 0 upward in
        /// order; index 9 gives "9". If the selection is cleared, SelectedIndex is -1 and "-1" is
        /// stored.
        /// </summary>
        private void HourCBX_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RMSDcontrol.RemindTime[0] = HourCBX.SelectedIndex.ToString();
        }

        /// <summary>
        /// Minutes are taken as five-minute steps from the index: index 3 gives "15", index 11
        /// gives "55". A cleared selection gives -1 * 5, stored as "-5".
        /// </summary>
        private void MinueCBX_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RMSDcontrol.RemindTime[1] = (MinueCBX.SelectedIndex * 5).ToString();
        }

        /// <summary>
        /// Order matters here: RMCtrlData reads the control before the label is rewritten, then the
        /// week text is advanced from the old label, and the grid is redrawn last so it matches the
        /// new label.
        /// </summary>
        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            RMSDcontrol.RmCtlt rmCtlt = new RMSDcontrol.RmCtlt();
            RMSDcontrol.OnDay[] RetOnDay = new RMSDcontrol.OnDay[15];
            RMSDcontrol.CtlCtr Arrangements = new RMSDcontrol.CtlCtr();

            // The call reads this control's state, using the owner window, and its result replaces
            // the RmCtlt created above.
            rmCtlt = RMSDcontrol.RMCtrlData(this, OwMainWin);

            var loadAndSaveSugg = MsgPathMgr.LoadAndSaveSugg;
            // Only a SaveStyle of exactly 1 appends the 15-slot RetOnDay array to
            // MsgPathMgr.CasheOnDay; any other value skips that step. The rest of the method runs
            // either way.
            if (loadAndSaveSugg.SaveStyle == 1)
            {
                MsgPathMgr.CasheOnDay.Add(RetOnDay);
            }

            // ChangeWeekStrings receives the whole current label text; its Date pair and Time
            // value make up the new label, with Time in the week position.
            Arrangements = RMSDcontrol.ChangeWeekStrings(YMLab.Content.ToString(), OwMainWin);
            YMLab.Content = Arrangements.Date[0] + "/" + Arrangements.Date[1] + ", Week " + Arrangements.Time;
            RMSDcontrol.RefreshCalendar(this, OwMainWin);
        }
    }
}
