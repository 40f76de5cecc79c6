/*
 * A prompt panel that is sized and localised from the app settings and reports when the user
 * acknowledges it. ParameterInit should run before the panel is shown: it merges the English or
 * Japanese string dictionary and picks the width and font sizes for the screen-width tier.
 * Clicking OK collapses the panel and raises cbDataOut with the okay command code, so the host
 * learns of the choice only through that event.
 */
using static PrilaVia.UI;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace UiLive
{
    public partial class m1Prompt : UserControl
    {
        /// <summary>
        /// Writes to an attached debugger's output, with a fixed tag prefixed so these lines can be
        /// filtered.
        /// </summary>
        protected internal static void OutLog(string str)
        {
            Debugger.Log(0, null, "#### [Live-m1Pmt] " + str + "\r\n");
        }

        public m1Prompt()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised only by the OK click; the sender is always null and the args carry the command in
        /// PmtInfo.
        /// </summary>
        public event EventHandler cbDataOut = null;
        public void ParameterInit(Var g)
        {
            //
            // 根据语言设置 用户界面资源
            //
            ResourceDictionary rrDict = new ResourceDictionary();

            // Only an exact, case-sensitive "US" selects English; every other value falls back to
            // Japanese.
            if (string.Compare(g.language, "US") == 0)
                rrDict.Source = new Uri("/UiLive;component/Lan/En.xaml", UriKind.Relative);
            else
                rrDict.Source = new Uri("/UiLive;component/Lan/Jp.xaml", UriKind.Relative);

            // Each call adds another merged dictionary, so calling this more than once stacks
            // them.
            Resources.MergedDictionaries.Add(rrDict);

            // Height is always 40% of the app height, whatever the width tier.
            this.Height = (g.app.height * 0.4);

            //
            // 根据屏幕的大小，改变user control 的size 和 font
            //
            if (g.app.width > 1200)
            {
                // Narrower screens get a larger share of the width, from 46% here to 54% at 900 or
                // less; e.g. width 1150 falls in the next tier and gives 552.
                this.Width = (g.app.width * 0.46);

                TitleHead.FontSize = 24;
                Txt1.FontSize = 18;
                Txt2.FontSize = 18;
                Txt3.FontSize = 18;
                PmtOkBtn.FontSize = 20;

                PmtOkBtn.Height = 36;
            }

            else if (g.app.width <= 1200 && g.app.width > 1100)
            {
                this.Width = (g.app.width * 0.48);

                TitleHead.FontSize = 23;
                Txt1.FontSize = 17;
                Txt2.FontSize = 17;
                Txt3.FontSize = 17;
                PmtOkBtn.FontSize = 19;

                PmtOkBtn.Height = 35;
            }

            else if (g.app.width <= 1100 && g.app.width > 1000)
            {
                this.Width = (g.app.width * 0.50);

                TitleHead.FontSize = 22;
                Txt1.FontSize = 16;
                Txt2.FontSize = 16;
                Txt3.FontSize = 16;
                PmtOkBtn.FontSize = 18;

                PmtOkBtn.Height = 34;
            }

            else if (g.app.width <= 1000 && g.app.width > 900)
            {
                this.Width = (g.app.width * 0.52);

                TitleHead.FontSize = 21;
                Txt1.FontSize = 15;
                Txt2.FontSize = 15;
                Txt3.FontSize = 15;
                PmtOkBtn.FontSize = 17;

                PmtOkBtn.Height = 32;
            }
            else if (g.app.width <= 900)
            {
                // This catches every width not above 900, so exactly one tier always applies.
                this.Width = (g.app.width * 0.54);

                TitleHead.FontSize = 20;
                Txt1.FontSize = 14;
                Txt2.FontSize = 14;
                Txt3.FontSize = 14;
                PmtOkBtn.FontSize = 16;

                PmtOkBtn.Height = 31;
            }

            UpdateDefaultStyle();
        }

        private void PmtOkBtn_Click(object sender, RoutedEventArgs e)
        {
            // The panel hides itself before notifying, so the handler sees it already collapsed.
            this.Visibility = System.Windows.Visibility.Collapsed;

            PAGE_CMD_INFO t = default(PAGE_CMD_INFO);

            // 确认按钮代码
            t.code = State.cbPmtOkay;
            t.data = "";

            // With no subscriber the null-conditional call does nothing and the click only hides
            // the panel.
            cbDataOut?.Invoke(null, new LiPageEventArgs { PmtInfo = t });
        }
    }
}
