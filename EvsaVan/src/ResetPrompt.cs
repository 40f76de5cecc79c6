/*
 * Asks the user to confirm a reset over a host window. ShowError makes the control visible, stores
 * the window handle, and merges the English resources when the language is "US" and the Japanese
 * ones otherwise. Run sends WM_COPYDATA to that handle, with an empty COPYDATASTRUCT and its code,
 * before hiding. Cancel only hides the control and sends nothing.
 */
using System;
using PrilaVia;
using System.Windows;
using System.Windows.Controls;

namespace EvsaVan
{
    /// <summary>
    /// ResetPrompt.xaml 的互動邏輯
    /// </summary>
    public partial class ResetPrompt : System.Windows.Controls.UserControl, IDisposable
    {
        public ResetPrompt()
        {
            InitializeComponent();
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

        private void ResetCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
        }


        private void ResetRunBtn_Click(object sender, RoutedEventArgs e)
        {
            COPYDATASTRUCT cd = new COPYDATASTRUCT();
            // The structure is left at its defaults, so the code is the only information sent.
            Win.SendMessage(mObj.MainHandle, Win.WM_COPYDATA, 0x0BB00001u, ref cd);
            this.Visibility = System.Windows.Visibility.Hidden;
        }
    }
}
