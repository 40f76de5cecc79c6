using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace GarbeLix
{
    /// <summary>
    /// TCP网络处理
    /// </summary>
    public class TcpStateObject
    {
        /// <summary>
        /// Client socket.
        /// </summary>
        public Socket s;
        /// <summary>
        /// Size of receive buffer.
        /// </summary>
        public const int BufferSize = 1480;
        /// <summary>
        ///  Receive buffer.
        /// </summary>
        public byte[] buffer = new byte[BufferSize];
        /// <summary>
        /// Received data string.
        /// </summary>
        public StringBuilder sb = new StringBuilder();
    }
    /// <summary>
    /// TCP网络处理类
    /// </summary>
    public class TcpSock
    {
        /// <summary>
        /// Socket实例
        /// </summary>
        private static Socket probeSocket;
        /// <summary>
        /// 线程同步
        /// </summary>
        private static ManualResetEvent connectDone = new ManualResetEvent(false);
        /// <summary>
        ///  线程同步
        /// </summary>
        private static ManualResetEvent sendDone =new ManualResetEvent(false);
        /// <summary>
        /// 线程同步
        /// </summary>
        private static ManualResetEvent receiveDone =new ManualResetEvent(false);
        /// <summary>
        ///  获得连接IP值
        /// </summary>
        public static string strGatwayIP ;
        /// <summary>
        ///  定义一个事件，用来传递消息
        /// </summary>
        public static event EventHandler PushData;
        /// <summary>
        /// 建立定时器对象
        /// </summary>
        protected static internal System.Timers.Timer aTimer;

        /// <summary>
        /// 事件参数
        /// </summary>
        public class SEventArgs : EventArgs
        {
            public SOCK_CMD_INFO Ifo { get; set; }
        }

        /// <summary>
        /// 主控命令结构
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct SOCK_CMD_INFO
        {
            [MarshalAs(UnmanagedType.U1)]
            public Status code;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 24)]
            public string data;
        }

        /// <summary>
        /// 命令及状态码
        /// </summary>
        public enum Status : byte
        {
            idle = 0,
            StartTCP = 1,
            CloseTCP = 2,
            cbConnectOK = 16,
            cbConnectFail = 32,
            rmShowMode = 64,
        }

        /// <summary>
        /// 输出LOG数据
        /// </summary>
        /// <param name="str"></param>
        protected static internal void OutLG(string str)
        {
            System.Diagnostics.Debugger.Log(0, null, "#### [AsynTCP] " + str + " \n");
        }



        /// <summary>
        /// 接收数据回调函数
        /// </summary>
        /// <param name="ar"></param>
        private static void ReceiveCallback(IAsyncResult ar)
        {

            // Any failure while ending or restarting the receive is swallowed, so the receive
            // chain simply stops without logging.
            try
            {
                //从异步状态对象中检索接收人套接字
                TcpStateObject ifo = (TcpStateObject)ar.AsyncState;

                Socket client = ifo.s;
                //从远程设备读取数据
                int bytesRead = client.EndReceive(ar);
                // A zero byte count means the peer closed the stream; only then is receiveDone set
                // and no further receive is posted.
                if (bytesRead > 0)
                {
                    //接收缓冲区可能有更多的数据，调用beginreceive函数
                    ifo.sb.Append(Encoding.UTF8.GetString(ifo.buffer, 0, bytesRead));
                    // The same state object is passed on, so sb keeps growing across chunks. A
                    // multi-byte UTF-8 character split across two reads decodes as replacement
                    // characters.
                    client.BeginReceive(ifo.buffer, 0, TcpStateObject.BufferSize, 0,
                        new AsyncCallback(ReceiveCallback), ifo);
                }
                else
                {
                    // The server has shutdown. Signal to main thread.
                    receiveDone.Set();
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 接收数据
        /// </summary>
        /// <param name="client"></param>
        private static void Receive(Socket client)
        {
            try
            {
                // create the state object.
                TcpStateObject ifo = new TcpStateObject();
                // The callback reads the socket back out of this state object, so it must be set
                // before BeginReceive.
                ifo.s = client;
                //  Begin receiving the data from the remote device.
                client.BeginReceive(ifo.buffer, 0, TcpStateObject.BufferSize, 0,
                    new AsyncCallback(ReceiveCallback), ifo);
            }
            catch (NullReferenceException e)
            {
                OutLG("TCP Receive NullReferenceException: " + e.ToString());
            }
            catch (Exception e)
            {

                OutLG("TCP Receive Exception: " + e.ToString());
            }
        }

        /// <summary>
        /// 发送回调函数
        /// </summary>
        /// <param name="ar"></param>
        private static void SendCallback(IAsyncResult ar)
        {
            try
            {
                //从状态对象检索套接字
                Socket client = (Socket)ar.AsyncState;
                //完成数据发送到远端设备
                int bytesSent = client.EndSend(ar);
                OutLG("SendCallback: " + string.Format("Sent {0} bytes to server.", bytesSent));

                // 发出发送数据已完成的信号
                sendDone.Set();
            }
            catch (Exception ee)
            {
                OutLG("SendCallback: " + ee.Message.ToString() + " !");
            }
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="client"></param>
        /// <param name="data"></param>
        public static void Send(Socket client, String data)
        {
            //将字符串数据转换为字节数组
            byte[] byteData = System.Text.Encoding.UTF8.GetBytes(data);

            // Begin sending the data to the remote device.
            try
            {
                // Completion is reported only through SendCallback and sendDone. The log line
                // below runs as soon as the send is queued, not when it finishes.
                client.BeginSend(byteData, 0, byteData.Length, 0,
                new AsyncCallback(SendCallback), client);
                OutLG("Send: " + data + "     ......");
            }
            catch (Exception ee)
            {
                OutLG("Send: " + ee.Message.ToString() + " !");
            }
        }
        /// <summary>
        /// 连接成功回调函数
        /// </summary>
        /// <param name="ar"></param>
        private static void ConnectCallback(IAsyncResult ar)
        {
            SOCK_CMD_INFO ifo = new SOCK_CMD_INFO();
            try
            {
                // Retrieve the socket from the state object.
                Socket client = (Socket)ar.AsyncState;
                // RemoteEndPoint is read before EndConnect. On a failed connect this can throw,
                // which routes to the failure branch without setting connectDone.
                strGatwayIP = ((System.Net.IPEndPoint)(client.RemoteEndPoint)).Address.ToString();

                // Complete the connection.
                client.EndConnect(ar);
                // Signal that the connection has been made.
                connectDone.Set();

                // 收到连接数据
                aTimer.Stop();
                aTimer.Dispose();

                // The timer is stopped before success is pushed, so OnTimedEvent should not also
                // report cbConnectFail for this attempt. A tick already in flight can still do so.
                ifo.code = Status.cbConnectOK;
                // PushData is invoked without a null check, so a subscriber must exist before a
                // StartTCP command, or this throws inside the handler.
                PushData(null, new SEventArgs { Ifo = ifo });

            }
            catch (Exception e)
            {
                // The failure branch leaves the timer running, so its tick can push a second
                // cbConnectFail.
                ifo.code = Status.cbConnectFail;
                PushData(null, new SEventArgs { Ifo = ifo });
                OutLG("ConnectCallback: ConnectCallbackFail ! " + e.ToString());
            }
        }
        /// <summary>
        /// Specifies event handler on timer tick
        /// </summary>
        /// <param name="source">event source</param>
        /// <param name="e">event arguments</param>
        protected static internal void OnTimedEvent(object source, System.Timers.ElapsedEventArgs e)
        {
            OutLG(String.Format("timer event was raised at {0:HH:mm:ss.fff}", e.SignalTime));
            // AutoReset is true, so without this Stop and Dispose the 300 ms timer would keep
            // reporting failure every tick.
            aTimer.Stop();
            aTimer.Dispose();
            SOCK_CMD_INFO ifo = new SOCK_CMD_INFO();
            ifo.code = Status.cbConnectFail;
            PushData(null, new SEventArgs { Ifo = ifo });
        }

        /// <summary>
        /// 接收主控命令
        /// </summary>
        /// <param name="ptr"></param>
        public static void Command(IntPtr ptr)
        {
            SOCK_CMD_INFO ifo = (SOCK_CMD_INFO)System.Runtime.InteropServices.Marshal.PtrToStructure(ptr, typeof(SOCK_CMD_INFO));
            // An all-default structure (code idle, data null) is treated as no command and
            // ignored.
            if (ifo.Equals(new SOCK_CMD_INFO()))
            {
                return;
            }

            if (ifo.code == Status.StartTCP) 
            {
                // Establish the remote endpoint for the socket.
                SocketPermission sPermission = new System.Net.SocketPermission(NetworkAccess.Connect, TransportType.Tcp, "", SocketPermission.AllPorts);
                sPermission.Demand();
                char[] delimiterChars = { ',' };

                string[] data = ifo.data.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
                IPEndPoint remoteEP = new IPEndPoint(IPAddress.Parse(data[0]), Convert.ToInt32(data[1]));

                // 建立定时器对象
                aTimer = new System.Timers.Timer(300);
                // Hook up the Elapsed event for the timer. 
                aTimer.Elapsed += OnTimedEvent;
                // The 300 ms timer acts as the connect timeout. If no connect callback stops it
                // first, it reports cbConnectFail.
                aTimer.AutoReset = true;
                aTimer.Enabled = true;

                probeSocket = new Socket(AddressFamily.InterNetwork,SocketType.Stream, ProtocolType.Tcp);
                // The event is reset before BeginConnect so a set left from an earlier connection
                // cannot satisfy this wait.
                connectDone.Reset();
                // 连接远程端点
                probeSocket.BeginConnect(remoteEP, new AsyncCallback(ConnectCallback), probeSocket);

                // This blocks the caller for up to 1000 ms. Receiving starts only if the connect
                // finished in that window, even though the failure timer fires at 300 ms.
                if (connectDone.WaitOne(1000, true))
                {
                    OutLG( "     beltavan Start in... ! ");
                    //启动接受数据
                    Receive(probeSocket);
                }
            }
            else if (ifo.code == Status.CloseTCP)
            {
                // Release the socket
                probeSocket.Shutdown(SocketShutdown.Both);
                // probeSocket is nulled after release, so a second CloseTCP, or one sent before StartTCP,
                // throws NullReferenceException on Shutdown.
                probeSocket.Close();
                probeSocket.Dispose();
                probeSocket = null;
            }
        }
    }
}
