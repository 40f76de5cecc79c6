using System;
using System.Diagnostics;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

using System.Runtime.InteropServices; //for          Marshal

using System.Reflection;
using System.IO;
using System.Net.NetworkInformation;

namespace StRunExe
{
    public struct _SOCKET_OBJECT
    {
        public System.Net.Sockets.Socket s;
        public byte Status;
        public string strIPAddr;
        public string strNetworkMac;
    }

    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        public const uint WS_EX_APPWINDOW = 0x40000;  //顯示該窗口在工作列
        public const uint WS_EX_LAYERED = 0x80000; //WS_EX_LAYERED (A window that is layered is composited with other windows.??)
        public const int GWL_STYLE = -16;
        public const int GWL_EXSTYLE = -20;

        public const uint WS_CAPTION = 0x00C00000;  //置留窗口大小,可拉動窗口
        public const uint WS_BORDER = 0x00800000; //去邊框
        public const uint WS_THICKFRAME = 0x00040000;  //隨時調整窗口大小
        protected internal _SOCKET_OBJECT SkObj;
        protected internal StreamWriter sw, sw2;

        protected internal DispatcherTimer ClockTick = null;

        protected internal uint MotCnt = 0;

        protected internal string GwIP = null;
        protected internal string AppBin = null;

        protected internal static WindowInteropHelper wndHelper;

        [DllImport("user32.dll", EntryPoint = "GetWindowLong", SetLastError = true)]
        protected internal static extern UInt32 GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        protected internal static extern Int32 SetWindowLong(IntPtr hWnd, int nIndex, UInt32 dwNewLong);


        //        **********RegisterWindowMessage*******
        [DllImport("user32.dll", EntryPoint = "RegisterWindowMessage", CharSet = CharSet.Auto, SetLastError = true)]
        protected internal static extern uint RegisterWindowMessage(string lpString);


        // **********建立 mutext *********
        [DllImport("kernel32.dll", EntryPoint = "CreateMutexA", SetLastError = true)]
        protected internal static extern IntPtr CreateMutex(IntPtr securityAttributes, bool initialOwner, string name);

        //**********釋放 mutext*********.
        [DllImport("kernel32.dll", SetLastError = true)]
        protected internal static extern IntPtr ReleaseMutex(IntPtr handle);

        public MainWindow()
        {
            InitializeComponent();
        }

        protected internal static void OutLG(String str)
        {
            Debugger.Log(0, null, "#### [StRunExe] " + str + "\r\n");
        }

        protected internal static T ConvertToStruct<T>(string val)
        {
            var ptr = Marshal.StringToBSTR(val);
            var s = (T)Marshal.PtrToStructure(ptr, typeof(T));

            Marshal.FreeBSTR(ptr);
            return s;
        }

        protected internal bool IsMutexDataExist(string name)
        {
            bool alreadyExisted = false;

            /*   restart 檢查 mutex數據是否存在 CreateMutex */
            ushort ERROR_ALREADY_EXISTS = 183;

            var prevMutex = CreateMutex(IntPtr.Zero, false, name);
            if (Marshal.GetLastWin32Error() == ERROR_ALREADY_EXISTS)
                alreadyExisted = true;
            ReleaseMutex(prevMutex);

            return alreadyExisted;
        }

        // ********** 超時 event**************
        protected internal void _Clock_Tick(object sender, EventArgs e)
        {
            ClockTick.Stop();
            ClockTick = null;

            Environment.Exit(0);
        }

        protected internal void ProcessSockLIB(sock.Status code, string data)
        {
            sock.SOCK_CMD_INFO cmdInfo;
            cmdInfo.code = code;
            cmdInfo.data = data;
            var ptr = Marshal.AllocHGlobal(Marshal.SizeOf(cmdInfo));
            try
            {
                Marshal.StructureToPtr(cmdInfo, ptr, false);
                sock.Command(ptr); //void
            }
            catch
            {
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

        }

        protected internal void ReceivedSockData(object sender, EventArgs e)
        {
            sock.SEventArgs p = e as sock.SEventArgs;

            if (p.Ifo.code == sock.Status.cbConnectOK)
            {
                ProcessSockLIB(sock.Status.CloseTCP, "");

                if (IsMutexDataExist("FenvaTor2"))
                {
                    Process[] ps = Process.GetProcessesByName("FenvaTor2");
                    foreach (Process p2 in ps)
                    {
                        try
                        {
                            p2.Kill();
                        }
                        catch (Exception ex)
                        {
                            OutLG(ex.Message);
                            continue;
                        }
                        break;
                    }
                }

                Process p1 = new Process();
                p1.StartInfo.CreateNoWindow = true;
                p1.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p1.StartInfo.FileName = System.Environment.GetEnvironmentVariable("ComSpec");

                string fnamePath = AppBin + "\\v2";
                byte[] utf16bytes = Encoding.Unicode.GetBytes(String.Format("/k {0}", "cd /d \"" + fnamePath + "\""));
                p1.StartInfo.Arguments = Encoding.Unicode.GetString(utf16bytes); ;

                p1.StartInfo.RedirectStandardInput = true;
                p1.StartInfo.RedirectStandardOutput = true;
                p1.StartInfo.UseShellExecute = false;
                p1.Start();

                StreamReader sr = p1.StandardOutput;
                sw2 = p1.StandardInput;
                sw2.AutoFlush = true;
                sw2.Write("FenvaTor.exe" + " \r\n");
                sw2.Flush();

            }

            if (p.Ifo.code == sock.Status.cbConnectFail)
            {
                ProcessSockLIB(sock.Status.CloseTCP, "");

                sw.Write("FenvaTor2.exe" + " \r\n");
                sw.Flush();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            if (IsMutexDataExist("StRunExe"))
            {
                Process[] ps = Process.GetProcessesByName("StRunExe");
                foreach (Process p2 in ps)
                {
                    try
                    {
                        p2.Kill();
                        Environment.Exit(0);
                    }
                    catch (Exception ex)
                    {
                        OutLG(ex.Message);
                    }
                }
            }

            sock.PushData += new EventHandler(ReceivedSockData);

            Assembly Asm = Assembly.GetExecutingAssembly();
            AppBin = System.IO.Path.GetDirectoryName(Asm.Location);

            Process p1 = new Process();
            p1.StartInfo.CreateNoWindow = true;
            p1.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            p1.StartInfo.FileName = System.Environment.GetEnvironmentVariable("ComSpec");

            byte[] utf16bytes = Encoding.Unicode.GetBytes(String.Format("/k {0}", "cd /d \"" + AppBin + "\""));
            p1.StartInfo.Arguments = Encoding.Unicode.GetString(utf16bytes); ;

            p1.StartInfo.RedirectStandardInput = true;
            p1.StartInfo.RedirectStandardOutput = true;
            p1.StartInfo.UseShellExecute = false;
            p1.Start();

            StreamReader sr = p1.StandardOutput;
            sw = p1.StandardInput;

            wndHelper = new WindowInteropHelper(this);
            this.Visibility = System.Windows.Visibility.Hidden;

            //取GwIP
            NetworkInterface[] fNetworkInterface = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface netWork in fNetworkInterface)
            { //無線網路
                if (netWork.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                {
                    if (netWork.OperationalStatus.ToString() == "Up" || netWork.OperationalStatus.ToString() == "UP" || netWork.OperationalStatus.ToString() == "up")
                        foreach (GatewayIPAddressInformation d in netWork.GetIPProperties().GatewayAddresses)
                            GwIP = d.Address.ToString();
                }
            }


            uint wndstyle = GetWindowLong(wndHelper.Handle, GWL_EXSTYLE);
            wndstyle |= WS_EX_LAYERED;
            SetWindowLong(wndHelper.Handle, GWL_EXSTYLE, wndstyle);

            /* 先作完所有 initialize */
            wndstyle = GetWindowLong(wndHelper.Handle, GWL_STYLE);
            wndstyle &= ~(WS_CAPTION | WS_BORDER | WS_THICKFRAME);

            SetWindowLong(wndHelper.Handle, GWL_STYLE, wndstyle);

            ClockTick = new DispatcherTimer();
            ClockTick.Interval = TimeSpan.FromMilliseconds(800); //time to exit.
            ClockTick.Tick += new EventHandler(_Clock_Tick);
            ClockTick.Start();

            OutLG(GwIP);

            if (!string.IsNullOrEmpty(GwIP))
                ProcessSockLIB(sock.Status.StartTCP, GwIP + ",5168");
            else
            {
                sw.Write("FenvaTor2.exe" + " \r\n");
                sw.Flush();

                ClockTick.Stop();
                ClockTick = null;

                Environment.Exit(0);
            }

        }
    }
}
