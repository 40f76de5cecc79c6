/*
 * Drives a format dialog through three stages that share the rsdict, MessageTextShow, cnt and
 * Clock500MS fields. InitializeScale shows the prompt with the Format and Cancel buttons.
 * Format_Click replaces the prompt with a progress message animated by a 500 ms DispatcherTimer
 * and raises cbDataOut with State.cbFormat. Show031PED or Show031FAL is then called to present the
 * result, and each one stops and drops the timer; OK then raises cbDataOut with State.cbExit.
 * InitializeScale must run first, since the other methods read their strings from rsdict.
 */
using static PrilaVia.UI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace UiSystem
{
    public partial class StFormat : UserControl
    {
        protected internal ResourceDictionary rsdict;
        public event EventHandler cbDataOut;
        /// <summary>
        /// Null while no animation runs; Format_Click creates it, and both Show methods stop it and
        /// set it back to null so the next run builds a fresh one.
        /// </summary>
        private DispatcherTimer Clock500MS = null;
        /// <summary>
        /// Full progress text that the tick handler trims; while it is null, ticks leave T2
        /// untouched.
        /// </summary>
        private string MessageTextShow;
        /// <summary>
        /// Its remainder mod 4 picks how much of the message tail to show; it is not reset between
        /// runs, so an animation may start partway through its cycle.
        /// </summary>
        private int cnt;
        public StFormat()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Also puts the title, T1, T2, T3 and lineBar back to their starting text, rows and
        /// alignment, undoing what Show031PED or Show031FAL changed, so the dialog can be reused
        /// after a run. Clearing MessageTextShow makes any timer tick leave T2 alone.
        /// </summary>
        public void InitializeScale(Var GvObj)
        {
            rsdict = new ResourceDictionary();
            if (string.Compare(GvObj.language, "US") == 0)
            {
                rsdict.Source = new Uri("/UiSystem;component/Lan/En.xaml", UriKind.Relative);
            }
            else
            {
                rsdict.Source = new Uri("/UiSystem;component/Lan/Jp.xaml", UriKind.Relative);
            }
            Resources.MergedDictionaries.Add(rsdict);
            MessageTextShow = null;
            Format.Visibility = System.Windows.Visibility.Visible;
            Cancel.Visibility = System.Windows.Visibility.Visible;
            OK.Visibility = System.Windows.Visibility.Hidden;
            T1.Visibility = System.Windows.Visibility.Visible;
            T3.Visibility = System.Windows.Visibility.Hidden;
            TitleHead.Visibility = System.Windows.Visibility.Visible;
            TitleHead.SetResourceReference(ContentProperty, "FmtTitleContent");
            T1.SetResourceReference(ContentProperty, "Fmt1T1Content");
            T2.SetResourceReference(ContentProperty, "Fmt1T2Content");
            Grid.SetRow(T1, 3);
            Grid.SetRowSpan(T1, 4);
            Grid.SetRow(T2, 5);
            Grid.SetRowSpan(T2, 4);
            T1.VerticalAlignment = VerticalAlignment.Center;
            T1.VerticalContentAlignment = VerticalAlignment.Center;
            T3.VerticalAlignment = VerticalAlignment.Center;
            T3.VerticalContentAlignment = VerticalAlignment.Center;
            Grid.SetRow(lineBar, 2);
            // A width of 950, for example, gives title 21, texts 15 and an OK button 27 high with
            // font 17.
            if (GvObj.app.width > 1200)
            {
                this.TitleHead.FontSize = 24;
                this.T1.FontSize = 18;
                this.T2.FontSize = 18;
                this.T3.FontSize = 18;
                this.OK.Height = 30;
                this.OK.FontSize = 20;
            }
            else if (GvObj.app.width <= 1200 && GvObj.app.width > 1100)
            {
                this.TitleHead.FontSize = 23;
                this.T1.FontSize = 17;
                this.T2.FontSize = 17;
                this.T3.FontSize = 17;
                this.OK.Height = 29;
                this.OK.FontSize = 19;
            }
            else if (GvObj.app.width <= 1100 && GvObj.app.width > 1000)
            {
                this.TitleHead.FontSize = 22;
                this.T1.FontSize = 16;
                this.T2.FontSize = 16;
                this.T3.FontSize = 16;
                this.OK.Height = 28;
                this.OK.FontSize = 18;
            }
            else if (GvObj.app.width <= 1000 && GvObj.app.width > 900)
            {
                this.TitleHead.FontSize = 21;
                this.T1.FontSize = 15;
                this.T2.FontSize = 15;
                this.T3.FontSize = 15;
                this.OK.Height = 27;
                this.OK.FontSize = 17;
            }
            else if (GvObj.app.width <= 900)
            {
                this.TitleHead.FontSize = 20;
                this.T1.FontSize = 14;
                this.T2.FontSize = 14;
                this.T3.FontSize = 14;
                this.OK.Height = 24;
                this.OK.FontSize = 16;
            }
            this.Visibility = System.Windows.Visibility.Visible;
            UpdateDefaultStyle();
        }
        public void Show031PED()
        {
            T1.Visibility = System.Windows.Visibility.Visible;
            T3.Visibility = System.Windows.Visibility.Visible;
            OK.Visibility = System.Windows.Visibility.Visible;
            TitleHead.Visibility = System.Windows.Visibility.Hidden;
            // With TitleHead hidden, T1, T2 and T3 stack from row 2 down, T1 bottom-aligned and T3
            // top-aligned, so the three result lines read as one block, and lineBar moves below
            // them to row 8.
            T1.Content = rsdict[("Fmt3T1Content")].ToString();
            T2.Content = rsdict[("Fmt3T2Content")].ToString();
            T3.Content = rsdict[("Fmt3T3Content")].ToString();
            Grid.SetRow(T1, 2);
            Grid.SetRowSpan(T1, 2);
            T1.VerticalAlignment = VerticalAlignment.Bottom;
            T1.VerticalContentAlignment = VerticalAlignment.Bottom;
            Grid.SetRow(T2, 4);
            Grid.SetRowSpan(T2, 2);
            T3.VerticalAlignment = VerticalAlignment.Top;
            T3.VerticalContentAlignment = VerticalAlignment.Top;
            Grid.SetRow(lineBar, 8);
            // The timer is stopped before its reference is dropped; dropping it alone would leave
            // it ticking and rewriting T2 over the result text.
            if (Clock500MS != null)
            {
                Clock500MS.Stop();
            }
            Clock500MS = null;
        }
        public void Show031FAL()
        {
            T1.Visibility = System.Windows.Visibility.Hidden;
            T2.Visibility = System.Windows.Visibility.Visible;

            // Assigning Content directly replaces the resource reference set in InitializeScale,
            // which is why that method reattaches it.
            TitleHead.Content = rsdict[("FailTitle")].ToString();
            T2.Content = rsdict[("Fmt4TxtContent")].ToString();
            if (Clock500MS != null)
            {
                Clock500MS.Stop();
            }
            Clock500MS = null;
        }
        private void _500msTimer_Tick(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(MessageTextShow))
            {
                // cnt % 4 runs from 0 to 3, so the shown length grows from three characters short
                // of the full text up to all of it. A 13-character message shows 10, 11, 12 and
                // then 13 characters before the cycle repeats. The text needs at least three
                // characters, or Substring gets a negative length.
                T2.Content = MessageTextShow.Substring(0, MessageTextShow.Length - 3 + cnt % 4);
            }
            // Wrapping at int.MaxValue keeps the increment from overflowing.
            cnt = (cnt + 1) % int.MaxValue;
        }
        void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Hides the dialog without raising cbDataOut, so no command is sent.
            this.Visibility = System.Windows.Visibility.Hidden;
        }
        void Format_Click(object sender, RoutedEventArgs e)
        {
            Format.Visibility = System.Windows.Visibility.Hidden;
            Cancel.Visibility = System.Windows.Visibility.Hidden;
            T1.Visibility = System.Windows.Visibility.Hidden;
            // Setting T2 here shows the message at once instead of waiting 500 ms for the first
            // tick.
            T2.Content = rsdict[("Fmt2TxtContent")].ToString();
            MessageTextShow = rsdict[("Fmt2TxtContent")].ToString();
            // A repeated click while a timer exists does not start a second one.
            if (Clock500MS == null)
            {
                Clock500MS = new DispatcherTimer();
                Clock500MS.Interval = TimeSpan.FromMilliseconds(500);
                Clock500MS.Tick += new EventHandler(_500msTimer_Tick);
                Clock500MS.Start();
            }
            PAGE_CMD_INFO CmdInfo = new PAGE_CMD_INFO();
            CmdInfo.code = State.cbFormat;
            // cbDataOut is invoked without a null check, so a handler must be attached before the
            // button can be clicked.
            cbDataOut(null, new SyPageEventArgs() { PageInfo = CmdInfo });
        }
        void OK_Click(object sender, RoutedEventArgs e)
        {
            PAGE_CMD_INFO CmdInfo = new PAGE_CMD_INFO();
            // OK only reports State.cbExit; it leaves this control's visibility unchanged.
            CmdInfo.code = State.cbExit;
            cbDataOut(null, new SyPageEventArgs() { PageInfo = CmdInfo });
        }

    }
}
