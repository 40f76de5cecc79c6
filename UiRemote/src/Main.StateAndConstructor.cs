using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using PrilaVia;
using GarbeLix;

namespace UiRemote
{
    /// <summary>
    /// The page's state, its start and the pieces its handlers call.
    /// </summary>
    public partial class Main : UserControl
    {
        protected internal bState state;
        protected internal CoreData gcd;
        protected internal UI.Var RmGv;
        protected internal RmDvrSD rds;
        protected internal List<FILE_OBJECT> lfiles;
        protected internal LiMSG mRe;
        protected internal RmMSG mRp;
        protected internal tCount cnt;
        protected internal StSdCard card;
        protected internal List<string> oldRtLst;
        protected internal int dnTholdValue;
        protected internal ushort TmTargetValue;

        protected internal DispatcherTimer IniRotClock;
        protected internal DispatcherTimer RotWaitClock;
        protected internal DispatcherTimer ChkFFmgClock;
        protected internal DispatcherTimer RotClock;
        protected internal DispatcherTimer FldClock;
        protected internal DispatcherTimer InitScaleClock;
        protected internal DispatcherTimer AviLckClock;
        protected internal DispatcherTimer DnRotClk;
        protected internal DispatcherTimer TabClick30sNotDnRotlst;
        protected internal DispatcherTimer AutoPlayClock;

        // The callbacks handed to LiveSDK and RmPlaySDK are kept here so the collector leaves them
        // while the native side holds their pointers.
        protected internal RmpbLivSDK cbRemoFunc;
        protected internal cbMSG cbRmFunc;
        protected internal RmEvtCB cbRmEvtFunc;
        protected internal LiEvtCB cbLiEvtFunc;
        protected internal bool bTcpStarted;

        /// <summary>
        /// The host passes its settings (ip, paths, language, tab) as the page is made; later
        /// changes come through GvUpdate.
        /// </summary>
        public Main(UI.Var gv)
        {
            InitializeComponent();
            RmGv = gv;

            rds = new RmDvrSD();
            lfiles = new List<FILE_OBJECT>();
            oldRtLst = new List<string>();
            gcd.lsCmd = new List<string>();
            rsdict = new ResourceDictionary();
            if (String.Compare(RmGv.language, "US") == 0)
                rsdict.Source = new Uri("/UiRemote;component/Lan/ReEn.xaml", UriKind.Relative);
            else
                rsdict.Source = new Uri("/UiRemote;component/Lan/ReJp.xaml", UriKind.Relative);
            // The child panels read their texts from the same dictionary.
            Resources.MergedDictionaries.Add(rsdict);

            // The GarbeLix workers take their handler when they start, so these come before any
            // FTP or TCP command.
            FTP.RmpbPushInfo += new EventHandler(ReceivedFtpData);
            TcpSock.PushData += new EventHandler(ReceivedSockData);
            RmAES.DataPushOut += new EventHandler(ReceivedRmAesData);
            Slide.cbDataOut += new EventHandler(ReceivedSliderPage);
            Calendar.cbDataOut += new EventHandler(ReceivedCalendarPage);
            Password.cbDataOut += new EventHandler(ReceviedPasswordPage);
            RtyPwd.cbDataOut += new EventHandler(ReceviedPasswordPage);
            LstPmt.cbDataOut += new EventHandler(ReceviedPasswordPage);
            DnPmt.cbDataOut += new EventHandler(ReceviedDnPmtPage);
            SpdPmt.cbDataOut += new EventHandler(ReceviedSpdPmtPage);
            DnSlwPmt.cbDataOut += new EventHandler(ReceviedDnSlwPmtPage);

            // LiveSDK reports copied lists and clips to CpFileEND; both SDKs hand over the event
            // handles the page waits on.
            cbRemoFunc = new RmpbLivSDK(CpFileEND);
            CBRemoMSG(cbRemoFunc);
            gcd.hRmPlaySDK = Win.LoadLibrary(RmGv.Path.AppBin + "\\RmPlaySDK.dll");
            cbRmFunc = new cbMSG(RmPlayMSG);
            CabMSG(cbRmFunc);
            cbRmEvtFunc = new RmEvtCB(p => gcd.hRmEvt = p);
            CabEvtH(cbRmEvtFunc);
            cbLiEvtFunc = new LiEvtCB(p => gcd.hLiEvt = p);
            CbLivEvtH(cbLiEvtFunc);
            InitRmPlaySDK();

            gcd.hCmdProc = new Thread(new ThreadStart(ThreadCmdProc));
            gcd.hCmdProc.IsBackground = true;
            gcd.hCmdProc.Start();

            // Queued, so the host has subscribed cbDataOut (right after this constructor) before
            // the probe's answer raises it.
            Dispatcher.BeginInvoke(new Action(StartTcpProbe));
        }

        /// <summary>
        /// Takes the host's settings; the first one with an ip starts the connection if the
        /// constructor had none.
        /// </summary>
        public void GvUpdate(UI.Var obj)
        {
            RmGv = obj;
            StartTcpProbe();
        }

        /// <summary>
        /// The host's tab change. A click on a tab starts the 30 s tab-click timer.
        /// </summary>
        public void CheckTabSelected(int id)
        {
            RmGv.app.TabId = id;
            if (TabClick30sNotDnRotlst == null)
            {
                TabClick30sNotDnRotlst = new DispatcherTimer();
                TabClick30sNotDnRotlst.Interval = TimeSpan.FromSeconds(30);
                TabClick30sNotDnRotlst.Tick += new EventHandler(_TabClick_Tick);
                TabClick30sNotDnRotlst.Start();
            }
        }

        /// <summary>
        /// The TCP probe of the device's FTP port; ReceivedSockData turns its answer into FTP mode
        /// or ArdtMode.
        /// </summary>
        protected internal void StartTcpProbe()
        {
            if (bTcpStarted || string.IsNullOrEmpty(RmGv.ip))
                return;
            bTcpStarted = true;
            ProcessSockLIB(TcpSock.Status.StartTCP, RmGv.ip + ",1273");
        }

        /// <summary>
        /// RmPlaySDK's messages (TL.MSG_RET_*). Nothing in the page acts on them; they are logged.
        /// </summary>
        protected internal void RmPlayMSG(RmMSG m)
        {
            OutLog("RmPlaySDK: 0x" + m.code.ToString("X8") + " " + m.cmd);
        }

        /// <summary>
        /// Post-processes the loaded root lists (RootListPass.Run): sort, drop strays, trim, arm the timers.
        /// </summary>
        protected internal void cbInitAvi()
        {
            RootListPass a = new RootListPass();
            a.pageRef = new PageRef();
            a.pageRef.page = this;
            a.DelmyLst = new List<string>();
            a.Run();
        }

        /// <summary>
        /// The download decision for the next clip nextAvi (NextClipFetch.Run). nextIdx is the index after
        /// nextAvi's, wantIdx the index of the file last asked for, dnLead their distance.
        /// </summary>
        protected internal void FetchNextClip(string nextAvi, IntPtr hEvt)
        {
            NextClipPos m = new NextClipPos();
            m.pageRef = new PageRef();
            m.pageRef.page = this;
            m.nextIdx = rds.AllFile.FindIndex(x => x.Insert(4, "-").Insert(7, "-").Insert(10, "_").Insert(13, "-").Insert(16, "-").Insert(19, "_").Insert(24, "-") == nextAvi) + 1;
            NextClipFetch n = new NextClipFetch();
            n.pos = m;
            n.nextAvi = nextAvi;
            n.dnLead = -1;
            n.wantIdx = EntryIndex(gcd.CurWantPFile);
            if (n.wantIdx >= 0 && m.nextIdx > 0)
                n.dnLead = n.wantIdx - m.nextIdx;
            n.Run();
        }

        /// <summary>
        /// A root list without recordings: the list prompt, and LIST_LOADED to the host.
        /// </summary>
        protected internal void cbFilesOver()
        {
            LstPmt.ParameterInit(RmGv, "root.lst");
            RMPB_INFO info = new RMPB_INFO();
            info.code = PrilaVia.State.LIST_LOADED;
            cbDataOut(null, new MainPageEventArgs() { rpbInfo = info });
        }

        /// <summary>
        /// True when s is a real date and time written yyMMddHHmmss.
        /// </summary>
        protected internal static bool IsValidDateTimeFormat(string s)
        {
            DateTime dt;
            return DateTime.TryParseExact(s, "yyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt);
        }

        /// <summary>
        /// All sub lists are in: the rotation wait is stopped.
        /// </summary>
        protected internal void clrRotWaitClock()
        {
            if (RotWaitClock != null)
            {
                RotWaitClock.Stop();
                RotWaitClock = null;
            }
            cnt.gRotTm = 0;
        }

        /// <summary>
        /// The device flushed its root list: the folder clock fetches the lists again once the ip
        /// is known (_Fld_Tick stops it). The locked-clip check that saw the flush ends here.
        /// </summary>
        protected internal void DoFldClock()
        {
            if (AviLckClock != null)
            {
                AviLckClock.Stop();
                AviLckClock = null;
            }
            FldClock = new DispatcherTimer();
            FldClock.Interval = TimeSpan.FromMilliseconds(2500);
            FldClock.Tick += new EventHandler(_25Fld_Tick);
            FldClock.Tick += new EventHandler(_Fld_Tick);
            FldClock.Start();
        }

        /// <summary>
        /// A clip is still locked by the recorder: the folder is checked again every 3 s until
        /// the root list changes (NewRoot, DoFldClock).
        /// </summary>
        protected internal void ReCheckClock()
        {
            AviLckClock = new DispatcherTimer();
            AviLckClock.Interval = TimeSpan.FromSeconds(3);
            AviLckClock.Tick += new EventHandler(_3S_Tick);
            AviLckClock.Start();
        }

        /// <summary>
        /// FTP failed before any list came: the page leaves FTP mode and the recorder goes to
        /// ArdtMode.
        /// </summary>
        protected internal void cbShowArdt()
        {
            if ((state & bState.rmFtpMode) == bState.rmFtpMode)
                state ^= bState.rmFtpMode;
            BrdInfo.Text = "";
            mRe.code = Win.MSG_LIVE_MODE;
            mRe.cmd = "ArdtMode";
            SetMSG(mRe);
        }

        /// <summary>
        /// Polls the ffmpeg queue (gcd.lsCmd, "command;target"). Once the first job's output can
        /// be moved (ffmpeg has closed it) it goes to its target, and the next command is written
        /// to the shell; with the queue empty the clock stops.
        /// </summary>
        protected internal void _Chk_FFmgProc(object sender, EventArgs e)
        {
            if (gcd.lsCmd.Count > 0)
            {
                string[] words = gcd.lsCmd[0].Replace("\r\n", "").Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                string[] quoted = words[0].Split('"');
                string src = quoted[quoted.Length - 2];
                if (!File.Exists(src))
                    return;
                try
                {
                    if (File.Exists(words[1]))
                        File.Delete(words[1]);
                    File.Move(src, words[1]);
                }
                catch (IOException)
                {
                    return;
                }
                gcd.lsCmd.RemoveAt(0);
                if (gcd.lsCmd.Count > 0)
                {
                    string[] next = gcd.lsCmd[0].Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                    gcd.sw.Write(next[0] + " \r\n");
                    gcd.sw.Flush();
                    return;
                }
            }
            ChkFFmgClock.Stop();
            ChkFFmgClock = null;
            if ((state & bState.ffmgProc) == bState.ffmgProc)
                state ^= bState.ffmgProc;
        }

        /// <summary>
        /// After a cancelled download: the folder lists are fetched again once.
        /// </summary>
        protected internal void _DnRot_Tick(object sender, EventArgs e)
        {
            DnRotClk.Stop();
            DnRotClk = null;
            if (rds.AllFile != null && rds.AllFile.Count > 0)
                gcd.aFile0 = rds.AllFile[0];
            Slide.state |= RmSlider.rState.ReNewFldING;
            ProcessFtpLIB(FTP.Status.DOWN, RmGv.ip);
        }

        /// <summary>
        /// One-shot: plays the list's end file.
        /// </summary>
        protected internal void _AutoPlay_Tick(object sender, EventArgs e)
        {
            AutoPlayClock.Stop();
            AutoPlayClock = null;
            Auto_RePlayEndFile();
        }

        private sealed class PageRef
        {
            public Main page;
            public Predicate<string> isFile0;
            public Predicate<string> isWantFile;
            public Predicate<string> isPlayStart;
            public Predicate<string> isWantMinute;
        }

        private sealed partial class RootListPass
        {
            public PageRef pageRef;
            public List<string> DelmyLst;
        }

        // The list entry of a dashed clip name: the name without its dashes and underscores is the
        // entry after its 2-character prefix. -1 when the name is empty or not listed.
        int EntryIndex(string name)
        {
            if (string.IsNullOrEmpty(name) || rds.AllFile == null) return -1;
            return rds.AllFile.FindIndex(x => x.Substring(2) == name.Replace("-", "").Replace("_", ""));
        }

        /// <summary>
        /// Start may change only while End is checked. Unchecked, the clip shown becomes the cut
        /// start; checked again, the start is cleared.
        /// </summary>
        private void ClipStartBtn_Click(object sender, RoutedEventArgs e)
        {
            if (ClipEndBtn.IsChecked == false)
            {
                ClipStartBtn.IsChecked = false;
                return;
            }
            Slide.CutS = ClipStartBtn.IsChecked == false ? EntryIndex(gcd.CurWantPFile) : -1;
            if (Slide.CutS >= 0)
                gcd.tmpCutSF = TL.CutSFile = gcd.CurWantPFile;
            else
                ClipStartBtn.IsChecked = true;
            Slide.SetCutMarks();
        }

        /// <summary>
        /// End is refused while Download is unchecked, and held checked while Start is checked.
        /// Unchecked, the clip picked on the slider (or else the clip shown) becomes the cut end
        /// when it is newer than the start, as EvsaVan's slider requires; checked again, the end
        /// is cleared.
        /// </summary>
        private void ClipEndBtn_Click(object sender, RoutedEventArgs e)
        {
            if (DownloadBtn.IsChecked == false)
            {
                ClipEndBtn.IsChecked = false;
                return;
            }
            if (ClipStartBtn.IsChecked == true)
            {
                ClipEndBtn.IsChecked = true;
                return;
            }
            string name = string.IsNullOrEmpty(TL.CutEFile) ? gcd.CurWantPFile : TL.CutEFile;
            Slide.CutE = ClipEndBtn.IsChecked == false ? EntryIndex(name) : -1;
            // Index 0 is the newest entry, so the end must lie below the start.
            if (Slide.CutE >= 0 && Slide.CutE < Slide.CutS)
                gcd.tmpCutEF = TL.CutEFile = name;
            else
            {
                Slide.CutE = -1;
                ClipEndBtn.IsChecked = true;
            }
            Slide.SetCutMarks();
        }

        /// <summary>
        /// Download acts only when Start and End are both unchecked. Unchecked, it asks for the
        /// download password, or goes on at once when none is needed (RmGv.pwd.DnFilePwdChk).
        /// </summary>
        private void DownloadBtn_Click(object sender, RoutedEventArgs e)
        {
            if (ClipEndBtn.IsChecked == true || ClipStartBtn.IsChecked == true)
            {
                DownloadBtn.IsChecked = true;
                return;
            }
            if (DownloadBtn.IsChecked != false)
                return;
            // The download prompt counts from the start entry down to the end entry.
            TL.nStartId = Slide.CutS;
            TL.nEndID = Slide.CutE;
            if (RmGv.pwd.DnFilePwdChk)
            {
                state |= bState.rmfirstTime;
                DnFilePwdPass();
            }
            else
            {
                Password.Visibility = Visibility.Visible;
                Password.ParameterInit(RmGv, 1);
            }
        }

        /// <summary>
        /// A press on the list range or the date opens the calendar while a list is loaded and no
        /// download runs.
        /// </summary>
        private void DateText_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (rds.AllFile != null && rds.AllFile.Count > 0 && DownloadBtn.IsChecked != false)
                Calendar.Visibility = Visibility.Visible;
        }
    }
}
