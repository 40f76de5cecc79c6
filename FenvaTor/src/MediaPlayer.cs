using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace StreeUserControl
{
    /// <summary>
    /// The local-files tab: runs the player BravoLor.exe (from the exe folder) and places its window
    /// in the main window at (PosX, PosY), MapWidth x MapHeight. The size also goes to BravoLor as
    /// its arguments "width height", since BravoLor reads its width when it loads (60 or less: it
    /// only answers "Mp2MainDelete," and exits; MainLoaded("1") at 2 x 2 is that start).
    /// </summary>
    public class MediaPlayer : UserControl, IDisposable
    {
        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool MoveWindow(IntPtr hWnd, int x, int y, int cx, int cy, bool repaint);

        public int PosX;
        public int PosY;
        public double MapWidth;
        public double MapHeight;
        public bool _iscreated;
        public bool _running;
        public Process _childp;
        public IntPtr _appWin = IntPtr.Zero;

        public MediaPlayer()
        {
            // Off the local tab the player hides and pauses itself ("mHidden"); back on it, it shows.
            IsVisibleChanged += (s, e) =>
            {
                if (_appWin == IntPtr.Zero) return;
                PrilaVia.COPYDATASTRUCT cd = new PrilaVia.COPYDATASTRUCT();
                string cmd = IsVisible ? "mVisible," : "mHidden,";
                cd.cbData = (cmd.Length + 1) * 2;
                cd.lpData = Marshal.StringToCoTaskMemUni(cmd);
                PrilaVia.Win.SendMessage(_appWin, PrilaVia.Win.WM_COPYDATA, 0u, ref cd);
                Marshal.FreeCoTaskMem(cd.lpData);
            };
        }

        /// <summary>
        /// Starts BravoLor ("0": shown in the tab, "1": the 2 x 2 start) unless it runs, and places
        /// its window.
        /// </summary>
        public void MainLoaded(string mode)
        {
            if (!_iscreated || _childp == null || _childp.HasExited)
            {
                _iscreated = true;
                _running = false;
                _appWin = IntPtr.Zero;
                ProcessStartInfo psi = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BravoLor.exe"),
                    ((int)MapWidth).ToString(CultureInfo.InvariantCulture) + " " + ((int)MapHeight).ToString(CultureInfo.InvariantCulture));
                psi.UseShellExecute = false;
                psi.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                _childp = Process.Start(psi);

                // The player's window appears once it has loaded; the 2 x 2 start exits instead.
                for (int i = 0; i < 100 && _appWin == IntPtr.Zero && !_childp.HasExited; i++)
                {
                    Thread.Sleep(100);
                    _childp.Refresh();
                    _appWin = _childp.MainWindowHandle;
                }
                if (_appWin == IntPtr.Zero) return;

                Window host = Window.GetWindow(this) ?? Application.Current.MainWindow;
                SetParent(_appWin, new WindowInteropHelper(host).Handle);
                _running = true;
            }
            if (_appWin != IntPtr.Zero)
                MoveWindow(_appWin, PosX, PosY, (int)MapWidth, (int)MapHeight, true);
        }

        /// <summary>Ends the player.</summary>
        public void Dispose()
        {
            try
            {
                if (_childp != null && !_childp.HasExited) _childp.Kill();
            }
            catch (InvalidOperationException) { }
            _iscreated = false;
            _running = false;
            _appWin = IntPtr.Zero;
        }
    }
}
