/*
 * Defines value-type records for global settings: passwords with check flags, file paths and
 * window geometry, all nested inside Var alongside identity strings. Because every record is a
 * struct, copying a Var copies its nested records too, so changes made through a copy never reach
 * the original.
 */
using System;
using System.IO;

namespace PrilaVia {
    //---新詢問---------------------------------------------------
    /// <summary>
    /// C# Sync JavaScript`s Global Var
    /// </summary>
    public class UI {
        //---[第01軸] 初始化屬性 2022/02/14--
        public struct AllPwd {
           
            public string VideoPwd;
            public string DnFilePwd;
            public string WiPagePwd;
            
            public bool VideoPwdChk;
            public bool DnFilePwdChk;
            public bool WiPagePwdChk;
        }

        public struct AnyPath {
           
            public string AppData;
            public string VideoSave;
            public string AppBin;
            public string SubFolder;
            public string LoBrwVideoPath;
        }

        public struct AppDialog {
            public double width;//全域視窗寬
            public double height;//全域視窗高
            public double Px;//全域視窗座標推移,一般為0
            public double Py;
            public double dpiX;
            public double dpiY;
            /// <summary>
            /// Defaults to IntPtr.Zero until assigned, since every field of a default struct is
            /// zeroed.
            /// </summary>
            public IntPtr Hwnd;
            public int TabId;
        }

        public struct Var {//Global變數同樣式
            public string language;
            public string mac;
            public string uid;
            public string ip;
             //---(second)----
            public AllPwd pwd;
            public AnyPath Path;
            public AppDialog app;
            public Boolean bSc2IpMachine; //sc機種主機的判別旗標 
        };
    };
}
