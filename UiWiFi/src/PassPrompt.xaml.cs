using static PrilaVia.UI;
using System;
using System.Windows;
using System.Windows.Controls;

namespace UiWiFi
{
    public partial class PassPrompt : UserControl
    {
        protected internal ResourceDictionary rsdict;
        public PassPrompt()
        {
            InitializeComponent();
            // Starts hidden; InitializeScale shows it.
            this.Visibility = System.Windows.Visibility.Hidden;
        }
        /// <summary>
        /// k chooses the notice: 0 input error, 1 passwords differ, 2 settings saved and device
        /// rebooting, 6 MAC list full. Loads English only when language is exactly "US".
        /// </summary>
        public void InitializeScale(Var GvObj, int k)
        {
            rsdict = new ResourceDictionary();
            if (string.Compare(GvObj.language, "US") == 0)
            {
                rsdict.Source = new Uri("/UiWiFi;component/Lan/En.xaml", UriKind.Relative);
            }
            else
            {
                rsdict.Source = new Uri("/UiWiFi;component/Lan/Jp.xaml", UriKind.Relative);
            }
            Resources.MergedDictionaries.Add(rsdict);
            this.Visibility = System.Windows.Visibility.Visible;

            Txt1.Content = rsdict[("WiPr" + k + "Txt1Content")].ToString();
            Txt2.Content = rsdict[("WiPr" + k + "Txt2Content")].ToString();

            if (GvObj.app.width > 1200)
            {
                this.TitleHead.FontSize = 24;
                this.Txt1.FontSize = this.Txt2.FontSize = 18;
                this.Okay.Height = 36;
                this.Okay.FontSize = 20;
            }
            else if (GvObj.app.width <= 1200 && GvObj.app.width > 1100)
            {
                this.TitleHead.FontSize = 23;
                this.Txt1.FontSize = this.Txt2.FontSize = 17;
                this.Okay.Height = 35;
                this.Okay.FontSize = 19;
            }
            else if (GvObj.app.width <= 1100 && GvObj.app.width > 1000)
            {
                this.TitleHead.FontSize = 22;
                this.Txt1.FontSize = this.Txt2.FontSize = 16;
                this.Okay.Height = 34;
                this.Okay.FontSize = 18;
            }
            else if (GvObj.app.width <= 1000 && GvObj.app.width > 900)
            {
                this.TitleHead.FontSize = 21;
                this.Txt1.FontSize = this.Txt2.FontSize = 15;
                this.Okay.Height = 32;
                this.Okay.FontSize = 17;
            }
            else if (GvObj.app.width <= 900)
            {
                this.TitleHead.FontSize = 20;
                this.Txt1.FontSize = this.Txt2.FontSize = 14;
                this.Okay.Height = 31;
                this.Okay.FontSize = 16;
            }
            UpdateDefaultStyle();
        }
        void Okay_Click(object sender, RoutedEventArgs e)
        {
            // Only hides the panel; a later InitializeScale call shows it again with fresh text.
            this.Visibility = System.Windows.Visibility.Hidden;
        }
    }
}
