/*
 * Asks for a password over a host window and, if it matches the expected one, passes it back to
 * that window. WiFiTag and SystemTag differ only in the title they load. Each one makes the page
 * visible, stores the handle and the expected password, and merges the English resources for "US"
 * or the Japanese ones for any other value, null included. PwdConfirmBtn_Click compares the entry
 * with the stored password. On a match it sends the entry with WM_COPYDATA; otherwise it clears
 * the box so the user can try again.
 */
using System;
using PrilaVia;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;

namespace EvsaVan
{
    /// <summary>
    /// PagePassword.xaml 的互動邏輯
    /// </summary>
    public partial class PagePassword : System.Windows.Controls.UserControl
    {
        public PagePassword()
        {
            InitializeComponent();
            mObj.dict = new ResourceDictionary();
            this.cs = new COPYDATASTRUCT();
            this.Visibility = System.Windows.Visibility.Hidden;
        }

        private COPYDATASTRUCT cs;
        private SYS_OBJ mObj;
        private String strPagePassword = null;

        public void WiFiTag(IntPtr hWnd, String strLanguage, String strPwd)
        {
            this.Visibility = System.Windows.Visibility.Visible;
            mObj.strLanguage = strLanguage;
            mObj.MainHandle = hWnd;
            strPagePassword = strPwd;

            if (String.Compare(strLanguage, "US") == 0)
                mObj.dict.Source = new Uri("/EvsaVan;component/StringRes.xaml", UriKind.Relative);
            else
                mObj.dict.Source = new Uri("/EvsaVan;component/StringRes.ja.xaml", UriKind.Relative);            
            this.Resources.MergedDictionaries.Add(mObj.dict);
            TitleText.Content = mObj.dict["WiFPageHeadLabStyle"].ToString();
        }

        public void SystemTag(IntPtr hWnd, String strLanguage, String strPwd)
        {
            this.Visibility = System.Windows.Visibility.Visible;
            mObj.strLanguage = strLanguage;
            mObj.MainHandle = hWnd;
            strPagePassword = strPwd;

            if (String.Compare(strLanguage, "US") == 0)
                mObj.dict.Source = new Uri("/EvsaVan;component/StringRes.xaml", UriKind.Relative);
            else
                mObj.dict.Source = new Uri("/EvsaVan;component/StringRes.ja.xaml", UriKind.Relative);
            this.Resources.MergedDictionaries.Add(mObj.dict);
            TitleText.Content = mObj.dict["SysPageHeadLabStyle"].ToString();
        }

        public void PwdConfirmBtn_Click(object sender, RoutedEventArgs e)
        {
            // The comparison is case-sensitive. If no expected password has been set, the stored
            // null never equals the entry, even when the entry is empty.
            if (String.Compare(InPwdBox.Password, strPagePassword) == 0)
            {
                this.Visibility = System.Windows.Visibility.Hidden;
                Byte[] bytes = System.Text.Encoding.Unicode.GetBytes(InPwdBox.Password);
                cs.dwData = IntPtr.Zero;
                cs.lpData = Marshal.StringToCoTaskMemUni(System.Text.Encoding.Unicode.GetString(bytes));
                // The byte count covers the UTF-16 text plus the two-byte terminator that
                // StringToCoTaskMemUni appends. For example, "abc" gives 6 + 2 = 8.
                cs.cbData = bytes.Length + 2;                
                Win.SendMessage(mObj.MainHandle, Win.WM_COPYDATA, 0x0BB00200u, ref cs);
                // The memory can be freed right away because SendMessage returns only after the
                // host has handled the message. The host has to copy the data before it returns.
                Marshal.FreeCoTaskMem(cs.lpData);
            }
            else
                InPwdBox.Password = "";
        }

        public void PageHidden()
        {
            this.Visibility = System.Windows.Visibility.Hidden;
        }

    }
}
