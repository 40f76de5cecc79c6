using System;
using System.Windows;
using System.Windows.Controls;
using static PrilaVia.UI;

namespace UiRemote
{
    /// <summary>
    /// Says that a recording list came without recordings. OK sends cbPmtOkay "0" through
    /// cbDataOut (LstInfo), which the page turns into rmReset for the host.
    /// </summary>
    public partial class LstPrompt : UserControl
    {
        public event EventHandler cbDataOut;

        public LstPrompt()
        {
            InitializeComponent();
        }

        public void ParameterInit(Var g, string lst)
        {
            Txt1.Content = TryFindResource("RmLstText") + " " + lst;
            this.Visibility = Visibility.Visible;
        }

        private void LstPmtOkBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
            PAGE_CMD_INFO info = new PAGE_CMD_INFO();
            info.code = State.cbPmtOkay;
            info.data = "0";
            cbDataOut?.Invoke(null, new RmPageEventArgs { LstInfo = info });
        }
    }
}
