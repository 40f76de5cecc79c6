/*
 * Asks whether to retry a password and reports the choice to the main window through WM_COPYDATA
 * with parameter 0x0BB02000. ShowDialog stores the handle, language and a State value and loads
 * the title string. Bit 0x00100000 of State then decides how both buttons behave. Retry sends
 * "DnFilePwd" when the bit is set and "VideoPwd" otherwise, and Cancel sends "CancelPwd" only when
 * the bit is clear.
 */
using System;
using PrilaVia;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace EvsaVan
{
    /// <summary>
    /// RmRetryVideoPwd.xaml の相互作用ロジック
    /// </summary>
    public partial class RmRetryVideoPwd : UserControl
    {
        RMPB_OBJ gObj = new RMPB_OBJ();

        public RmRetryVideoPwd()
        {
            InitializeComponent();
            gObj.dict = new ResourceDictionary();
        }

        public void Dispose()
        {
            GC.Collect();
            GC.SuppressFinalize(this);
        }

        public void ShowDialog(RMPB_OBJ i)
        {
            this.Visibility = Visibility.Visible;
            gObj.MainHandle = i.MainHandle;
            gObj.Language = i.Language;
            // Kept for the button handlers, which test only bit 0x00100000.
            gObj.State = i.State;

            if (string.Compare(gObj.Language, "US") == 0)
                gObj.dict.Source = new Uri("/EvsaVan;component/StringRes.xaml", UriKind.Relative);
            else
                gObj.dict.Source = new Uri("/EvsaVan;component/StringRes.ja.xaml", UriKind.Relative);

            this.Resources.MergedDictionaries.Add(gObj.dict);

            TitleHead.Content = gObj.dict["CautionContent"].ToString();
        }

        private void RmRetryPwdCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;

            // With the bit set, Cancel just hides the panel and sends nothing.
            if ((gObj.State & 0x00100000) == 0x00100000) return;

            COPYDATASTRUCT pMsg = new COPYDATASTRUCT();
            byte[] bData = Encoding.Unicode.GetBytes("CancelPwd");
            pMsg.dwData = IntPtr.Zero;
            pMsg.lpData = System.Runtime.InteropServices.Marshal.StringToCoTaskMemUni(Encoding.Unicode.GetString(bData));
            // UTF-16 bytes plus 2 for the null that StringToCoTaskMemUni appends: "CancelPwd" has
            // 9 characters, so 18 + 2 = 20.
            pMsg.cbData = bData.Length + 2;

            Win.SendMessage(gObj.MainHandle, Win.WM_COPYDATA, 0x0BB02000u, ref pMsg);
            System.Runtime.InteropServices.Marshal.FreeCoTaskMem(pMsg.lpData);
        }

        private void RmRetryPwdBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;

            COPYDATASTRUCT pMsg = new COPYDATASTRUCT();
            byte[] bData;

            // The bit picks which of two strings is sent; both go out with the same message
            // parameter.
            if ((gObj.State & 0x00100000) == 0x00100000)
                bData = Encoding.Unicode.GetBytes("DnFilePwd");
            else
                bData = Encoding.Unicode.GetBytes("VideoPwd");

            pMsg.dwData = IntPtr.Zero;
            pMsg.lpData = System.Runtime.InteropServices.Marshal.StringToCoTaskMemUni(Encoding.Unicode.GetString(bData));
            pMsg.cbData = bData.Length + 2;

            Win.SendMessage(gObj.MainHandle, Win.WM_COPYDATA, 0x0BB02000u, ref pMsg);
            System.Runtime.InteropServices.Marshal.FreeCoTaskMem(pMsg.lpData);
        }
    }
}
