/*
 * Shows a two-line notice with the caller's string on the first line and one of two dictionary
 * messages, chosen by type, on the second, then hides itself when Okay is clicked.
 */
using static PrilaVia.UI;
using System;
using System.Windows;
using System.Windows.Controls;

namespace UiSystem
{
    public partial class StPasPrompt : UserControl
    {
        public event EventHandler cbDataOut;
        public StPasPrompt()
        {
            InitializeComponent();
        }
        public void ParameterInit(Var obj, int type, string str)
        {
            // The dictionary is local, so its strings are reachable only within this call and
            // through the merged resources.
            ResourceDictionary dict = new ResourceDictionary();
            if (string.Compare(obj.language, "US") == 0)
            {
                dict.Source = new Uri(@"/UiSystem;component/Lan/En.xaml", UriKind.Relative);
            }
            else
            {
                dict.Source = new Uri(@"/UiSystem;component/Lan/Jp.xaml", UriKind.Relative);
            }
            Resources.MergedDictionaries.Add(dict);
            // Both lines start hidden, so a type other than 0 or 1 shows the control with neither
            // line visible.
            this.Txt1.Visibility = System.Windows.Visibility.Hidden;
            this.Txt2.Visibility = System.Windows.Visibility.Hidden;
            this.Visibility = System.Windows.Visibility.Visible;
            if (type == 0)
            {
                // The caller's string is placed as given, with no lookup in the dictionary.
                Txt1.Content = str;
                Txt2.Content = dict[("StPwdPromptT1Content")].ToString();
                this.Txt1.Visibility = System.Windows.Visibility.Visible;
                this.Txt2.Visibility = System.Windows.Visibility.Visible;
            }
            else if (type == 1)
            {
                Txt1.Content = str;
                Txt2.Content = dict[("StPwdPromptT2Content")].ToString();
                this.Txt1.Visibility = System.Windows.Visibility.Visible;
                this.Txt2.Visibility = System.Windows.Visibility.Visible;
            }

            UpdateDefaultStyle();
        }
        void Okay_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = System.Windows.Visibility.Hidden;
        }
    }
}
