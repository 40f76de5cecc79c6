using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static PrilaVia.UI;

namespace UiRemote
{
    /// <summary>
    /// Wrong-password notice, after EvsaVan.RmRetryVideoPwd, answering through cbDataOut (PwdInfo):
    /// retry sends cbPwdRetry with the mode to ask again (0 video, 1 download), cancel sends
    /// cbPwdCancel with the mode.
    /// </summary>
    public partial class PwdRetry : UserControl
    {
        public event EventHandler cbDataOut;
        int mode;

        public PwdRetry()
        {
            InitializeComponent();
        }

        public void ParameterInit(Var g, int mode)
        {
            this.mode = mode;
        }

        /// <summary>
        /// The page passes every key-up; Enter retries while the panel is shown.
        /// </summary>
        public void CallKeyUp(KeyEventArgs e)
        {
            if (Visibility == Visibility.Visible && e.Key == Key.Return)
                Send(State.cbPwdRetry);
        }

        private void RetryPwdBtn_Click(object sender, RoutedEventArgs e)
        {
            Send(State.cbPwdRetry);
        }

        private void RetryPwdCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            Send(State.cbPwdCancel);
        }

        void Send(State code)
        {
            this.Visibility = Visibility.Hidden;
            PAGE_CMD_INFO info = new PAGE_CMD_INFO();
            info.code = code;
            info.data = mode.ToString();
            cbDataOut?.Invoke(null, new RmPageEventArgs { PwdInfo = info });
        }
    }
}
