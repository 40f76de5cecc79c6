/*
 * Shows the outcome of a reset in one of two layouts, and both use only the second text line.
 * Show032FAL loads the failure title and text with no Completed button; it neither changes
 * visibility nor records a window handle. ShowError makes the control visible, stores the handle,
 * and shows the done title with a Completed button. Completed sends WM_COPYDATA to the stored
 * handle, with an empty structure and its code, and then hides the control. Either layout can also
 * be dismissed with a left click.
 */
using System;
using PrilaVia;
using System.Windows;
using System.Windows.Input;

namespace EvsaVan
{
    /// <summary>
    /// ResetCallBackPrompt.xaml 的互動邏輯
    /// </summary>
    public partial class ResetCallBackPrompt : System.Windows.Controls.UserControl
    {
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Both show methods leave Text1 hidden and Text2 visible, so after either one a
                // left click anywhere on the control hides it.
                if (Text1.Visibility == Visibility.Hidden && Text2.Visibility == Visibility.Visible)
                    this.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private SYS_OBJ mObj;

        public ResetCallBackPrompt()
        {
            InitializeComponent();
            mObj.dict = new ResourceDictionary();
        }

        public void Dispose()
        {
            System.GC.Collect();
            System.GC.SuppressFinalize(this);
        }

        public void Show032FAL(String strLanguage)
        {
            if (String.Compare(strLanguage, "US") == 0)
                mObj.dict.Source = new Uri("/EvsaVan;component/StringRes.xaml", UriKind.Relative);
            else
                mObj.dict.Source = new Uri("/EvsaVan;component/StringRes.ja.xaml", UriKind.Relative);
            this.Resources.MergedDictionaries.Add(mObj.dict);

            Title.Content = mObj.dict["FailTitle"].ToString();
            Text2.Content = mObj.dict["Format4TextContent"].ToString();
            Text1.Visibility = Visibility.Hidden;
            Text2.Visibility = Visibility.Visible;
            Text3.Visibility = Visibility.Hidden;
            // With the button hidden, this layout can be dismissed only by clicking, and no
            // message goes to the host.
            CompletedBtn.Visibility = Visibility.Hidden;
        }

        public void ShowError(IntPtr hWnd, String strLanguage)
        {
            this.Visibility = System.Windows.Visibility.Visible;
            mObj.MainHandle = hWnd;

            if (String.Compare(strLanguage, "US") == 0)
                mObj.dict.Source = new Uri("/EvsaVan;component/StringRes.xaml", UriKind.Relative);
            else
                mObj.dict.Source = new Uri("/EvsaVan;component/StringRes.ja.xaml", UriKind.Relative);
            this.Resources.MergedDictionaries.Add(mObj.dict);

            Title.Content = mObj.dict["DoneTitleContent"].ToString();
            Text2.Content = mObj.dict["ResetCbSCSTextContent"].ToString();
            Text1.Visibility = Visibility.Hidden;
            Text2.Visibility = Visibility.Visible;
            Text3.Visibility = Visibility.Hidden;
            CompletedBtn.Visibility = Visibility.Visible;
        }

        private void ResetCBCompletedBtn_Click(object sender, RoutedEventArgs e)
        {
            COPYDATASTRUCT cd = new COPYDATASTRUCT();
            // This depends on ShowError having stored the handle. Show032FAL keeps the button
            // hidden, so this handler runs only after ShowError.
            Win.SendMessage(mObj.MainHandle, Win.WM_COPYDATA, 0x0BB00002u, ref cd);
            this.Visibility = Visibility.Hidden;
        }
    }
}
