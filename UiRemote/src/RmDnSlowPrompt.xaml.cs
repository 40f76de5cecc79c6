using System;
using System.Windows;
using System.Windows.Controls;

namespace UiRemote
{
    /// <summary>
    /// Asks whether a slow download goes on. Yes sends cbDnPmtYes, No sends cbDnPmtNo through
    /// cbDataOut (LstInfo); the page closes the download panel on No.
    /// </summary>
    public partial class RmDnSlowPrompt : UserControl
    {
        public event EventHandler cbDataOut;

        public RmDnSlowPrompt()
        {
            InitializeComponent();
        }

        public void HideDLG()
        {
            this.Visibility = Visibility.Hidden;
        }

        private void DnPmtYesBtn_Click(object sender, RoutedEventArgs e)
        {
            Send(State.cbDnPmtYes);
        }

        private void DnPmtNoBtn_Click(object sender, RoutedEventArgs e)
        {
            Send(State.cbDnPmtNo);
        }

        void Send(State code)
        {
            this.Visibility = Visibility.Hidden;
            PAGE_CMD_INFO info = new PAGE_CMD_INFO();
            info.code = code;
            info.data = "";
            cbDataOut?.Invoke(null, new RmPageEventArgs { LstInfo = info });
        }
    }
}
