using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

namespace GarbeLix
{
    /// <summary>
    /// This class runs one background thread that performs queued delay and stop waits and raises
    /// DataPushOut when each ends.
    /// </summary>
    public class timerCnt
    {
        /// <summary>
        /// 定义一个输出事件用来传递消息
        /// </summary>
        public static event EventHandler DataPushOut;

        /// <summary>
        /// 运行状态信息
        /// </summary>
        protected static internal MAIN_INFO sys = default(MAIN_INFO);

        /// <summary>
        /// 定时器线程同步
        /// </summary>
        protected static internal ManualResetEvent timeEvtDone = new ManualResetEvent(true);

        /// <summary>
        /// Guards lCmdPool and status between Command and the timer thread.
        /// </summary>
        private static readonly object poolLock = new object();

        /// <summary>
        /// 事件参数
        /// </summary>
        public class TimeEventArgs : EventArgs
        {
            public TIME_CMD_INFO info { get; set; }
        }

        /// <summary>
        /// 运行状态结构
        /// </summary>
        protected internal struct MAIN_INFO
        {
            public Thread hTimeThread;
            public Status status;
            public List<string> lCmdPool;
            public int delaytime;
        }

        /// <summary>
        /// 命令及状态码
        /// </summary>
        public enum Status : ushort
        {
            idle = 0,
            Initialize = 1,
            clock1S = 2,
            delay = 4,
            reset = 8,
            stop = 16,
            cbStopEnd = 8192,
            cbDelayEnd = 16384,
            /// <summary>
            /// appExit includes bit 1, the same bit as Initialize, so tests use a full-mask
            /// comparison.
            /// </summary>
            appExit = 32769,
            // The names UiLocal uses.
            cbStart = Initialize,
            SetDelay = delay,
            SetTimeout = stop,
            SetStop = reset,
            Action = cbDelayEnd,
            timeout = cbStopEnd,
        }

        /// <summary>
        /// 主控命令结构
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct TIME_CMD_INFO
        {
            [MarshalAs(UnmanagedType.U2)]
            public Status code;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string cmd;
        }

        /// <summary>
        /// 输出LOG数据
        /// </summary>
        /// <param name="str"></param>
        protected static internal void OutputDebugString(string str)
        {
            Debugger.Log(0, null, "#### [===timerCnt===]   " + str + "\r\n");
        }

        /// <summary>
        /// 定时器等待线程
        /// </summary>
        /// <param name="sender"></param>
        protected static internal void clock1sProc(object sender)
        {
            TIME_CMD_INFO ifo = new TIME_CMD_INFO();
            // The loop runs until every appExit bit is set in status. Nothing in Command sets
            // appExit.
            while ((sys.status & Status.appExit) != Status.appExit)
            {
                OutputDebugString( " <<<<<<<<<<<<< " + sys.status.ToString() + " >>>>>>>>>>>>>>>>>");
                // The flags and the first entry are read together, and timeEvtDone is rearmed with
                // them, so a Set during the wait below can only come from a stop or reset that
                // cleared the pool.
                Status status;
                string entry = null;
                lock (poolLock)
                {
                    timeEvtDone.Reset();
                    status = sys.status;
                    if (sys.lCmdPool.Count > 0) entry = sys.lCmdPool[0];
                }
                if ((status & timerCnt.Status.delay) == timerCnt.Status.delay)
                {
                    // A delay entry has the form "name,seconds", for example "A,3", which waits
                    // 3000 ms and then reports cbDelayEnd with cmd "A".
                    if (entry != null)
                    {
                        char[] delimiterChars = { ',' };
                        // An empty entry (UiLocal's SetDelay "") waits one second and names the file
                        // being browsed, from which UiLocal looks for the next file to verify.
                        string[] data = String.IsNullOrEmpty(entry) ? new string[] { AES.poobj.BrwfName, "1" } : entry.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
                        OutputDebugString(data[1]);
                        int tt = Convert.ToInt32(data[1]) * 1000;
                        // The wait ends early only if a stop or reset cleared the pool; the entry
                        // is then not reported.
                        bool cleared = timeEvtDone.WaitOne(tt);
                        OutputDebugString(" <<<<<<<<<<<<< " + data[0] + " >>>>>>>>>>>>>>>>>");
                        lock (poolLock)
                        {
                            if (!cleared) sys.lCmdPool.RemoveAt(0);
                            // delay stays set while further delay entries wait in the pool.
                            if (sys.lCmdPool.Count == 0) sys.status &= ~Status.delay;
                        }
                        if (!cleared)
                        {
                            ifo.cmd = data[0];
                            ifo.code = Status.cbDelayEnd;
                            DataPushOut?.Invoke(null, new TimeEventArgs { info = ifo });
                        }
                    }
                }
                //停止请求
                else if ((status & timerCnt.Status.stop) == timerCnt.Status.stop)
                {
                    if (entry != null)
                    {
                        // A stop entry is a plain number of milliseconds, unlike delay entries,
                        // which use seconds.
                        int tt = Convert.ToInt32(entry);
                        bool cleared = timeEvtDone.WaitOne(tt);
                        lock (poolLock)
                        {
                            if (!cleared) sys.lCmdPool.RemoveAt(0);
                            // A further stop that cleared this one has queued its own entry.
                            if (!cleared || sys.lCmdPool.Count == 0) sys.status &= ~Status.stop;
                        }
                        if (!cleared)
                        {
                            ifo.code = Status.cbStopEnd;
                            DataPushOut?.Invoke(null, new TimeEventArgs { info = ifo });
                        }
                    }
                }
              
                GC.Collect();
                GC.WaitForPendingFinalizers();
                // The thread sleeps here, while the pool is empty, until the next Set from
                // Command.
                if (sys.lCmdPool.Count == 0) timeEvtDone.WaitOne(-1);
            }//end user close
        }


        /// <summary>
        /// 接收主控命令
        /// </summary>
        /// <param name="send"></param>
        public static void Command(IntPtr send)
        {
            TIME_CMD_INFO ifo = (TIME_CMD_INFO)System.Runtime.InteropServices.Marshal.PtrToStructure(send, typeof(TIME_CMD_INFO));
            if (ifo.Equals(new TIME_CMD_INFO()))
            {
                return;
            }

            if (ifo.code == Status.Initialize)
            {
                if (sys.hTimeThread == null)
                {
                    // Delay, stop and reset all use lCmdPool, so Initialize must come first, or
                    // they throw NullReferenceException.
                    sys.lCmdPool = new List<string>();
                    //无限循环线程
                    sys.hTimeThread = new Thread(clock1sProc);
                    sys.hTimeThread.Priority = ThreadPriority.BelowNormal;
                    sys.hTimeThread.IsBackground = true;
                    // The thread raises DataPushOut as it is at each completion, so handlers
                    // may subscribe before or after Initialize.
                    sys.hTimeThread.Start();
                }
            }
            else
            {
                if (ifo.code == Status.delay)
                {
                    lock (poolLock)
                    {
                        sys.status |= ifo.code;
                        //读取命令队列
                        sys.lCmdPool.Add(ifo.cmd);
                        //解除定时器的阻塞状态，进行等待时间计时
                        // Only an idle thread is woken: a Set during a wait would end it early.
                        if (sys.lCmdPool.Count == 1) timeEvtDone.Set();
                    }
                }//end delay
                else if (ifo.code == Status.stop)
                {
                    lock (poolLock)
                    {
                        //清空等待命令队列
                        sys.lCmdPool.Clear();
                        //进入停机状态
                        sys.status = (sys.status & ~Status.delay) | ifo.code;
                        sys.lCmdPool.Add(ifo.cmd);
                        timeEvtDone.Set();
                    }
                }//end stop
                else if (ifo.code == Status.reset)
                {
                    lock (poolLock)
                    {
                        if (sys.lCmdPool.Count > 0)
                        {
                            sys.lCmdPool.Clear();
                            timeEvtDone.Set();
                        }
                    }
                }
            }
        }
    }
}
