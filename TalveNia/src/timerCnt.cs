/*
 * Raises a one-second tick on a low-priority background thread, calling the handler captured from
 * DataPushOut with a clock1S code until the exit flag is set. Initialize starts the thread and
 * FreeTimerCnt sets exit and aborts it. Thread and status sit in a static struct, so every
 * instance shares them.
 */
using System;
using System.IO;
using System.Threading;

using System.Diagnostics;
namespace TalveNia
{
    public class timerCnt
    {
        /// <summary>
        /// Values are bit flags; the loop tests exit by masking, so other bits may be set alongside
        /// it.
        /// </summary>
        public enum Status : uint
        {
            idle = 0x00,
            clock1S = 0x01,
            Time = clock1S,

            test = 0x08000000,

            exit = 0x80000000,

        };
        public struct TIME_CMD_INFO
        {
            public Status code;           // type new request
            public string cmd;
        };

        public event EventHandler DataPushOut;       // data send to main ap
        private struct MAIN_INFO
        {
            public Thread h1SThread;
            public Status status;
        }
        public class TimeEventArgs : EventArgs
        {
            public TIME_CMD_INFO Data { get; set; }
        }
        /* Private variable */
        private static MAIN_INFO mObj;
        protected internal ManualResetEvent t1sEvtDone = new ManualResetEvent(false);


        /* Self declaration */
        /**
          * @fn          : OutputDebugString
          * @brief   : 文字列のデバッグ文字列を出力する public定義
          * @param   : [in] str    : 文字列
          * @return  : void
        */
        protected internal static void OutputDebugString(string str)
        {
            Debugger.Log(0, null, "#### [===timerCnt===]   " + str + "\r\n");
        }



        protected internal void clock1sProc(Object sender)
        {
            TIME_CMD_INFO ev = new TIME_CMD_INFO();
            // The sender is the handler snapshot passed to Start, so subscribers added after
            // Initialize are never called.
            EventHandler _datahandler = (EventHandler)sender;

            ev.code = Status.clock1S;

            TimeEventArgs evt = new TimeEventArgs() { Data = ev };

            Process p = Process.GetCurrentProcess();
            // This lowers the whole process's priority, not just this thread's.
            p.PriorityClass = ProcessPriorityClass.BelowNormal;

            while (((mObj.status & Status.exit) != Status.exit))
            {
                // While the event stays unsignalled, WaitOne returns after 1000 ms, which paces
                // each tick.
                t1sEvtDone.WaitOne(1000);
                if (_datahandler != null)
                {
                    // The same args object goes out on every tick, with a null sender.
                    _datahandler(null, evt);
                }
            }
        }

        public void Initialize()
        {
            mObj.status = Status.idle;
            mObj.h1SThread = new Thread(clock1sProc);
            mObj.h1SThread.Priority = ThreadPriority.Lowest;
            mObj.h1SThread.IsBackground = true;
            // If DataPushOut has no subscribers yet, null is passed and the loop ticks without
            // calling anything.
            mObj.h1SThread.Start(DataPushOut);
        }

        public void FreeTimerCnt()
        {
            // Exit is set before Abort, so the loop still ends at its next check if the abort does
            // not take effect.
            mObj.status = Status.exit;
            if (mObj.h1SThread != null)
            {
                try
                {
                    mObj.h1SThread.Abort();
                }
                catch (ThreadAbortException ex)
                {
                    Thread.ResetAbort();
                    OutputDebugString(ex.ToString());
                    // 実験　インスタンス化されていないと例外が発生するので
                    // catchしてちゃんと終了できるようにしてみる。
                }
                catch (IOException e)
                {
                    OutputDebugString(e.ToString());
                }
                catch (Exception e)
                {
                    OutputDebugString(e.ToString());
                }
            }
        }
    }
}
