/*
 * Shows a one-message notice whose text is picked by a caller-supplied index, sized to the
 * application width and hidden again by its Completed button. InitializeScale must run before
 * display, because it loads the language dictionary that the text lookups read and then makes the
 * control visible; Completed_Click only hides it, so the same instance can be shown again through
 * another call.
 */
using static PrilaVia.UI;
using System;
using System.Windows;
using System.Windows.Controls;

namespace UiSystem
{
    public partial class StDnLog : UserControl
    {
        protected internal ResourceDictionary rsdict;
        public StDnLog()
        {
            InitializeComponent();
        }
        public void InitializeScale(Var GvObj,int k)
        {
            rsdict = new ResourceDictionary();
            // Only an exact match with "US" loads English; any other value, null included
            // (string.Compare orders null before every string), falls back to the Japanese
            // dictionary.
            if (string.Compare(GvObj.language, "US") == 0)
            {
                rsdict.Source = new Uri("/UiSystem;component/Lan/En.xaml", UriKind.Relative);
            }
            else
            {
                rsdict.Source = new Uri("/UiSystem;component/Lan/Jp.xaml", UriKind.Relative);
            }
            Resources.MergedDictionaries.Add(rsdict);
            this.Visibility = System.Windows.Visibility.Visible;

            // A k of 0 picks the first message; every other value, negative ones included, picks
            // the second.
            if (k == 0)
            {
                Txt.Content = rsdict[("DnLogTxt1Content")].ToString();
            }
            else
            {
                Txt.Content = rsdict[("DnLogTxt2Content")].ToString();
            }

            // Five width bands; a width of 1050, for example, falls in the third band and gives
            // title 22, text 17 and a 35-high button with font 18.
            if (GvObj.app.width > 1200)
            {
                this.TitleHead.FontSize = 24;
                this.Txt.FontSize = 18;
                this.Completed.Height = 36;
                this.Completed.FontSize = 20;
            }
            else if (GvObj.app.width <= 1200 && GvObj.app.width > 1100)
            {
                this.TitleHead.FontSize = 23;
                this.Txt.FontSize = 17;
                this.Completed.Height = 34;
                this.Completed.FontSize = 19;
            }
            else if (GvObj.app.width <= 1100 && GvObj.app.width > 1000)
            {
                this.TitleHead.FontSize = 22;
                this.Txt.FontSize = 17;
                this.Completed.Height = 35;
                this.Completed.FontSize = 18;
            }
            else if (GvObj.app.width <= 1000 && GvObj.app.width > 900)
            {
                this.TitleHead.FontSize = 21;
                this.Txt.FontSize = 16;
                this.Completed.Height = 34;
                this.Completed.FontSize = 17;
            }
            else if (GvObj.app.width <= 900)
            {
                this.TitleHead.FontSize = 20;
                this.Txt.FontSize = 15;
                this.Completed.Height = 32;
                this.Completed.FontSize = 16;
            }
            UpdateDefaultStyle();
        }
        void Completed_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = System.Windows.Visibility.Hidden;
        }
        
    }
}
