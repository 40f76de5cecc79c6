/*
 * Shows a notice panel in one of four variants, each choosing which of Text1 to Text6 are visible
 * and filling them from English or Japanese resources. Every Show method resets cnt and, if none
 * is running, starts a DispatcherTimer that increments it, and cnt decides when the panel may
 * close. Text6 is visible only in the confirm-done variant, and its visibility switches the rules:
 * the three error variants close on a click after a short delay, while the confirm-done variant
 * needs a longer wait before a click closes it and also hides itself on the timer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace EvsaVan
{
    /// <summary>
    /// WiFiConfigure.xaml の相互作用ロジック
    /// </summary>
    public partial class WiFiConfigure : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Only the dictionary and language of this structure are used here; the dictionary is
        /// created once and re-pointed on each show.
        /// </summary>
        private SYS_OBJ mObj = new SYS_OBJ();
        /// <summary>
        /// Created by a Show method only when null and cleared when the panel closes; its interval
        /// is 800 ms for the error variants and 1000 ms for confirm-done, but a timer still running
        /// from an earlier show keeps the interval it started with.
        /// </summary>
        private DispatcherTimer Clock1S = null;
        /// <summary>
        /// Ticks since the last Show call, which sets it back to 0.
        /// </summary>
        private Int32 cnt = 0;

        public WiFiConfigure()
        {
            InitializeComponent();

            this.mObj.dict = new ResourceDictionary();
            this.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// For a hidden Text6 a click closes once cnt &gt; 2, that is after the third tick, about
        /// 2.4 s at 800 ms; for a visible Text6 it needs cnt &gt; 20, about 21 s at 1000 ms, and a
        /// live timer.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if ((cnt > 2 && Text6.Visibility.Equals(Visibility.Hidden))
                    || ((cnt > 20) && ((byte)Text6.Visibility == (byte)Visibility.Visible) && Clock1S != null))
                {
                    Visibility = Visibility.Hidden;
                    Clock1S.Stop();
                    Clock1S = null;
                }
            } 
        }

        /// <summary>
        /// Only the confirm-done variant closes itself here, after the 29th tick, about 29 s at
        /// 1000 ms; the error variants keep ticking until a click closes them.
        /// </summary>
        private void _1STimer_Tick(object sender, EventArgs e)
        {
            // The modulo keeps cnt below int.MaxValue, so the increment cannot overflow.
            cnt = (cnt + 1) % int.MaxValue;
            if ((cnt > 28) && ((byte)Text6.Visibility == (byte)Visibility.Visible) && Clock1S != null)
            {
                Visibility = Visibility.Hidden;
                Clock1S.Stop();
                Clock1S = null;
            }
        }

        /// <summary>
        /// Differs from ShowPwdFormatError only in the resource key for Text2.
        /// </summary>
        public void ShowMacFormatError(string strLanguage)
        {
            Visibility = Visibility.Visible;
            this.mObj.strLanguage = strLanguage;
            if (String.Compare(strLanguage, "US") == 0)
                this.mObj.dict.Source = new Uri(@"/EvsaVan;component/StringRes.xaml", UriKind.Relative);
            else
                this.mObj.dict.Source = new Uri(@"/EvsaVan;component/StringRes.ja.xaml", UriKind.Relative);
            this.Resources.MergedDictionaries.Add(this.mObj.dict);
            // Resetting cnt restarts the click delay for this variant even when the timer is
            // reused.
            cnt = 0;
            Text1.Visibility = System.Windows.Visibility.Hidden;
            Text2.Visibility = System.Windows.Visibility.Visible;
            Text3.Visibility = System.Windows.Visibility.Visible;
            Text4.Visibility = System.Windows.Visibility.Hidden;
            Text5.Visibility = System.Windows.Visibility.Hidden;
            Text6.Visibility = System.Windows.Visibility.Hidden;
            TitleText.Content = mObj.dict["CautionContent"].ToString();
            Text2.Content = mObj.dict["WiFText222Content"].ToString();
            Text3.Content = mObj.dict["WiFText33Content"].ToString();
            if (Clock1S == null)
            {
                Clock1S = new DispatcherTimer();
                Clock1S.Interval = TimeSpan.FromMilliseconds(800);
                Clock1S.Tick += new EventHandler(_1STimer_Tick);
                Clock1S.Start();
            }
        }

        public void ShowPwdFormatError(string strLanguage)
        {
            Visibility = Visibility.Visible;
            this.mObj.strLanguage = strLanguage;
            if (String.Compare(strLanguage, "US") == 0)
                this.mObj.dict.Source = new Uri(@"/EvsaVan;component/StringRes.xaml", UriKind.Relative);
            else
                this.mObj.dict.Source = new Uri(@"/EvsaVan;component/StringRes.ja.xaml", UriKind.Relative);
            this.Resources.MergedDictionaries.Add(this.mObj.dict);
            cnt = 0;
            Text1.Visibility = System.Windows.Visibility.Hidden;
            Text2.Visibility = System.Windows.Visibility.Visible;
            Text3.Visibility = System.Windows.Visibility.Visible;
            Text4.Visibility = System.Windows.Visibility.Hidden;
            Text5.Visibility = System.Windows.Visibility.Hidden;
            Text6.Visibility = System.Windows.Visibility.Hidden;
            TitleText.Content = mObj.dict["CautionContent"].ToString();
            Text2.Content = mObj.dict["WiFText22Content"].ToString();
            Text3.Content = mObj.dict["WiFText33Content"].ToString();
            if (Clock1S == null)
            {
                Clock1S = new DispatcherTimer();
                Clock1S.Interval = TimeSpan.FromMilliseconds(800);
                Clock1S.Tick += new EventHandler(_1STimer_Tick);
                Clock1S.Start();
            }
        }

        /// <summary>
        /// Shows only Text3, under a failure title instead of the caution title.
        /// </summary>
        public void ShowSocketFail(string strLanguage)
        {
            Visibility = Visibility.Visible;
            this.mObj.strLanguage = strLanguage;
            if (String.Compare(strLanguage, "US") == 0)
                this.mObj.dict.Source = new Uri(@"/EvsaVan;component/StringRes.xaml", UriKind.Relative);
            else
                this.mObj.dict.Source = new Uri(@"/EvsaVan;component/StringRes.ja.xaml", UriKind.Relative);
            this.Resources.MergedDictionaries.Add(this.mObj.dict);
            cnt = 0;
            Text1.Visibility = System.Windows.Visibility.Hidden;
            Text2.Visibility = System.Windows.Visibility.Hidden;
            Text3.Visibility = System.Windows.Visibility.Visible;
            Text4.Visibility = System.Windows.Visibility.Hidden;
            Text5.Visibility = System.Windows.Visibility.Hidden;
            Text6.Visibility = System.Windows.Visibility.Hidden;
            TitleText.Content = mObj.dict["FailTitle"].ToString();
            Text3.Content = mObj.dict["Format4TextContent"].ToString();
            if (Clock1S == null)
            {
                Clock1S = new DispatcherTimer();
                Clock1S.Interval = TimeSpan.FromMilliseconds(800);
                Clock1S.Tick += new EventHandler(_1STimer_Tick);
                Clock1S.Start();
            }
        }

        /// <summary>
        /// The only variant that shows Text6, which makes the click handler wait for cnt &gt; 20
        /// and lets the tick handler close the panel on its own.
        /// </summary>
        public void ShowMacConfirmDone(string strLanguage)
        {
            Visibility = Visibility.Visible;
            this.mObj.strLanguage = strLanguage;
            if (String.Compare(strLanguage, "US") == 0)
                this.mObj.dict.Source = new Uri(@"/EvsaVan;component/StringRes.xaml", UriKind.Relative);
            else
                this.mObj.dict.Source = new Uri(@"/EvsaVan;component/StringRes.ja.xaml", UriKind.Relative);
            this.Resources.MergedDictionaries.Add(this.mObj.dict);
            cnt = 0;
            Text1.Visibility = System.Windows.Visibility.Visible;
            Text2.Visibility = System.Windows.Visibility.Visible;
            Text3.Visibility = System.Windows.Visibility.Visible;
            Text4.Visibility = System.Windows.Visibility.Hidden;
            Text5.Visibility = System.Windows.Visibility.Visible;
            Text6.Visibility = System.Windows.Visibility.Visible;
            TitleText.Content = mObj.dict["CautionContent"].ToString();
            Text1.Content = mObj.dict["WiFText1Content"].ToString();
            Text2.Content = mObj.dict["WiFText2Content"].ToString();
            Text3.Content = mObj.dict["WiFText3Content"].ToString();
            Text5.Content = mObj.dict["WiFText5Content"].ToString();
            Text6.Content = mObj.dict["WiFText6Content"].ToString();
            if (Clock1S == null)
            {
                Clock1S = new DispatcherTimer();
                // The longer 1000 ms interval sets the time scale of both confirm-done thresholds,
                // 21 and 29 ticks.
                Clock1S.Interval = TimeSpan.FromMilliseconds(1000);
                Clock1S.Tick += new EventHandler(_1STimer_Tick);
                Clock1S.Start();
            }
        }
    }
}
