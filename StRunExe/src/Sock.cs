using System;
using System.Linq;
using System.Text;

using System.Security.Permissions;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.IO;
using System.Diagnostics;
using System.Timers;
using System.Runtime.InteropServices;

namespace StRunExe
{
    [PermissionSetAttribute(SecurityAction.Demand, Name = "FullTrust")]
    public class sock
    {
       [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct SOCK_CMD_INFO
        {
            [MarshalAs(UnmanagedType.U1)]
            public Status code;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
            public string data;
        }

        public enum Status : byte
        {
            idle = 0, // （未用)
            /*0x0xx Start or CloseTCP  */
            StartTCP = (System.Byte)(0x00 + (1 << 0)), //「START」＝ GateWayIP + delimiter + Port + NULL
            CloseTCP = (System.Byte)(0x00 + (1 << 1)), //「CLOSE」＝當 stcore 認知 camera 已不需要時，丟出 close 給 stsock
                                                /*0x1xx return with Connect succeed or failed */
            cbConnectOK = (System.Byte)(0x10 << 0), // return value is「CONNECTOK」
            cbConnectFail = (System.Byte)(0x10 << 1),
        }

        private static string strSendText = null;
        public static string strGatwayIP = null; //全域變數

        protected internal static ManualResetEvent connectDone = new ManualResetEvent(false);
        protected internal static ManualResetEvent sendDone = new ManualResetEvent(false);
        protected internal static ManualResetEvent receiveDone = new ManualResetEvent(false);

        private static Socket probeSocket;
        protected internal static System.Timers.Timer aTimer;

        protected internal static void OutLG(String str)
        {
            Debugger.Log(0, null, "####   [StRunExe sock] " + str + "\r\n");
        }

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

                    // Get the rest of the data.
                    client.BeginReceive(state.buffer, 0, TcpStateObject.BufferSize, 0, new AsyncCallback(ReceiveCallback), state);
                    strGatwayIP = (client.RemoteEndPoint as IPEndPoint).Address.ToString();  //取得 s->server IP
                }
                else
                {
                    receiveDone.Set();
                }
            }
            catch (Exception e)
            {
                OutLG("ReceiveCallback(error): " + e.ToString());
            }
        }

        protected internal static void Receive(Socket client)
        {
            try
            {
                TcpStateObject state = new TcpStateObject();
                state.s = client;

                client.BeginReceive(state.buffer, 0, TcpStateObject.BufferSize, SocketFlags.None, new AsyncCallback(ReceiveCallback), state);
            }
            catch (Exception)
            {
            }
        }
        protected internal static void SendCallback(IAsyncResult ar)
        {
            String response = string.Empty;
            try
            {
                // Retrieve the socket from the state object.
                Socket client = (Socket)ar.AsyncState;

                int bytesSent = client.EndSend(ar);

                sendDone.Set();
            }
            catch (Exception)
            {
                SOCK_CMD_INFO info = new SOCK_CMD_INFO();
                info.code = Status.cbConnectFail;
                PushData(null, new SEventArgs { Ifo = info });
            }
        }

        public static void Send(Socket s, byte[] byteData)
        {
            strSendText = null;
            byte[] subText = new byte[1500];
            Array.Copy(byteData, 8, subText, 0, byteData.Length - 8);
            strSendText = Encoding.UTF8.GetString(subText);

            try
            {
                s.BeginSend(byteData, 0, byteData.Length, 0, new AsyncCallback(SendCallback), s);
            }
            catch (Exception e)
            {
                OutLG("Send(error): " + e.ToString());
                SOCK_CMD_INFO info = new SOCK_CMD_INFO();
                info.code = Status.cbConnectFail;
                PushData(null, new SEventArgs { Ifo = info });
            }
        }

        protected internal static void ConnectCallback(IAsyncResult ar)
        {
            SOCK_CMD_INFO info = new SOCK_CMD_INFO();

            try
            {

                Socket client = (Socket)ar.AsyncState;

                // Complete the connection.
                client.EndConnect(ar);

                connectDone.Set();

                aTimer.Stop();
                aTimer.Dispose();
                info.code = Status.cbConnectOK;
                PushData(null, new SEventArgs { Ifo = info });

                OutLG("ConnectCallback: ConnectCBOkay;");

            }
            catch (Exception)
            {
                info.code = Status.cbConnectFail;
                PushData(null, new SEventArgs { Ifo = info });
                OutLG("ConnectCallback: ConnectCBFail !");

            }
        }

        public static void ManualResetFunc(Socket s)
        {
            // Signal that the connection has been made.
            receiveDone.Set();
            sendDone.Set();
            connectDone.Set();

            try
            {
                s.Disconnect(false);
                s.Dispose();
            }
            catch { }
            // Reset the event.
            receiveDone.Reset();
            sendDone.Reset();
            connectDone.Reset();
            strGatwayIP = null;
        }

        public class SEventArgs : EventArgs
        {
            public SOCK_CMD_INFO Ifo { get; set; }
        }
        public static event EventHandler PushData;


        protected internal static void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            String text = String.Format("timer event was raised at {0:HH:mm:ss.fff}", e.SignalTime);
            OutLG(text);
            aTimer.Stop();
            aTimer.Dispose();
            SOCK_CMD_INFO info = new SOCK_CMD_INFO();
            info.code = Status.cbConnectFail;
            PushData(null, new SEventArgs { Ifo = info });

        }

        public static void Command(IntPtr ptr)
        {
            SOCK_CMD_INFO info = (SOCK_CMD_INFO)Marshal.PtrToStructure(ptr, typeof(SOCK_CMD_INFO));

            if (info.Equals(default(SOCK_CMD_INFO))) return;

            if (info.code == Status.StartTCP)
            {
                SocketPermission permission = new SocketPermission(NetworkAccess.Connect, TransportType.Tcp, "", SocketPermission.AllPorts);
                permission.Demand();

                string[] splitStr = {","};
                String[] result = info.data.Split(splitStr, StringSplitOptions.RemoveEmptyEntries);
                IPEndPoint remoteEP = new IPEndPoint(IPAddress.Parse(result[0]), Convert.ToInt32(result[1]));

                // Connect to the remote endpoint.
                aTimer = new System.Timers.Timer(360);
                aTimer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
                aTimer.AutoReset = true;
                aTimer.Enabled = true;

                probeSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                IAsyncResult asyncResult = probeSocket.BeginConnect(remoteEP, new AsyncCallback(sock.ConnectCallback), probeSocket);
                bool isDone = connectDone.WaitOne(1000, true);
                if (isDone)
                {
                    OutLG("     tx516 Start in... ! ");

                    Receive(probeSocket);
                }
            }
            else if (info.code == Status.CloseTCP)
            {
                probeSocket.Shutdown(SocketShutdown.Both);
                probeSocket.Close();
                probeSocket.Dispose();
                probeSocket = null;
            }
        }
    }
}
