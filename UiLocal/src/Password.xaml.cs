using System;
using PrilaVia;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UiLocal
{
    /// <summary>
    /// The video password prompt of the local page. The answer goes to Main through cbDataOut.
    /// </summary>
    public partial class Password : UserControl
    {
        public event EventHandler cbDataOut;

        public Password()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the title in the page's language and clears the box.
        /// </summary>
        public void ParameterInit(UI.Var obj)
        {
            ResourceDictionary dict = new ResourceDictionary();
            if (string.Compare(obj.language, "US") == 0)
                dict.Source = new Uri("/UiLocal;component/Lan/En.xaml", UriKind.Relative);
            else
                dict.Source = new Uri("/UiLocal;component/Lan/Jp.xaml", UriKind.Relative);

            Resources.MergedDictionaries.Add(dict);

            TitleHead.Content = dict["VideoPwdTitleContent"].ToString();

            VideoPwd.Password = "";
        }

        /// <summary>
        /// Blocks any composed text that contains a character other than 0-9.
        /// </summary>
        private void PasswordValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9]");
            e.Handled = regex.IsMatch(e.Text);
        }

        private void VideoPwdCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
            PAGE_CMD_INFO cmdInfo = new PAGE_CMD_INFO();
            cmdInfo.code = State.cbPwdCancel;
            cmdInfo.data = "";
            cbDataOut(null, new LoPageEventArgs() { PlayInfo = cmdInfo });
        }

        private void VideoPwdConfirmBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
            PAGE_CMD_INFO cmdInfo = new PAGE_CMD_INFO();
            cmdInfo.code = State.cbPwdConfirm;
            cmdInfo.data = VideoPwd.Password;
            cbDataOut(null, new LoPageEventArgs() { PlayInfo = cmdInfo });
        }

        /// <summary>
        /// The host passes on every key release; Enter submits like OK, and only while the
        /// prompt is shown.
        /// </summary>
        public void CallKeyUp(KeyEventArgs e)
        {
            if (this.Visibility == Visibility.Visible && e.Key == Key.Return)
            {
                VideoPwdConfirmBtn_Click(null, null);
            }
        }
    }
}
