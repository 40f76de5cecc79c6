using System;
using System.Net;
using System.Threading;

namespace GarbeLix
{
    /// <summary>
    /// Carries one asynchronous FtpWebRequest through its callbacks.
    /// </summary>
    public class FtpState
    {
        private ManualResetEvent wait = new ManualResetEvent(false);

        public FtpWebRequest Request { get; set; }

        public string FileName { get; set; }

        public ManualResetEvent OperationComplete
        {
            get { return wait; }
        }

        public Exception OperationException { get; set; }

        public string StatusDescription { get; set; }
    }
}
