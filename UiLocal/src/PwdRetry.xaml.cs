using System;
using PrilaVia;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UiLocal
{
    /// <summary>
    /// The wrong-password notice of the local page: Retry asks for the password again, Cancel
    /// gives up the file. The choice goes to Main through cbDataOut.
    /// </summary>
    public partial class PwdRetry : UserControl
    {
        public event EventHandler cbDataOut;

        public PwdRetry()
        {
            InitializeComponent();
        }

        public void ParameterInit(UI.Var obj)
        {
            ResourceDictionary dict = new ResourceDictionary();
            if (string.Compare(obj.language, "US") == 0)
                dict.Source = new Uri("/UiLocal;component/Lan/En.xaml", UriKind.Relative);
            else
                dict.Source = new Uri("/UiLocal;component/Lan/Jp.xaml", UriKind.Relative);

            Resources.MergedDictionaries.Add(dict);

            TitleHead.Content = dict["CautionContent"].ToString();
            Text1.Content = dict["VideoPwdText1Content"].ToString();
            Text2.Content = dict["VideoPwdText2Content"].ToString();
        }

        private void RetryPwdCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
            PAGE_CMD_INFO cmdInfo = new PAGE_CMD_INFO();
            cmdInfo.code = State.cbPwdCancel;
            cmdInfo.data = "";
            cbDataOut(null, new LoPageEventArgs() { PlayInfo = cmdInfo });
        }

        private void RetryPwdBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
            PAGE_CMD_INFO cmdInfo = new PAGE_CMD_INFO();
            cmdInfo.code = State.cbPwdRetry;
            cmdInfo.data = "";
            cbDataOut(null, new LoPageEventArgs() { PlayInfo = cmdInfo });
        }

        /// <summary>
        /// The host passes on every key release; Enter retries like the Retry button, and only
        /// while the notice is shown.
        /// </summary>
        public void CallKeyUp(KeyEventArgs e)
        {
            if (this.Visibility == Visibility.Visible && e.Key == Key.Return)
            {
                RetryPwdBtn_Click(null, null);
            }
        }
    }
}
