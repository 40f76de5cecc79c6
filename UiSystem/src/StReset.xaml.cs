/*
 * Runs a reset confirmation dialog. InitializeScale loads the language dictionary, shows the
 * control and sizes its header, body text and ten paired left and right labels to the application
 * width. Reset_Click reports State.cbReset through cbDataOut and then hides the dialog, while
 * Cancel_Click only hides it. InitializeScale must run before the dialog is used, so that its
 * resources and sizes are in place.
 */
using static PrilaVia.UI;
using System;
using System.Windows;
using System.Windows.Controls;


namespace UiSystem
{
    /// <summary>
    /// Interaction logic for StReset.xaml
    /// </summary>
    public partial class StReset : UserControl
    {
        protected internal ResourceDictionary rsdict;
        /// <summary>
        /// Raised only by Reset_Click, always with a null sender and a SyPageEventArgs whose
        /// PageInfo carries the command code.
        /// </summary>
        public event EventHandler cbDataOut;
        public StReset()
        {
            InitializeComponent();
        }
        public void InitializeScale(Var GvObj)
        {
            rsdict = new ResourceDictionary();
            // Only an exact "US" selects English; anything else, null included, loads Japanese.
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
            // Six width bands. Each band lowers the header and every body label by one point, from
            // 24 and 18 above 1200 down to 20 and 14 above 800 up to 900. Within a band, all
            // eleven body labels share one size.
            if (GvObj.app.width > 1200)
            {
                this.HdLab.FontSize = 24;
                this.TxtLab.FontSize = 18;
                this.L1Lab.FontSize = 18;
                this.R1Lab.FontSize = 18;
                this.L2Lab.FontSize = 18;
                this.R2Lab.FontSize = 18;
                this.L3Lab.FontSize = 18;
                this.R3Lab.FontSize = 18;
                this.L4Lab.FontSize = 18;
                this.R4Lab.FontSize = 18;
                this.L5Lab.FontSize = 18;
                this.R5Lab.FontSize = 18;
            }
            else if (GvObj.app.width <= 1200 && GvObj.app.width > 1100)
            {
                this.HdLab.FontSize = 23;
                this.TxtLab.FontSize = 17;
                this.L1Lab.FontSize = 17;
                this.R1Lab.FontSize = 17;
                this.L2Lab.FontSize = 17;
                this.R2Lab.FontSize = 17;
                this.L3Lab.FontSize = 17;
                this.R3Lab.FontSize = 17;
                this.L4Lab.FontSize = 17;
                this.R4Lab.FontSize = 17;
                this.L5Lab.FontSize = 17;
                this.R5Lab.FontSize = 17;
            }
            else if (GvObj.app.width <= 1100 && GvObj.app.width > 1000)
            {
                this.HdLab.FontSize = 22;
                this.TxtLab.FontSize = 16;
                this.L1Lab.FontSize = 16;
                this.R1Lab.FontSize = 16;
                this.L2Lab.FontSize = 16;
                this.R2Lab.FontSize = 16;
                this.L3Lab.FontSize = 16;
                this.R3Lab.FontSize = 16;
                this.L4Lab.FontSize = 16;
                this.R4Lab.FontSize = 16;
                this.L5Lab.FontSize = 16;
                this.R5Lab.FontSize = 16;
            }
            else if (GvObj.app.width <= 1000 && GvObj.app.width > 900)
            {
                this.HdLab.FontSize = 21;
                this.TxtLab.FontSize = 15;
                this.L1Lab.FontSize = 15;
                this.R1Lab.FontSize = 15;
                this.L2Lab.FontSize = 15;
                this.R2Lab.FontSize = 15;
                this.L3Lab.FontSize = 15;
                this.R3Lab.FontSize = 15;
                this.L4Lab.FontSize = 15;
                this.R4Lab.FontSize = 15;
                this.L5Lab.FontSize = 15;
                this.R5Lab.FontSize = 15;
            }
            else if (GvObj.app.width <= 900 && GvObj.app.width > 800)
            {
                this.HdLab.FontSize = 20;
                this.TxtLab.FontSize = 14;
                this.L1Lab.FontSize = 14;
                this.R1Lab.FontSize = 14;
                this.L2Lab.FontSize = 14;
                this.R2Lab.FontSize = 14;
                this.L3Lab.FontSize = 14;
                this.R3Lab.FontSize = 14;
                this.L4Lab.FontSize = 14;
                this.R4Lab.FontSize = 14;
                this.L5Lab.FontSize = 14;
                this.R5Lab.FontSize = 14;
            }
            else
            {
                // Reached for every width of 800 or less, giving a header of 18 and body labels of
                // 13; a width of 800 lands here, while 850 gets 20 and 14.
                this.HdLab.FontSize = 18;
                this.TxtLab.FontSize = 13;
                this.L1Lab.FontSize = 13;
                this.R1Lab.FontSize = 13;
                this.L2Lab.FontSize = 13;
                this.R2Lab.FontSize = 13;
                this.L3Lab.FontSize = 13;
                this.R3Lab.FontSize = 13;
                this.L4Lab.FontSize = 13;
                this.R4Lab.FontSize = 13;
                this.L5Lab.FontSize = 13;
                this.R5Lab.FontSize = 13;
            }
            UpdateDefaultStyle();
        }

        void Reset_Click(object sender, RoutedEventArgs e)
        {
            // The command is raised before the dialog hides, so the handler runs while it is still
            // visible; if a handler throws, the hide is skipped.
            PAGE_CMD_INFO CmdInfo = new PAGE_CMD_INFO();
            CmdInfo.code = State.cbReset;
            // There is no null check, so a cbDataOut handler must be attached before Reset is
            // clicked.
            this.cbDataOut(null, new SyPageEventArgs() { PageInfo = CmdInfo });
            this.Visibility = System.Windows.Visibility.Hidden;
        }
        void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without raising cbDataOut, so the listener receives no command.
            this.Visibility = System.Windows.Visibility.Hidden;
        }

    }
}
