/*
 * A hidden prompt panel that is localised, sized and shown by ParameterInit, then hidden again
 * when its OK button is pressed, which reports the press to the owner through cbDataOut. The owner
 * must subscribe to cbDataOut and call ParameterInit before the user can see or press anything.
 * The press is reported as a PAGE_CMD_INFO carried in the LstInfo slot of RmPageEventArgs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using static PrilaVia.UI;

namespace UiRemote
{
    /// <summary>
    /// SpdSlowPrompt.xaml 的互動邏輯
    /// </summary>
    public partial class SpdSlowPrompt : UserControl
    {
        // Public Signals
        public event EventHandler cbDataOut;
        /// <summary>
        /// Holds the language dictionary merged into Resources by ParameterInit; it stays null
        /// until then.
        /// </summary>
        protected internal ResourceDictionary rcdict = null;
        public SpdSlowPrompt()
        {
            InitializeComponent();
            // Starts hidden so nothing shows before ParameterInit has set the language and size.
            this.Visibility = Visibility.Hidden;
            return;
        }

        public void ParameterInit(Var g)
        {
            rcdict = new ResourceDictionary();
            // The comparison is exact and case-sensitive, so only "US" picks the first dictionary;
            // any other value, including null, falls to the second.
            if (String.Compare(g.language, "US") == 0)
                rcdict.Source = new Uri("/UiRemote;component/Lan/ReEn.xaml", UriKind.Relative);
            else
                rcdict.Source = new Uri("/UiRemote;component/Lan/ReJp.xaml", UriKind.Relative);
            // Merging lets resource lookups in the control's XAML resolve to the chosen language's
            // entries; it runs before sizing and before the control becomes visible.
            Resources.MergedDictionaries.Add(rcdict);

            // Five width bands (over 1200, 1101–1200, 1001–1100, 901–1000, 900 or less) scale the
            // panel and fonts; narrower windows get a larger share of the window but smaller
            // fonts. Example: width 1150 and height 800 give 1150 × 0.54 = 621 by 800 × 0.41 =
            // 328.
            if (g.app.width > 1200)
            {
                this.Width = (double)g.app.width * 0.52;
                this.Height = (double)g.app.height * 0.40;

                TitleHead.FontSize = 24;
                Txt1.FontSize = 18;
                Txt2.FontSize = 18;
                Txt3.FontSize = 18;
                SpdPmtOkBtn.FontSize = 20;
                SpdPmtOkBtn.Height = 36;
            }
            else if (g.app.width <= 1200 && g.app.width > 1100)
            {
                this.Width = (double)g.app.width * 0.54;
                this.Height = (double)g.app.height * 0.41;

                TitleHead.FontSize = 23;
                Txt1.FontSize = 17;
                Txt2.FontSize = 17;
                Txt3.FontSize = 17;
                SpdPmtOkBtn.FontSize = 19;
                SpdPmtOkBtn.Height = 35;
            }
            else if (g.app.width <= 1100 && g.app.width > 1000)
            {
                this.Width = (double)g.app.width * 0.56;
                this.Height = (double)g.app.height * 0.42;

                TitleHead.FontSize = 22;
                Txt1.FontSize = 16;
                Txt2.FontSize = 16;
                Txt3.FontSize = 16;
                SpdPmtOkBtn.FontSize = 18;
                SpdPmtOkBtn.Height = 34;
            }
            else if (g.app.width <= 1000 && g.app.width > 900)
            {
                this.Width = (double)g.app.width * 0.58;
                this.Height = (double)g.app.height * 0.43;

                TitleHead.FontSize = 21;
                Txt1.FontSize = 15;
                Txt2.FontSize = 15;
                Txt3.FontSize = 15;
                SpdPmtOkBtn.FontSize = 17;
                SpdPmtOkBtn.Height = 32;
            }
            else if (g.app.width <= 900)
            {
                this.Width = (double)g.app.width * 0.60;
                this.Height = (double)g.app.height * 0.45;

                TitleHead.FontSize = 20;
                Txt1.FontSize = 14;
                Txt2.FontSize = 14;
                Txt3.FontSize = 14;
                SpdPmtOkBtn.FontSize = 16;
                SpdPmtOkBtn.Height = 31;
            }
            // Shown only after the language and size are applied.
            this.Visibility = Visibility.Visible;
            this.UpdateDefaultStyle();
            return;
        }
        // Private Methods
        private void SpdPmtOkBtn_Click(object sender, RoutedEventArgs e)
        {
            // Hides the prompt first, so it is already gone when the owner handles the event.
            this.Visibility = Visibility.Hidden;
            PAGE_CMD_INFO lstinfo = new PAGE_CMD_INFO();
            lstinfo.code = State.cbPmtOkay;
            lstinfo.data = "1";
            // The sender is passed as null, so handlers must identify the prompt from the code
            // State.cbPmtOkay in LstInfo rather than from the sender.
            cbDataOut(null, new RmPageEventArgs { LstInfo = lstinfo });
            return;
        }
    }

    /// <summary>
    /// Event payload with five PAGE_CMD_INFO slots; this prompt fills only LstInfo and leaves the
    /// others null.
    /// </summary>
    public class RmPageEventArgs : EventArgs
    {
        public PAGE_CMD_INFO SliderInfo { get; set; }
        public PAGE_CMD_INFO CalendarInfo { get; set; }
        public PAGE_CMD_INFO PwdInfo { get; set; }
        public PAGE_CMD_INFO LstInfo { get; set; }
        public PAGE_CMD_INFO DnInfo { get; set; }
    }
}
