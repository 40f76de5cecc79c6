/*
 * Shows a yes/no prompt over a host window and reports the user's answer back to that window.
 * ShowError makes the control visible, stores the window handle, and merges the English string
 * resources when the language is exactly "US"; any other value, including null, loads the Japanese
 * ones. Each button sends WM_COPYDATA to the stored handle, with an empty COPYDATASTRUCT and its
 * own code, and then hides the control.
 */
using System;
using PrilaVia;
using System.Windows;

namespace EvsaVan
{
    /// <summary>
    /// LivePrompt.xaml 的互動邏輯
    /// </summary>
    public partial class LivePrompt : System.Windows.Controls.UserControl, IDisposable
    {
        public LivePrompt()
        {
            InitializeComponent();
            // The control starts hidden so that its buttons are not shown before ShowError has
            // stored the target handle.
            this.Visibility = System.Windows.Visibility.Hidden;
            mObj.dict = new ResourceDictionary();
        }

        public void Dispose()
        {
            System.GC.Collect();
            System.GC.SuppressFinalize(this);
        }

        private SYS_OBJ mObj;

        public void ShowError(IntPtr hWnd, String strLanguage)
        {
            this.Visibility = System.Windows.Visibility.Visible;
            mObj.MainHandle = hWnd;

            if (String.Compare(strLanguage, "US") == 0)
                mObj.dict.Source = new Uri("/EvsaVan;component/StringRes.xaml", UriKind.Relative);                        
            else
                mObj.dict.Source = new Uri("/EvsaVan;component/StringRes.ja.xaml", UriKind.Relative);                
            this.Resources.MergedDictionaries.Add(mObj.dict);
        }

        private void LiYesBtn_Click(object sender, RoutedEventArgs e)
        {
            COPYDATASTRUCT cd = new COPYDATASTRUCT();                        
            // SendMessage waits until the host has handled the message, and only then does the
            // prompt hide.
            Win.SendMessage(mObj.MainHandle, Win.WM_COPYDATA, 0x0BB00400u, ref cd);
            this.Visibility = System.Windows.Visibility.Hidden;
        }

        private void LiNoBtn_Click(object sender, RoutedEventArgs e)
        {                        
            COPYDATASTRUCT cd = new COPYDATASTRUCT();            
            Win.SendMessage(mObj.MainHandle, Win.WM_COPYDATA, 0x0BB00800u, ref cd);
            this.Visibility = System.Windows.Visibility.Hidden;
        }
    }
}
