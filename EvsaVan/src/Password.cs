/*
 * Shows a password error message whose wording depends on which operation failed, and hides again
 * when Retry is pressed. ShowError merges the English resources for "US" and the Japanese ones
 * otherwise, stores the type byte as the status, and picks the matching pair of text lines.
 * Nothing is sent back to another window.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace EvsaVan
{
    /// <summary>
    /// Password.xaml 的互動邏輯
    /// </summary>
    public partial class Password : System.Windows.Controls.UserControl, IDisposable
    {
        public Password()
        {
            InitializeComponent();
            mObj.dict = new ResourceDictionary();
        }

        public void Dispose()
        {
            System.GC.Collect();
            System.GC.SuppressFinalize(this);
        }

        protected internal enum Status : byte
        {
            /// <summary>
            /// These take byte values 0 to 3 in declaration order, and ShowError casts its type
            /// argument straight to this enum.
            /// </summary>
            idle,VideoFilePwdMSG, DnLoadFilePwdMSG, WiSysTagPwdMSG
        }


        private Status MSGStatus = Status.idle;
        
        private SYS_OBJ mObj;

        public void ShowError(String strLanguage, byte type)
        {            
            if (String.Compare(strLanguage, "US") == 0)
                mObj.dict.Source = new Uri("/EvsaVan;component/StringRes.xaml", UriKind.Relative);
            else
                mObj.dict.Source = new Uri("/EvsaVan;component/StringRes.ja.xaml", UriKind.Relative);
            this.Resources.MergedDictionaries.Add(mObj.dict);
            
            MSGStatus = (Status)type;
            this.Visibility = System.Windows.Visibility.Visible;

            if (MSGStatus == Status.DnLoadFilePwdMSG || MSGStatus == Status.WiSysTagPwdMSG)
            {
                Text1.Content = mObj.dict["DnVideoPwdText1Content"].ToString();
                Text2.Content = mObj.dict["DnVideoPwdText2Content"].ToString();
            }
            else
            {
                Text1.Content = mObj.dict["VideoPwdText1Content"].ToString();
                Text2.Content = mObj.dict["VideoPwdText2Content"].ToString();
            }
        }


        private void VideoPwdRetryBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = System.Windows.Visibility.Hidden;
        }
    }
}
