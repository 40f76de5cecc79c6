using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static PrilaVia.UI;

namespace UiRemote
{
    /// <summary>
    /// Password entry, after EvsaVan.RmInputVideoPwd, answering through cbDataOut (PwdInfo).
    /// Mode 0 asks for the video password, mode 1 for the download password. Confirm sends
    /// cbPwdConfirm "password,mode"; cancel sends cbPwdCancel "mode".
    /// </summary>
    public partial class Password : UserControl
    {
        public event EventHandler cbDataOut;
        int mode;

        public Password()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clears and focuses the box; the texts come from the page's language dictionary.
        /// </summary>
        public void ParameterInit(Var g, int mode)
        {
            this.mode = mode;
            TitleHead.SetResourceReference(ContentControl.ContentProperty, mode == 1 ? "RmInputDnPwdTitle" : "RmInputVideoPwdTitle");
            PassBox.Password = "";
            PassBox.Focus();
        }

        /// <summary>
        /// The page passes every key-up; Enter confirms while the panel is shown.
        /// </summary>
        public void CallKeyUp(KeyEventArgs e)
        {
            if (Visibility == Visibility.Visible && e.Key == Key.Return)
                Confirm();
        }

        // Digits only, as the sibling.
        private void PassBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = new Regex("[^0-9]").IsMatch(e.Text);
        }

        private void PwdConfirmBtn_Click(object sender, RoutedEventArgs e)
        {
            Confirm();
        }

        private void PwdCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
            PAGE_CMD_INFO info = new PAGE_CMD_INFO();
            info.code = State.cbPwdCancel;
            info.data = mode.ToString();
            cbDataOut?.Invoke(null, new RmPageEventArgs { PwdInfo = info });
        }

        void Confirm()
        {
            this.Visibility = Visibility.Hidden;
            PAGE_CMD_INFO info = new PAGE_CMD_INFO();
            info.code = State.cbPwdConfirm;
            info.data = PassBox.Password + "," + mode.ToString();
            cbDataOut?.Invoke(null, new RmPageEventArgs { PwdInfo = info });
        }
    }
}
