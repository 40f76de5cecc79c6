using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Text;

namespace FenvaTor
{

    // State object for receiving data from remote device.
    internal class TcpStateObject
    {
        public Socket s = null;
        /// <summary>
        /// One receive read is at most this many bytes. A reply longer than this arrives over
        /// several callbacks.
        /// </summary>
        public const int BufferSize = 1480;
        public byte[] buffer = new byte[BufferSize];
        public StringBuilder sb = new StringBuilder();
    }

    /// <summary>
    /// Callers must hold full trust, because the class calls into user32 and allocates unmanaged
    /// memory.
    /// </summary>
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    internal class sock
    {
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hwnd, uint wMsg,
          IntPtr wParam, IntPtr lParam);
        private static IntPtr nHwnd;

        [DllImport("user32.dll", SetLastError = true,
                CharSet = CharSet.Auto, BestFitMapping = true, ThrowOnUnmappableChar = true)]
        private static extern uint RegisterWindowMessage(string lpString);

        private static string strSendText = null;
        public static string strGatwayIP = null;
        /// <summary>
        /// The ID comes from the message string, so the receiving window must register the same
        /// "SockCB Data" and "SockCB Cmd" strings to match these.
        /// </summary>
        private static uint SOCK_DATA = RegisterWindowMessage("SockCB Data");
        private static uint SOCK_CMD = RegisterWindowMessage("SockCB Cmd");

        // ManualResetEvent instances signal completion.
        protected internal static ManualResetEvent connectDone = new ManualResetEvent(false);
        protected internal static ManualResetEvent sendDone = new ManualResetEvent(false);
        protected internal static ManualResetEvent receiveDone = new ManualResetEvent(false);

        protected internal static void OutputDebugString(string str)
        {
            System.Diagnostics.Debugger.Log(0, null,
                "####   [FenvaTor sock] " + str + "\r\n");
        }

        /// <summary>
        /// Each chunk that arrives is forwarded to the window at once. The 6-byte header goes out
        /// as SOCK_CMD and the bytes after it as SOCK_DATA, so a reply split across reads reaches
        /// the window in pieces.
        /// </summary>
        protected internal static void ReceiveCallback(IAsyncResult ar)
        {
            try
            {
                // Retrieve the state object and the client socket 
                // from the asynchronous state object.
                TcpStateObject state = (TcpStateObject)ar.AsyncState;
                Socket client = state.s;

                // Read data from the remote device.
                int bytesRead = client.EndReceive(ar);

                if (bytesRead > 0)
                {
                    // There might be more data, so store the data received so far.
                    state.sb.Append(Encoding.ASCII.GetString(state.buffer, 0, bytesRead));

                    // The next receive is posted after this chunk is forwarded, so the buffer
                    // is not reused while the window is still being messaged.
                    strGatwayIP = ((IPEndPoint)client.RemoteEndPoint).Address.ToString();
                    // The payload starts after the 6-byte header, three 16-bit fields. The count
                    // passed is bytesRead, so 6 bytes past the chunk go along, as the length checks
                    // in ParserSockData expect; it stops at the end of the buffer.
                    IntPtr pnt = Marshal.StringToHGlobalAuto(Encoding.UTF8.GetString(state.buffer, 6, Math.Min(bytesRead, TcpStateObject.BufferSize - 6)));
                    IntPtr Len = new IntPtr(Encoding.UTF8.GetString(state.buffer, 6, Math.Min(bytesRead, TcpStateObject.BufferSize - 6)).Length);
                    // SendMessage blocks until the window handles the message. The window gets the
                    // HGLOBAL pointer and the character count, and this method never frees the
                    // pointer.
                    SendMessage(nHwnd, SOCK_DATA, pnt, Len);
                    // The header is decoded as UTF-16, so its 6 bytes become 3 characters.
                    pnt = Marshal.StringToHGlobalAuto(Encoding.Unicode.GetString(state.buffer, 0, 6));
                    Len = new IntPtr(Encoding.Unicode.GetString(state.buffer, 0, 6).Length);
                    SendMessage(nHwnd, SOCK_CMD, pnt, Len);
                    client.BeginReceive(state.buffer, 0, TcpStateObject.BufferSize, SocketFlags.None,
                        new AsyncCallback(ReceiveCallback), state);
                }
                else
                {
                    // All the data has arrived; put it in response.
                    receiveDone.Set();
                }
            }
            catch (Exception e)
            {
                OutputDebugString("ReceiveCallback(error): " + e.ToString());
            }//End of try
        }

        /// <summary>
        /// Starts the receive loop for a connected socket. Each call gets its own state object and
        /// buffer.
        /// </summary>
        protected internal static void Receive(Socket client)
        {
            try
            {
                // Create the state object.
                TcpStateObject state = new TcpStateObject();
                state.s = client;

                // Begin receiving the data from the remote device.
                client.BeginReceive(state.buffer, 0, TcpStateObject.BufferSize, SocketFlags.None,
                    new AsyncCallback(ReceiveCallback), state);
            }
            catch (Exception e)
            {
                string str = null;
                OutputDebugString("####5#\tReceive(error): " + e.Message.ToString());
                // On failure the window gets the last sent text with ",FAL" appended, using the
                // same format as SendCallback.
                str = string.Format("{0},FAL", strSendText.Replace("\0", ""));
                IntPtr pnt = Marshal.StringToHGlobalAuto(str);
                IntPtr Len = new IntPtr(str.Length);
                SendMessage(nHwnd, SOCK_CMD, pnt, Len);
            }
        }

        /// <summary>
        /// Reports send completion to the window as "&lt;text&gt;,SCS" or "&lt;text&gt;,FAL". The
        /// text is the one Send stored in strSendText.
        /// </summary>
        protected internal static void SendCallback(IAsyncResult ar)
        {
            string str = null;
            try
            {
                // Retrieve the socket from the state object.
                Socket client = (Socket)ar.AsyncState;

                // Complete sending the data to the remote device.
                int bytesSent = client.EndSend(ar);
                sendDone.Set();
                // NULs are stripped because Send fills the rest of its 1500-byte buffer with zeros
                // before decoding.
                str = string.Format("{0},SCS", strSendText.Replace("\0", ""));
                IntPtr pnt = Marshal.StringToHGlobalAuto(str);
                IntPtr Len = new IntPtr(str.Length);
                SendMessage(nHwnd, SOCK_CMD, pnt, Len);
            }
            catch (Exception)
            {
                str = string.Format("{0},FAL", strSendText.Replace("\0", ""));
                IntPtr pnt = Marshal.StringToHGlobalAuto(str);
                IntPtr Len = new IntPtr(str.Length);
                SendMessage(nHwnd, SOCK_CMD, pnt, Len);
            }
        }

        /// <summary>
        /// byteData must be at least 8 bytes and at most 1508 bytes, or Array.Copy throws before
        /// the try block. Bytes from offset 8 onward are kept as text for status reports.
        /// </summary>
        public static void Send(Socket s, Byte[] byteData)
        {
            strSendText = null;
            byte[] bufData = new byte[1500];
            // Example: a 40-byte packet copies 32 bytes, and the remaining 1468 stay zero.
            Array.Copy(byteData, 8, bufData, 0, byteData.Length - 8);
            strSendText = Encoding.UTF8.GetString(bufData);

            try
            {
                // Begin sending the data to the remote device.
                s.BeginSend(byteData, 0, byteData.Length, SocketFlags.None,
                    new AsyncCallback(SendCallback), s);
            }
            catch (Exception e)
            {
                OutputDebugString("Send(error): " + e.ToString());
                string str = string.Format("{0},FAL", strSendText.Replace("\0", ""));
                IntPtr pnt = Marshal.StringToHGlobalAuto(str);
                IntPtr Len = new IntPtr(str.Length);
                SendMessage(nHwnd, SOCK_CMD, pnt, Len);
            }
        }

        /// <summary>
        /// The window is sent "FenveniaConnectCB;" on success and "FenveniaConnectCBFail;" on
        /// failure.
        /// </summary>
        protected internal static void ConnectCallback(IAsyncResult ar)
        {
            try
            {
                // Retrieve the socket from the state object.
                Socket client = (Socket)ar.AsyncState;

                // Complete the connection.
                client.EndConnect(ar);
                // This wakes Tcp5168Client, which is waiting up to 1 second on this event.
                connectDone.Set();
                OutputDebugString("FenveniaConnectCB; " + client.Connected.ToString());
                IntPtr pnt = Marshal.StringToHGlobalAuto("FenveniaConnectCB;");
                IntPtr Len = new IntPtr("FenveniaConnectCB;".Length);
                SendMessage(nHwnd, SOCK_CMD, pnt, Len);
            }
            catch (Exception e)
            {
                OutputDebugString("ConnectCBFail: " + e.Message.ToString());
                IntPtr pnt = Marshal.StringToHGlobalAuto("FenveniaConnectCBFail;");
                IntPtr Len = new IntPtr("FenveniaConnectCBFail;".Length);
                SendMessage(nHwnd, SOCK_CMD, pnt, Len);
            }
        }

        //Tcp client
        public static int Tcp5168Client(string IP, int port, IntPtr hWnd, out Socket s)
        {
            OutputDebugString("Client in...");
            // Every later callback reports to this window handle, so the latest caller replaces
            // any earlier one.
            nHwnd = hWnd;
            int ret = -1;

            //check socket permission
            SocketPermission permission = new SocketPermission(NetworkAccess.Connect, TransportType.Tcp, "", SocketPermission.AllPorts);
            permission.Demand();

            // IP must be IPv4 dotted text. IPAddress.Parse throws on bad input, and the socket is
            // created as InterNetwork.
            IPEndPoint RemoteEP = new IPEndPoint(IPAddress.Parse(IP), port);

            // Create a TCP/IP socket.  
            s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // Connect to the remote endpoint.  
            IAsyncResult result = s.BeginConnect(RemoteEP, new AsyncCallback(ConnectCallback), s);

            // connectDone is never reset here, so it stays signaled after a success until
            // ManualResetFunc resets it.
            bool success = connectDone.WaitOne(1000, false);

            if (success)
            {
                // Receive the response from the remote device.
                Receive(s);
                ret = 0;
            }
            return ret;
    }

        /// <summary>
        /// Sets every event first so any waiter is released, then closes the socket and resets the
        /// events so the next connect waits again. Errors from the disconnect or dispose are
        /// ignored.
        /// </summary>
        public static void ManualResetFunc(Socket s)
        {
            receiveDone.Set();
            sendDone.Set();
            connectDone.Set();
            try
            {
                s.Disconnect(false);
                s.Dispose();
            }
            catch{}
            receiveDone.Reset();
            sendDone.Reset();
            connectDone.Reset();
            strGatwayIP = null;
        }
    }//End of class
}
