using System;
using System.Windows;
using System.Windows.Controls;
using static PrilaVia.UI;

namespace UiRemote
{
    /// <summary>
    /// Download progress, after EvsaVan.RmDnLoad, answering through cbDataOut (DnInfo): cancel
    /// sends cbDnCancel, OK (shown by the page once the export ends) sends cbDnOkay. The page
    /// rewrites the percentage at the end of Txt1 and Txt2.
    /// </summary>
    public partial class RmDnload : UserControl
    {
        public event EventHandler cbDataOut;

        public RmDnload()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the panel at 00% with Cancel, and OK hidden.
        /// </summary>
        public void ParameterInit(Var g)
        {
            Txt1.Content = TryFindResource("RmDnText1Content") + "   00%";
            Txt2.Content = TryFindResource("RmDnText2Content") + "   00%";
            RmDnCancelBtn.Visibility = Visibility.Visible;
            RmDnOkayBtn.Visibility = Visibility.Hidden;
            this.Visibility = Visibility.Visible;
        }

        public void HideDLG()
        {
            this.Visibility = Visibility.Hidden;
        }

        private void RmDnCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            Send(State.cbDnCancel);
        }

        private void RmDnOkayBtn_Click(object sender, RoutedEventArgs e)
        {
            Send(State.cbDnOkay);
        }

        void Send(State code)
        {
            this.Visibility = Visibility.Hidden;
            PAGE_CMD_INFO info = new PAGE_CMD_INFO();
            info.code = code;
            info.data = "";
            cbDataOut?.Invoke(null, new RmPageEventArgs { DnInfo = info });
        }
    }
}
