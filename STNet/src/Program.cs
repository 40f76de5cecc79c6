// ==========================================================================================
//
// 	STNet.exe: FenvaTor's download helper process. FenvaTor starts it (RunSTNetProcess) and
// talks to it only by WM_COPYDATA text. STNet finds FenvaTor's window by its title, sends
// "cbNetHwnd" with its own window in dwData, then answers each command through NetCmd.
//
// ==========================================================================================

using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using PrilaVia;

namespace STNet
{
    // A message-only window; commands are handled one at a time on a worker thread, so
    // FenvaTor's SendMessage returns at once and the replies may come back while it waits.
    internal class NetWindow : NativeWindow
    {
        private readonly NetCmd cmd = new NetCmd();
        private readonly BlockingCollection<string> queue = new BlockingCollection<string>();
        private IntPtr ptrMainWnd;

        internal NetWindow()
        {
            CreateParams cp = new CreateParams();
            cp.Parent = new IntPtr(-3);     // HWND_MESSAGE
            CreateHandle(cp);
            Thread t = new Thread(() => {
                foreach (string text in queue.GetConsumingEnumerable())
                {
                    string reply = null;
                    try { reply = cmd.Handle(text); } catch (Exception) { }
                    if (reply != null) Net2MainCopyData(reply);
                }
            });
            t.IsBackground = true;
            t.Start();

            ptrMainWnd = Win.FindWindow(null, "FenvaTor");
            Net2MainCopyData("cbNetHwnd");
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == Win.WM_COPYDATA)
            {
                COPYDATASTRUCT cs = (COPYDATASTRUCT)m.GetLParam(typeof(COPYDATASTRUCT));
                // The text is only readable during the call, so it is copied here.
                if (cs.cbData != 0) queue.Add(Marshal.PtrToStringUni(cs.lpData));
                m.Result = new IntPtr(1);
                return;
            }
            base.WndProc(ref m);
        }

        // UTF-16 text with its terminator, wParam 0, as FenvaTor's Main2NetCopyData sends.
        private void Net2MainCopyData(string text)
        {
            COPYDATASTRUCT cs = new COPYDATASTRUCT();
            cs.dwData = Handle;
            cs.cbData = (text.Length + 1) * 2;
            cs.lpData = Marshal.StringToCoTaskMemUni(text);
            Win.SendMessage(ptrMainWnd, (uint)Win.WM_COPYDATA, 0u, ref cs);
            Marshal.FreeCoTaskMem(cs.lpData);
        }
    }

    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            NetWindow w = new NetWindow();
            Application.Run();
        }
    }
}
