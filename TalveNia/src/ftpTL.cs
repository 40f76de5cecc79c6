// ==========================================================================================
// 
// 	Ftp Telnet Command CallBack Provider
// information protocol: Event, Log, ... , ect.	communication protocol: About AVI ftp/ie ftp.
// 
// Class initialize steps.
// 1. Constructor: use new keyword to instance ftpTL object.
// 2. Event: use ftpTL.DataPushOut hook ftp command data return call back.
// 3. Initialize: call Initialize(application data path) function before other functions.
// 
// ==========================================================================================

namespace TalveNia
{
	using System;
	using System.IO;
	using System.Runtime.InteropServices;
	using System.Diagnostics;
	using System.Reflection;
    using System.Threading;
    using System.Globalization;
	
	/// <summary>
	/// Every field here is static, so all instances and the worker thread share one state. Command
	/// turns each request into a flag bit in sysObj.status and signals fIDEvtDone. fIDProc, running
	/// on the thread Initialize starts, handles each set bit in a fixed order, clears it and raises
	/// DataPushOut with an FTP_CMD_INFO result.
	/// </summary>
	public class ftpTL
	{
        // Define event callback for message and log in display window
        public class ftpEventArgs : EventArgs
        {
            /// <summary>
            /// The worker's result. code carries the verb bit that produced it, and cmd carries the
            /// result text: a whole record, "record,index" or a decimal index.
            /// </summary>
            public FTP_CMD_INFO Data
            {
                get;
                set;
            }
        }

        // transfer message between main program and ftp tool.
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct FTP_CMD_INFO
        {
            /// <summary>
            /// Marshaled as a 4-byte unsigned integer, which matches the uint base of mode, so the
            /// native side passes the verb bits unchanged.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public mode   code;
            /// <summary>
            /// Held inline as a 64-character buffer. For PlaySrhPrefileByTime it is stored in
            /// strAffiexs, and the ID searches walk it by taking the 4 characters 5 past each
            /// match, so each affix entry takes 5 characters.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string Affiexs;
            /// <summary>
            /// The record list travels inline in this buffer of 1,800,000 characters. Under
            /// CharSet.Auto on Windows these are 2-byte characters, so each marshaled struct is
            /// several megabytes.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1800000)]
            public string cmd;                         // carefuly use string benomial assign ex: cmd = "" eat memory space.
        }

        // system operation status defined in this struct data.
	    protected internal struct SYS_INFO
        {
            /// <summary>
            /// The worker thread. Initialize starts a worker only while this is null.
            /// </summary>
            public Thread hfIDThread;
            /// <summary>
            /// The folder searched for "&lt;name&gt;.avi" when the ID searches skip records that
            /// are already downloaded.
            /// </summary>
            public string strAppData;
            /// <summary>
            /// Set by Initialize to the directory of the executing assembly.
            /// </summary>
            public string fullAppPath;
            /// <summary>
            /// Holds "list;target" for DnCalcStartPos and DnCalcEndPos. The worker sets it to null
            /// after each of those runs.
            /// </summary>
            public string strWantToCalcFile;
            /// <summary>
            /// Affix sequence copied from FTP_CMD_INFO.Affiexs, used to step from one affix group
            /// to the next.
            /// </summary>
            public string strAffiexs;
            /// <summary>
            /// The latest full record list. The download verbs and PlaySrhNexfileByID copy it into
            /// strWantToSrhFile before they run.
            /// </summary>
            public string strSdFileData;
            /// <summary>
            /// The text the worker searches. It is "list;target" for the two time searches and the
            /// bare list for the ID searches.
            /// </summary>
            public string strWantToSrhFile;
            /// <summary>
            /// Number of prefix characters before each 26-character record name, so one record
            /// spans 26 + nAffixesPos characters. Inside a name, the timestamp is at offset 0 (17
            /// characters) and the 4-character affix is at offset 18.
            /// </summary>
            public Int32  nAffixesPos;
            /// <summary>
            /// Index of the current play record. The time searches set it, and PlaySrhNexfileByID
            /// starts from it.
            /// </summary>
            public Int32  nID;
            /// <summary>
            /// Bit set of pending verbs (low 16 bits) plus the DnLoadAviFile and FenveniaExit
            /// flags. Command sets bits, and the worker clears each bit after handling it.
            /// </summary>
            public mode   status;
        }
        /// <summary>
        /// Static, so every ftpTL instance and the single worker thread read and write this same
        /// struct.
        /// </summary>
        protected internal static SYS_INFO  sysObj = new SYS_INFO();
        /// <summary>
        /// Manual-reset and initially signaled. A Set that arrives while the worker is busy stays
        /// signaled, so the next WaitOne returns at once and the request is not lost.
        /// </summary>
        protected internal static ManualResetEvent  fIDEvtDone = new ManualResetEvent(true);
        /// <summary>
        /// Held for each change of sysObj.status, so Command and the worker lose none of each
        /// other's flags.
        /// </summary>
        private static readonly object statusLock = new object();

        // sent mode status from main program to ftpTL
        public enum mode : uint
        {
            /// <summary>
            /// Zero adds no bit. Modsg_clear shares this value, so or-ing it into a verb leaves the
            /// verb unchanged.
            /// </summary>
            idle = 0,
            /// <summary>
            /// Bits 0 to 15 are request verbs that Command tests by equality. The worker tests them
            /// as bits of sysObj.status.
            /// </summary>
            DnlstFile   = 0x0001,
            DnAviFile   = 0x0002,
            DnlogFile   = 0x0004,
            DnEvtFile   = 0x0008,
            PlaySrhPrefileByTime = 0x0010,
            PlaySrhNexfileByTime = 0x0020,
            PlaySrhNexfileByID   = 0x0040,
            DnCalcStartPos = 0x0080,
            DnCalcEndPos   = 0x0100,
            DnLoadByfileID = 0x0200,
            DnLoadAviFile  = 0x0400,
            DnLoadEnd      = 0x0800,
            WdH264File     = 0x1000,
            UpdateSDFile   = 0x2000,
            DnLoadByPrefileID  = 0x4000,
            UpdateSDFile2  = 0x8000,
            /// <summary>
            /// Bits 16 to 31 hold result and control codes. Of these, this class only acts on
            /// DnLoadByfirstID, FenveniaExit and PLAYSTOP.
            /// </summary>
            cblstSCS       = 0x0001 << 16,
            cbAviSCS       = 0x0002 << 16,
            cbDnAviSCS     = 0x0004 << 16,
            cbPlayAviSCS   = 0x0008 << 16,
            cbLogSCS       = 0x0010 << 16,
            cbEvtSCS       = 0x0020 << 16,
            cbAviFAL       = 0x0040 << 16,
            cbLstFAL       = 0x0080 << 16,
            cbLogFAL       = 0x0100 << 16,
            cbEvtFAL       = 0x0200 << 16,
            DnLoadByfirstID  = 0x0400 << 16,
            ParserAffixes   = 0x0800 << 16,
            rstCHKSD        = 0x1000 << 16,
            DnLoadC2CTermial= 0x2000 << 16,
            FenveniaExit       = 0x4000 << 16,
            test            = 0x0800 << 16,

            // FenvaTor's names for the verbs above (same value, so the same search runs).
            CmdPlySrh       = PlaySrhPrefileByTime,     // "list;time": the record to play at time
            sftpPrefileCountMsg = PlaySrhPrefileByTime, // its result: the record (WantPlayfName)
            CmdUpSrh        = PlaySrhNexfileByTime,     // "list;time": the first record after time
            FILEEND         = PlaySrhNexfileByTime,     // "list;key": key ended, play the next
            fFileNot        = PlaySrhNexfileByTime,     // "list;key": key can't be opened, play the next
            ReceiveFileClear = PlaySrhNexfileByTime,    // "list;key": key dropped, play the next
            sftpPrefile01hPreCountMsg = PlaySrhNexfileByTime, // its result: the next record to play
            PLAY            = PlaySrhNexfileByID,       // fetch the next record not yet in appData
            PlayFileSrh     = PlaySrhNexfileByID,
            sftpPrefile01hCountMsg = PlaySrhNexfileByID, // its result: the record to fetch
            StopPly         = DnCalcStartPos,           // "list;key": start mark, result SH5 = index
            CmdDnd2Srh      = DnCalcEndPos,             // "list;key": end mark, result CAL_END = index
            CheckFileSrh    = DnLoadByfileID,           // download the next clip, result SSP = "record,index"
            SHFZRO          = DnLoadByPrefileID,        // "key" (or ""): drop key, go on downloading
            SHFLST          = UpdateSDFile,             // the list with one record cut out
            CmdFileSrh      = UpdateSDFile,
            sftpCountFol    = UpdateSDFile,
            ftpGet          = UpdateSDFile,             // sent as ftpGet | Modsg_clear
            ReloadFileSrh   = UpdateSDFile2,            // the list read again from sd_file.lst
            FWUPGRADE       = DnEvtFile,                // sent where the event file download is retried (cbDnevtFAL); no work here
            Modsg_clear     = idle,                     // adds nothing to the verb it is or-ed with
            // New: the only free bit. Compared by equality, never kept in sysObj.status.
            PLAYSTOP        = 0x8000u << 16,            // playback stopped: a pending download search pushes nothing
        };
		
        // event to upload ftp data information to main program
		public event EventHandler DataPushOut;

        // file index positions shared between commands
        private static Int32  nID = 0;
        /// <summary>
        /// Last index of the download range, set by DnCalcEndPos. The download verbs stop when nID
        /// passes it or reaches it with its file present.
        /// </summary>
        private static Int32  eID = 0;
        /// <summary>
        /// First index of the download range, set by DnCalcStartPos. DnLoadByfirstID restarts nID
        /// from here.
        /// </summary>
        private static Int32  sID = 0;

        // virtual dispose.
		protected virtual void Dispose(bool disposing)
		{
            // Only the explicit Dispose() path passes true, so only that path stops the worker.
            if(disposing)
            {
                // The flag is set before Set wakes the worker, so the worker sees FenveniaExit on
                // waking.
                lock (statusLock) sysObj.status |= mode.FenveniaExit;
                // Wakes a worker blocked in WaitOne so that it reaches its FenveniaExit check.
                fIDEvtDone.Set();
                // the thread will run forever until call the abort function
                sysObj.hfIDThread.Abort();
                // Clearing the handle lets a later Initialize start a fresh worker.
                sysObj.hfIDThread = null;
            }
		}
		// non-virtual dispose.
		public void Dispose()
		{
			Dispose(true);
			// Dispose has already stopped the worker, so no finalizer work remains.
			GC.SuppressFinalize(this);
		}
		
		// output log message to visual studio terminal mode.
		protected internal static void OutLOG2(string str)
		{
			// Debugger.Log delivers text only when a debugger is attached. The "%%%%" prefix tells
			// these lines apart from OutLOG's "####" lines.
			Debugger.Log(0, null, "%%%% [===FtpTL===]   " + str + "\r\n");
		}
		protected internal static void OutLOG(string str)
		{
			Debugger.Log(0, null, "#### [===FtpTL===]   " + str + "\r\n");
		}
        /// <summary>
        /// Worker body. sender is the DataPushOut delegate that Initialize captured when it started
        /// the thread, so handlers must be attached before Initialize for results to reach them.
        /// Each loop pass handles every pending bit in order (the two time searches, the ID search,
        /// the three download verbs, then the two range calculations) and then sleeps until the
        /// next signal.
        /// </summary>
        protected internal static void fIDProc(object sender)
        {
            EventHandler pushData = (EventHandler)sender;
            // Reused for every push. Because it is a struct, each ftpEventArgs gets its own copy,
            // but a field left unset keeps its value from the previous push.
            FTP_CMD_INFO data = new FTP_CMD_INFO();
            // Splits "list;target" into sArr[0] (the records) and sArr[1] (the target). Empty
            // pieces are dropped, so ";target" yields only one element.
            String [] separator = {";", };
            string[] sArr;
            string sAffs = null;
            DateTime dtPrevfFile, dtNextFile;

            // sysObj.status is read here without statusLock. Only its updates take the lock.
            while (!((sysObj.status & mode.FenveniaExit) == mode.FenveniaExit))
            {
                if ((sysObj.status & mode.PlaySrhPrefileByTime) == mode.PlaySrhPrefileByTime)
                {
                    // The loop below walks from the last record back to the first and stops at the
                    // last record whose 17-character timestamp is not after the target's. For
                    // example, with nAffixesPos 0 and three records (78 characters), it starts at
                    // nID 2.
                    sArr = sysObj.strWantToSrhFile.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                    // if playing prev. file. seek for replacing to right position file id.
                    for (sysObj.nID = sArr[0].Length / (26 + sysObj.nAffixesPos) - 1; !(sysObj.nID < 0); sysObj.nID--)
                        if (!(String.Compare(sArr[0].Substring((26 + sysObj.nAffixesPos) * sysObj.nID + sysObj.nAffixesPos, 17), sArr[1].Substring(0, 17)) > 0))
                            break;
                    // No record is at or before the target, so the search falls back to the first
                    // record.
                    if (sysObj.nID < 0)
                        sysObj.nID = 0;
                    OutLOG("it's ready1 => " + sArr[0].Substring((26 + sysObj.nAffixesPos) * sysObj.nID + sysObj.nAffixesPos, 26) + ", k: " + sysObj.nID);
                    data.code = mode.PlaySrhPrefileByTime;

                    // if calculate file time > 360 seconds, script seem to broken, then seek for last file not broken.
                    if (sArr[0].Length > (26 + sysObj.nAffixesPos) * (sysObj.nID + 1) + sysObj.nAffixesPos)
                    {
                        // When a record follows nID, the time gap from record nID to record nID+1
                        // is measured. For example, 10-00-00 and 10-07-00 differ by 420 seconds,
                        // which is over the 360-second limit and triggers the rescan below.
                        dtPrevfFile = DateTime.ParseExact(
                                           sArr[0].Substring((26 + sysObj.nAffixesPos) * (sysObj.nID + 1) + sysObj.nAffixesPos, 17),
                                              "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture);
                        dtNextFile = DateTime.ParseExact(
                                           sArr[0].Substring((26 + sysObj.nAffixesPos) * sysObj.nID + sysObj.nAffixesPos, 17),
                                              "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture);
                        if ((dtPrevfFile - dtNextFile).TotalSeconds > 360)
                        {
                            // v is record j's offset in seconds from the target, and z is the
                            // offset of record j+1 from the previous pass. The scan stops at the
                            // first j from the end where v is between -400 and 25 and z is between
                            // 8 and 480. For example, a target of 10:00:00 with j at 09:59:50 (v
                            // -10) and j+1 at 10:01:00 (z 60) matches.
                            Int32 v = 0, z = 0, j;
                            for (j = sArr[0].Length / (26 + sysObj.nAffixesPos) - 1; !(j < 0); j--)
                            {
                                v = (Int32)(DateTime.ParseExact(
                                           sArr[0].Substring((26 + sysObj.nAffixesPos) * j + sysObj.nAffixesPos, 17),
                                              "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) - DateTime.ParseExact(sArr[1].Substring(0, 17),
                                              "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture)).TotalSeconds;
                                // z starts at 0, so the last record can never match on the first
                                // pass, because z > 8 fails.
                                if (v > -400 && v < 25
                                 && z < 480 && z > 8)
                                {
                                    OutLOG("it's v => " + v);
                                    break;
                                }
                                z = v;
                            }

                            // A scan with no match ends with j -1. That case, like a match at j 0,
                            // moves one record past the timestamp result.
                            if (j <= 0)
                                sysObj.nID++;
                            else
                                sysObj.nID = j;
                            OutLOG("it's ready2 => " + sArr[0].Substring((26 + sysObj.nAffixesPos) * sysObj.nID + sysObj.nAffixesPos, 26) + ", k: " + sysObj.nID);
                        }
                    }
                    // The result is the whole record, prefix included: 26 + nAffixesPos characters
                    // from the record start.
                    data.cmd = sArr[0].Substring((26 + sysObj.nAffixesPos) * sysObj.nID, 26 + sysObj.nAffixesPos);
                    // XOR clears the bit, which is known to be set here. Taking the lock keeps a
                    // concurrent |= from Command from being lost.
                    lock (statusLock) sysObj.status ^= mode.PlaySrhPrefileByTime;
                    OutLOG(" [fIDProc]-PlaySrhPrefileByTime result => " + data.cmd + " !^^");
                    // Handlers run on this worker thread, not on the thread that called Command.
                    pushData(null, new ftpEventArgs { Data = data });
                    sArr = null;
                }
                
                if ((sysObj.status & mode.PlaySrhNexfileByTime) == mode.PlaySrhNexfileByTime)
                {
                    // The search starts 20 records before the current nID, or at 0. For example,
                    // nID 25 starts at 5, so records before index 5 are not considered.
                    sArr = sysObj.strWantToSrhFile.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                    // if playing next file. seek for replacing to right position file id.
                    Int32 k = 0, j;
                    // fetch start id from small position. the next file number may be low than current file number. more efficient
                    k = ( sysObj.nID > 20 ) ? sysObj.nID - 20     : 0;
                    // Finds the first record whose full 26-character name sorts after the target's
                    // first 26 characters. If none does, k ends equal to the record count.
                    for (; k < sArr[0].Length / (26 + sysObj.nAffixesPos); k++)
                    {
                        if( string.Compare(sArr[0].Substring((26 + sysObj.nAffixesPos) * k + sysObj.nAffixesPos, 26), sArr[1].Substring(0, 26)) > 0 )
                            break;
                    }
                    // A gap can only be measured when a record follows k. The limit here is 460
                    // seconds, compared with 360 in the previous-file search.
                    if ( k + 1 < sArr[0].Length / (26 + sysObj.nAffixesPos) )
                    {
                        // if calculate file time > 460 seconds, script seem to broken, then seek for last file not broken.
                        dtPrevfFile = DateTime.ParseExact(
                                           sArr[0].Substring((26 + sysObj.nAffixesPos) * (k + 1) + sysObj.nAffixesPos, 17),
                                              "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture);
                        dtNextFile = DateTime.ParseExact(
                                           sArr[0].Substring((26 + sysObj.nAffixesPos) * k + sysObj.nAffixesPos, 17),
                                              "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture);
                        if ( (dtPrevfFile - dtNextFile).TotalSeconds > 460 ){
                            // Same backward scan as in the previous-file search, with the same
                            // limits on v and z.
                            Int32 v = 0, z = 0;
                            for (j = sArr[0].Length / (26 + sysObj.nAffixesPos) - 1; !(j < 0); j--)
                            {
                                v = (Int32)(DateTime.ParseExact(
                                           sArr[0].Substring((26 + sysObj.nAffixesPos) * j + sysObj.nAffixesPos, 17),
                                              "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) - DateTime.ParseExact(sArr[1].Substring(0, 17),
                                              "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture)).TotalSeconds;
                                if (v > -400 && v < 25
                                 && z < 480 && z > 8)
                                {
                                    break;
                                }
                                z = v;
                            }
                            // When the match is at j 1 or higher and its .avi file is absent, the
                            // search steps one record forward, wrapping at the end. For example,
                            // with 10 records and j 9, k becomes 0. A match at j 0 or no match
                            // leaves k from the forward search.
                            if (j > 0)
                            {
                                if (!File.Exists(sysObj.strAppData + "\\" + sArr[0].Substring((26 + sysObj.nAffixesPos) * j + sysObj.nAffixesPos, 26) + ".avi"))
                                    k = (j + 1) % (sArr[0].Length / (26 + sysObj.nAffixesPos));
                                else
                                    k = j;
                            }
                            OutLOG("it's ready3 PlaySrhNexfileByTime => " + sArr[0].Substring((26 + sysObj.nAffixesPos) * k + sysObj.nAffixesPos, 26) + ", k: " + k);
                        }
                    }
                    data.code = mode.PlaySrhNexfileByTime;
                    // An exception in this block is logged. The flag is still cleared and the
                    // event is still raised.
                    try
                    {
                        OutLOG("  ===> k: " + k + ", total-len: " + (sArr[0].Length / (26 + sysObj.nAffixesPos)));
                        // A search that ran past the end falls back to the last record.
                        if (k == sArr[0].Length / (26 + sysObj.nAffixesPos))
                            k--;
                        // Saving k lets a following PlaySrhNexfileByID continue from the record
                        // just chosen.
                        sysObj.nID = k;
                        data.cmd = sArr[0].Substring((26 + sysObj.nAffixesPos) * k, 26 + sysObj.nAffixesPos);
                    }
                    catch
                    {
                        OutLOG(" mode.PlaySrhNexfileByTime obj.strWord error !");
                    }
                    // Clears this bit whether or not the lookup succeeded.
                    lock (statusLock) sysObj.status ^= mode.PlaySrhNexfileByTime;
                    pushData(null, new ftpEventArgs { Data = data });
                    sArr = null;
                }
                
                if ((sysObj.status & mode.PlaySrhNexfileByID) == mode.PlaySrhNexfileByID)
                {
                    // With an empty list nothing is pushed, but the bit is still cleared below.
                    if (!string.IsNullOrEmpty(sysObj.strWantToSrhFile))
                    {
                        // check next file exist or not !
                        if (sysObj.strWantToSrhFile.Length > (26 + sysObj.nAffixesPos) * (sysObj.nID) + sysObj.nAffixesPos)
                        {
                            // s is the first position of the current record's name, and e is the
                            // last position of its 4-character affix. e - s stays below one record
                            // span only when no later record carries that affix. While that holds
                            // and the affix is found in strAffiexs, the loop moves to the next
                            // affix in strAffiexs and sets nID to one before that affix's first
                            // record.
                            Int32 s, e, n;
                            s = sysObj.strWantToSrhFile.IndexOf(sysObj.strWantToSrhFile.Substring((26 + sysObj.nAffixesPos) * (sysObj.nID) + sysObj.nAffixesPos, 26));
                            e = sysObj.strWantToSrhFile.LastIndexOf(sysObj.strWantToSrhFile.Substring((26 + sysObj.nAffixesPos) * sysObj.nID + sysObj.nAffixesPos + 18, 4));
                            n = sysObj.strAffiexs.IndexOf(sysObj.strWantToSrhFile.Substring((26 + sysObj.nAffixesPos) * sysObj.nID + sysObj.nAffixesPos + 18, 4));
                            sAffs = null;
                            while (n < (sysObj.strAffiexs.Length - 5) && n >= 0 && (e - s) < (26 + sysObj.nAffixesPos))
                            {
                                if (n < (sysObj.strAffiexs.Length - 5) && n >= 0)
                                {
                                    sAffs = sysObj.strAffiexs.Substring(n + 5, 4);
                                    n = sysObj.strAffiexs.IndexOf(sAffs);
                                    e = sysObj.strWantToSrhFile.LastIndexOf(sAffs);
                                    s = sysObj.strWantToSrhFile.IndexOf(sAffs) - (18 + sysObj.nAffixesPos);
                                    sysObj.nID = s / (26 + sysObj.nAffixesPos) - 1;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            {
                                // Moves onto the record after the affix search result. The loop
                                // that follows then skips every record whose .avi file already
                                // exists in strAppData.
                                sysObj.nID++; // next file
                                // This condition holds only while a full record follows nID. With
                                // exactly N records the loop never tests index N-1.
                                while (sysObj.strWantToSrhFile.Length > (26 + sysObj.nAffixesPos) * (sysObj.nID + 1))
                                {
                                    // With no prefix, 26 * nID is the same start as the prefixed
                                    // formula, so both branches test the same name.
                                    if (sysObj.nAffixesPos > 0)
                                    {
                                        if (!File.Exists(
                                        sysObj.strAppData + "\\" + sysObj.strWantToSrhFile.Substring((26 + sysObj.nAffixesPos)
                                         * sysObj.nID + sysObj.nAffixesPos, 26) + ".avi"))
                                        {
                                            break;
                                        }
                                        else
                                            sysObj.nID += 1; // next file
                                    }
                                    else
                                    {
                                        if (!File.Exists(
                                        sysObj.strAppData + "\\" + sysObj.strWantToSrhFile.Substring(26 * sysObj.nID, 26) + ".avi"))
                                        {
                                            break;
                                        }
                                        else
                                            sysObj.nID += 1; // next file
                                    }
                                }
                            }
                            // Pushes only when record nID is not the last full record. For
                            // example, a list of 4 records pushes for nID 0 to 2 and pushes
                            // nothing at 3.
                            if (sysObj.strWantToSrhFile.Length > (26 + sysObj.nAffixesPos) * (sysObj.nID + 1))
                            {
                                data.code = mode.PlaySrhNexfileByID;
                                data.cmd = sysObj.strWantToSrhFile.Substring((26 + sysObj.nAffixesPos) * sysObj.nID, 26 + sysObj.nAffixesPos);
                                pushData(null, new ftpEventArgs { Data = data });
                            }
                        }
                    }
                    // Cleared whether or not a record was pushed.
                    lock (statusLock) sysObj.status ^= mode.PlaySrhNexfileByID;
                }

                if ((sysObj.status & mode.DnLoadByPrefileID) == mode.DnLoadByPrefileID)
                {
                    // After a push, nID points one past the pushed record, so stepping back two
                    // begins the scan one record before it. For example, nID 7 after pushing 6
                    // becomes 5. Command has just removed the dropped record from the list, so
                    // later indices have shifted down.
                    nID -= 2;
                    if (nID < 0)
                        nID = 0;
                    // Skips records already downloaded into strAppData and stops at the first one
                    // whose .avi file is missing.
                    while (sysObj.strWantToSrhFile.Length > (26 + sysObj.nAffixesPos) * (nID + 1))
                    {
                        if (sysObj.nAffixesPos > 0)
                        {
                            if (!File.Exists(
                            sysObj.strAppData + "\\" + sysObj.strWantToSrhFile.Substring((26 + sysObj.nAffixesPos) * nID + sysObj.nAffixesPos, 26) + ".avi"))
                            {
                                break;
                            }
                            else
                                nID++; // next file
                        }
                        else
                        {
                            if (!File.Exists(
                            sysObj.strAppData + "\\" + sysObj.strWantToSrhFile.Substring(26 * nID, 26) + ".avi"))
                            {
                                break;
                            }
                            else
                                nID++; // next file
                        }
                    }
                    // Pushes only if record nID starts inside the list and DnLoadAviFile is still
                    // set. PlaySrhPrefileByTime and PLAYSTOP clear that flag.
                    if (sysObj.strWantToSrhFile.Length > (26 + sysObj.nAffixesPos) * nID + sysObj.nAffixesPos
                    && (sysObj.status & mode.DnLoadAviFile) == mode.DnLoadAviFile)
                    {
                        try
                        {
                            // The result uses the DnLoadByfileID code, and cmd is "record,index",
                            // for example the record text followed by ",5".
                            data.code = mode.DnLoadByfileID;
                            data.cmd = sysObj.strWantToSrhFile.Substring((26 + sysObj.nAffixesPos) * nID, 26 + sysObj.nAffixesPos) + "," + nID;
                            pushData(null, new ftpEventArgs { Data = data });
                        }
                        catch (Exception)
                        {
                            // A failed Substring is logged with the index and the record count.
                            // Nothing is pushed.
                            OutLOG("DnLoadByfileID nID: " + nID + ", sd_file array element count: " + sysObj.strWantToSrhFile.Length / (26 + sysObj.nAffixesPos));
                        }
                    }
                    // Cleared whether or not a record was pushed.
                    lock (statusLock) sysObj.status ^= mode.DnLoadByPrefileID;
                }
               
                // Restarts the download at sID, the index DnCalcStartPos pushed. It uses the same
                // affix step as the ID search, then skips downloaded records up to eID.
                if ((sysObj.status & mode.DnLoadByfirstID) == mode.DnLoadByfirstID)
                {
                    if (!string.IsNullOrEmpty(sysObj.strWantToSrhFile))
                    {
                        // Replaces whatever position an earlier download reached.
                        nID = sID;
                        // avoid input error scard name ex : 12_xxxx, xxxx_29, xxxx_14, .... what else ...
                        // search string must include this two elements.
                        // [0]  : date time string length 17 char, yy-mm-dd_hh-mm-ss
                        // [18] : 'scardS'ID elements have 4 char, maybe protocol changed this element length.
                        Int32 s, e, n;
                        s = sysObj.strWantToSrhFile.IndexOf(sysObj.strWantToSrhFile.Substring((26 + sysObj.nAffixesPos) * (nID) + sysObj.nAffixesPos, 26));
                        e = sysObj.strWantToSrhFile.LastIndexOf(sysObj.strWantToSrhFile.Substring((26 + sysObj.nAffixesPos) * nID + sysObj.nAffixesPos + 18, 4));
                        n = sysObj.strAffiexs.IndexOf(sysObj.strWantToSrhFile.Substring((26 + sysObj.nAffixesPos) * nID + sysObj.nAffixesPos + 18, 4));
                        sAffs = null;
                        {
                            while (n < (sysObj.strAffiexs.Length - 5) && n >= 0 && (e - s) < (26 + sysObj.nAffixesPos))
                            {
                                if (n < (sysObj.strAffiexs.Length - 5) && n >= 0)
                                {
                                    sAffs = sysObj.strAffiexs.Substring(n + 5, 4);
                                    n = sysObj.strAffiexs.IndexOf(sAffs);
                                    e = sysObj.strWantToSrhFile.LastIndexOf(sAffs);
                                    s = sysObj.strWantToSrhFile.IndexOf(sAffs) - (18 + sysObj.nAffixesPos);
                                    nID = s / (26 + sysObj.nAffixesPos) - 1;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }

                        {
                            while (sysObj.strWantToSrhFile.Length > (26 + sysObj.nAffixesPos) * (nID + 1))
                            {
                                if (sysObj.nAffixesPos > 0)
                                {
                                    if (!File.Exists(
                                         sysObj.strAppData + "\\" + sysObj.strWantToSrhFile.Substring((26 + sysObj.nAffixesPos) * nID + sysObj.nAffixesPos, 26) + ".avi"))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        // Reaching eID with its file already present means the
                                        // range is complete. Clearing DnLoadAviFile ends the
                                        // download run, but the record at eID is still pushed
                                        // below.
                                        if (nID == eID)
                                        {
                                            lock (statusLock)
                                            if ((sysObj.status & mode.DnLoadAviFile) == mode.DnLoadAviFile)
                                                sysObj.status ^= mode.DnLoadAviFile;
                                            break;
                                        }
                                        nID++; // next file
                                    }
                                }
                                else
                                {
                                    if (!File.Exists(
                                         sysObj.strAppData + "\\" + sysObj.strWantToSrhFile.Substring(26 * nID, 26) + ".avi"))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        if (nID == eID)
                                        {
                                            lock (statusLock)
                                            if ((sysObj.status & mode.DnLoadAviFile) == mode.DnLoadAviFile)
                                                sysObj.status ^= mode.DnLoadAviFile;
                                            break;
                                        }
                                        nID++; // next file
                                    }
                                }
                            }
                        }

                        // Pushes "record,index" when record nID starts inside the list.
                        if (sysObj.strWantToSrhFile.Length > (26 + sysObj.nAffixesPos) * nID + sysObj.nAffixesPos)
                        {
                            data.code = mode.DnLoadByfileID;
                            data.cmd = sysObj.strWantToSrhFile.Substring((26 + sysObj.nAffixesPos) * nID, 26 + sysObj.nAffixesPos) + "," + nID;
                            pushData(null, new ftpEventArgs { Data = data });
                        }
                        // Leaves nID one past the pushed record, so the next DnLoadByfileID
                        // continues from there.
                        nID++; // next file
                    }
                    // This verb and DnLoadByfileID run as an if/else, so when both bits are set in
                    // one pass, DnLoadByfileID waits until the next signal.
                    lock (statusLock) sysObj.status ^= mode.DnLoadByfirstID;
                }
                else if ((sysObj.status & mode.DnLoadByfileID) == mode.DnLoadByfileID)
                {
                    // Once nID is past eID, only DnLoadAviFile is cleared and nothing is pushed.
                    if (nID > eID)
                    {
                        lock (statusLock)
                        if ((sysObj.status & mode.DnLoadAviFile) == mode.DnLoadAviFile)
                            sysObj.status ^= mode.DnLoadAviFile;
                    }
                    else if (!string.IsNullOrEmpty(sysObj.strWantToSrhFile))
                    {
                            // Same affix step as above, but each located affix position must sit
                            // at record offset 18. When it does not, the search repeats from one
                            // record span further on.
                            Int32 s, e, n;
                            s = sysObj.strWantToSrhFile.IndexOf(sysObj.strWantToSrhFile.Substring((26 + sysObj.nAffixesPos) * (nID) + sysObj.nAffixesPos, 26));
                            e = sysObj.strWantToSrhFile.LastIndexOf(sysObj.strWantToSrhFile.Substring((26 + sysObj.nAffixesPos) * nID + sysObj.nAffixesPos + 18, 4));
                            n = sysObj.strAffiexs.IndexOf(sysObj.strWantToSrhFile.Substring((26 + sysObj.nAffixesPos) * nID + sysObj.nAffixesPos + 18, 4));
                            sAffs = null;
                            {
                                while (n < (sysObj.strAffiexs.Length - 5) && n >= 0 && (e - s) < (26 + sysObj.nAffixesPos))
                                {
                                    OutLOG("s: " + s + ", e: " + e + ", n: " + n + ", nID: " + nID);
                                    if (n < (sysObj.strAffiexs.Length - 5) && n >= 0)
                                    {
                                        sAffs = sysObj.strAffiexs.Substring(n + 5, 4);
                                        OutLOG("strAffx: " + sAffs);
                                        n = sysObj.strAffiexs.IndexOf(sAffs);
                                        e = sysObj.strWantToSrhFile.LastIndexOf(sAffs);
                                        s = sysObj.strWantToSrhFile.IndexOf(sAffs) - (18 + sysObj.nAffixesPos);
                                        // For example, with stride 26 and the affix found at 70, s
                                        // is 52, which divides evenly, so nID becomes 1. A match
                                        // at 58 gives s 40, which is not aligned, so the search
                                        // resumes from 66.
                                        if (s % (26 + sysObj.nAffixesPos) != 0)
                                        {
                                            while (s % (26 + sysObj.nAffixesPos) != 0 && !(s < 0))
                                                s = sysObj.strWantToSrhFile.IndexOf(sAffs, s + (26 + sysObj.nAffixesPos)) - (18 + sysObj.nAffixesPos);
                                            // When no aligned occurrence is found, nID simply
                                            // advances by one.
                                            if (s < 0)
                                                nID += 1;
                                            else
                                                nID = s / (26 + sysObj.nAffixesPos) - 1;
                                            OutLOG("s: " + s + ", e: " + e + ", n: " + n + ", nID: " + nID);
                                        }
                                        else
                                            nID = s / (26 + sysObj.nAffixesPos) - 1;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                // Same skip as above: it stops at the first missing .avi file, or
                                // at eID when that file is present.
                                while (sysObj.strWantToSrhFile.Length > (26 + sysObj.nAffixesPos) * (nID + 1))
                                {
                                    if (sysObj.nAffixesPos > 0)
                                    {
                                        if (!File.Exists(
                                             sysObj.strAppData + "\\" + sysObj.strWantToSrhFile.Substring((26 + sysObj.nAffixesPos) * nID + sysObj.nAffixesPos, 26) + ".avi"))
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            if (nID == eID)
                                            {
                                                lock (statusLock)
                                                if ((sysObj.status & mode.DnLoadAviFile) == mode.DnLoadAviFile)
                                                    sysObj.status ^= mode.DnLoadAviFile;
                                                break;
                                            }
                                            nID++; // next file
                                        }
                                    }
                                    else
                                    {
                                        if (!File.Exists(
                                             sysObj.strAppData + "\\" + sysObj.strWantToSrhFile.Substring(26 * nID, 26) + ".avi"))
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            if (nID == eID)
                                            {
                                                lock (statusLock)
                                                if ((sysObj.status & mode.DnLoadAviFile) == mode.DnLoadAviFile)
                                                    sysObj.status ^= mode.DnLoadAviFile;
                                                break;
                                            }
                                            nID++; // next file
                                        }
                                    }
                                }
                            }

                            // Pushes "record,index" for the record found.
                            if (sysObj.strWantToSrhFile.Length > (26 + sysObj.nAffixesPos) * nID + sysObj.nAffixesPos)
                            {
                                data.code = mode.DnLoadByfileID;
                                data.cmd = sysObj.strWantToSrhFile.Substring((26 + sysObj.nAffixesPos) * nID, 26 + sysObj.nAffixesPos) + "," + nID;
                                pushData(null, new ftpEventArgs { Data = data });
                            }
                        // Advances by one after each pass through this branch, whether or not a
                        // record was pushed.
                        nID++; // next file
                    }
                    // Cleared under the lock like every other bit.
                    lock (statusLock) sysObj.status ^= mode.DnLoadByfileID;
                }

                if ((sysObj.status & mode.DnCalcStartPos) == mode.DnCalcStartPos)
                {
                    // Needs strWantToCalcFile to hold "list;target" from Command. The field is set
                    // to null below after use.
                    sArr = sysObj.strWantToCalcFile.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                    // Finds the first record whose name is not before the target and whose affix
                    // is not below the target's. sArr[1] needs at least 22 characters for its
                    // affix. With no record after nID there is no gap to check.
                    for (nID = 0; nID < sArr[0].Length / (26 + sysObj.nAffixesPos); nID++)
                        if (String.Compare(sArr[0].Substring((26 + sysObj.nAffixesPos) * nID + sysObj.nAffixesPos, 26),
                                                   sArr[1]) >= 0
                      && String.Compare(sArr[0].Substring((26 + sysObj.nAffixesPos) * nID + sysObj.nAffixesPos + 18, 4), sArr[1].Substring(18, 4)) >= 0)
                            break;
                    {
                        // avoid some script file broken ! ex: 11-19 12:16:00 erro, but script cintinued.
                        if (nID + 1 < sArr[0].Length / (26 + sysObj.nAffixesPos) &&
                        (DateTime.ParseExact(sArr[0].Substring((26 + sysObj.nAffixesPos) * (nID + 1) + sysObj.nAffixesPos, 17),
                                             "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) - DateTime.ParseExact(sArr[0].Substring((26 + sysObj.nAffixesPos) * (nID) + sysObj.nAffixesPos, 17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture)).TotalSeconds > 360)
                        {
                            // Same backward scan as in the time searches. Unlike there, a scan
                            // with no match (or one at j 0) keeps the nID found by the name
                            // search.
                            Int32 v = 0,z = 0, j;
                            for (j = sArr[0].Length / (26 + sysObj.nAffixesPos) - 1; !(j < 0); j--)
                            { 
                                v = (Int32)(DateTime.ParseExact(
                                           sArr[0].Substring((26 + sysObj.nAffixesPos) * j + sysObj.nAffixesPos, 17),
                                              "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) - DateTime.ParseExact(sArr[1].Substring(0, 17),
                                              "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture)).TotalSeconds;
                                if (v > -400 && v < 25
                                 && z < 480 && z > 8)
                                {
                                    break;
                                }
                                z = v;
                            }
                            if (j > 0)
                                nID = j;
                        }
                        data.code = mode.DnCalcStartPos;
                        // Saved as the start of the range for DnLoadByfirstID.
                        sID = nID;
                        // The result is the index as decimal text, for example "12".
                        data.cmd = nID.ToString();
                        OutLOG("sID: " + data.cmd + ", fName: " + sArr[0].Substring((26 + sysObj.nAffixesPos) * sID + sysObj.nAffixesPos, 26));
                        // Cleared so the large list text can be collected. A new Command must
                        // supply it before this verb runs again.
                        sysObj.strWantToCalcFile = null;
                        lock (statusLock) sysObj.status ^= mode.DnCalcStartPos;
                        pushData(null, new ftpEventArgs { Data = data });
                    }
                }
                
                if ((sysObj.status & mode.DnCalcEndPos) == mode.DnCalcEndPos)
                {
                    sArr = sysObj.strWantToCalcFile.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                    // k holds the last index, used after the push to widen eID.
                    Int32 k = sArr[0].Length / (26 + sysObj.nAffixesPos) - 1;
                    eID = sArr[0].Length / (26 + sysObj.nAffixesPos) - 1;
                    // Walks back from the last record to the last one whose full name sorts at or
                    // before the whole target. If none does, eID becomes -1.
                    for (; !(eID < 0); eID--)
                        if (String.Compare(sArr[0].Substring((26 + sysObj.nAffixesPos) * eID + sysObj.nAffixesPos, 26), sArr[1])
                                                   <= 0)
                            break;
                    {
                        // avoid some script file broken ! ex: 11-19 12:16:00 erro, but script cintinued.
                        if (eID + 1 < sArr[0].Length / (26 + sysObj.nAffixesPos) &&
                        (DateTime.ParseExact(sArr[0].Substring((26 + sysObj.nAffixesPos) * (eID + 1) + sysObj.nAffixesPos, 17),
                                             "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) - DateTime.ParseExact(sArr[0].Substring((26 + sysObj.nAffixesPos) * (eID) + sysObj.nAffixesPos, 17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture)).TotalSeconds > 360)
                        {
                            // Same backward scan with the same limits. A match above index 0
                            // replaces eID.
                            Int32 v = 0,z = 0, j;
                            for (j = sArr[0].Length / (26 + sysObj.nAffixesPos) - 1; !(j < 0); j--)
                            {
                                v = (Int32)(DateTime.ParseExact(
                                           sArr[0].Substring((26 + sysObj.nAffixesPos) * j + sysObj.nAffixesPos, 17),
                                              "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture) - DateTime.ParseExact(sArr[1].Substring(0, 17),
                                              "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture)).TotalSeconds;
                                if (v > -400 && v < 25
                                 && z < 480 && z > 8)
                                {
                                    break;
                                }
                                z = v;
                            }
                            if (j > 0)
                                eID = j;
                        }
                        data.code = mode.DnCalcEndPos;
                        // The pushed text is eID before the adjustment below.
                        data.cmd = eID.ToString();
                        OutLOG("eID: " + data.cmd + ", fName: " + sArr[0].Substring((26 + sysObj.nAffixesPos) * eID + sysObj.nAffixesPos, 26));
                        sysObj.strWantToCalcFile = null;
                        lock (statusLock) sysObj.status ^= mode.DnCalcEndPos;
                        pushData(null, new ftpEventArgs { Data = data });
                        // After the push, eID is raised to the last index whenever that index is
                        // larger. For example, with 10 records and a found eID of 4, the push
                        // sends "4" and eID then becomes 9.
                        eID++;
                        if (k > eID)
                            eID = k;
                    }
                }

                // Blocks until Command or Dispose calls Set. Reset follows so that the next pass
                // waits again, and a Set arriving after this Reset is caught at the next wait.
                fIDEvtDone.WaitOne(Timeout.Infinite);
                fIDEvtDone.Reset();
                // Forces a collection on each pass, which releases the large list strings the pass
                // just dropped.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                // Exits as soon as Dispose has set FenveniaExit and woken the thread, without
                // running another pass.
                if ((sysObj.status & mode.FenveniaExit) == mode.FenveniaExit)
                {
                    break;
                }
            }
            // Reached only after FenveniaExit is seen, either at the loop test or right after a
            // wait.
            sysObj.hfIDThread.Abort();
            sysObj.hfIDThread = null;
        }
		
		// public interface. call by application.
        // memory address format convert.
        public void Command(IntPtr ptr)
        {
            // ptr must point at native memory laid out as FTP_CMD_INFO: a 4-byte code followed by
            // the two inline character buffers.
            FTP_CMD_INFO data = (FTP_CMD_INFO)
                Marshal.PtrToStructure(ptr, typeof(FTP_CMD_INFO));
            // A value equal to default(FTP_CMD_INFO) is ignored.
            if (data.Equals(default(FTP_CMD_INFO)))
                return;

            // Codes are compared by equality, so a value that combines two verbs matches neither.
            // Modsg_clear is 0, so ftpGet | Modsg_clear still matches UpdateSDFile.
            if (data.code == mode.DnCalcStartPos)
            {
                // Both range verbs read this one field, so each call replaces the text of any
                // range request the worker has not yet handled.
                sysObj.strWantToCalcFile = data.cmd;
                lock (statusLock) sysObj.status |= mode.DnCalcStartPos;
                fIDEvtDone.Set();
            }
            if (data.code == mode.DnCalcEndPos)
            {
                sysObj.strWantToCalcFile = data.cmd;
                lock (statusLock) sysObj.status |= mode.DnCalcEndPos;
                fIDEvtDone.Set();
            }

            if (data.code == mode.DnLoadByPrefileID)
            {
                // Replace removes every occurrence of the given text, so all later records move
                // down by that length. An empty or null cmd keeps the list as it is.
                if (!string.IsNullOrEmpty(data.cmd))
                    sysObj.strSdFileData = sysObj.strSdFileData.Replace(data.cmd, "");
                sysObj.strWantToSrhFile = sysObj.strSdFileData;
                // DnLoadAviFile must be set with the verb, because the worker pushes a download
                // result only while that flag is on.
                lock (statusLock) sysObj.status |= mode.DnLoadAviFile | mode.DnLoadByPrefileID;
                fIDEvtDone.Set();
            }
            if (data.code == mode.DnLoadByfirstID)
            {
                // Begins the range download at sID using the current full list.
                sysObj.strWantToSrhFile = sysObj.strSdFileData;
                lock (statusLock) sysObj.status |= mode.DnLoadAviFile | mode.DnLoadByfirstID;
                fIDEvtDone.Set();
            }
            if (data.code == mode.DnLoadByfileID)
            {
                // Continues the download from the current nID using the current full list.
                sysObj.strWantToSrhFile = sysObj.strSdFileData;
                lock (statusLock) sysObj.status |= mode.DnLoadAviFile | mode.DnLoadByfileID;
                fIDEvtDone.Set();
            }

            if (data.code == mode.PlaySrhNexfileByTime)
            {
                // The status bit is set before strWantToSrhFile is assigned below.
                lock (statusLock) sysObj.status |= mode.PlaySrhNexfileByTime;
                sysObj.strWantToSrhFile = data.cmd;
                fIDEvtDone.Set();
            }
            else if (data.code == mode.PlaySrhPrefileByTime)
            {
                // A new play position stops any download run by clearing DnLoadAviFile.
                lock (statusLock)
                if ((sysObj.status & mode.DnLoadAviFile) == mode.DnLoadAviFile)
                {
                    sysObj.status ^= mode.DnLoadAviFile;
                }
                // cmd must have at least 6 characters. The prefix length is the position of a "/"
                // in those first 6 characters plus one: "ab/..." gives 3, and no slash gives 0.
                sysObj.nAffixesPos = data.cmd.Substring(0, 6).IndexOf("/") + 1;
                if(sysObj.nAffixesPos < 0)
                    sysObj.nAffixesPos = 0;
                // Kept as the full list that later ID and download verbs copy into
                // strWantToSrhFile.
                sysObj.strSdFileData = data.cmd;
                sysObj.strWantToSrhFile = data.cmd;
                lock (statusLock) sysObj.status |= mode.PlaySrhPrefileByTime;
                sysObj.strAffiexs = data.Affiexs;
                fIDEvtDone.Set();
            }
            if (data.code == mode.PlaySrhNexfileByID)
            {
                // Ignored while a previous-file search is still pending, because that search
                // replaces nID.
                if (!((sysObj.status & mode.PlaySrhPrefileByTime) == mode.PlaySrhPrefileByTime))
                {
                    sysObj.strWantToSrhFile = sysObj.strSdFileData;
                    lock (statusLock) sysObj.status |= mode.PlaySrhNexfileByID;
                    fIDEvtDone.Set();
                }
            }
            // PLAYSTOP lies outside the low 16 bits and is never stored in status. Only this
            // equality test reads it.
            if (data.code == mode.PLAYSTOP)
            {
                // As PlaySrhPrefileByTime does: clearing DnLoadAviFile stops DnLoadByPrefileID pushing.
                lock (statusLock)
                if ((sysObj.status & mode.DnLoadAviFile) == mode.DnLoadAviFile)
                    sysObj.status ^= mode.DnLoadAviFile;
            }
            if (data.code == mode.UpdateSDFile2)
            {
                // Replaces the stored list and leaves both indices unchanged.
                sysObj.strSdFileData = data.cmd;
            }
            if (data.code == mode.UpdateSDFile)
            {
                // The list now has one record fewer, so the play index and the download index each
                // step back by one.
                sysObj.strSdFileData = data.cmd;
                sysObj.nID--;
                nID--;
            }
        }

        // parameter is application installation path.
        public void Initialize(string strAppData)
        {
            // Records the directory of the executing assembly and the data folder used for .avi
            // lookups. A later call updates the folder but does not start a second worker.
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            sysObj.fullAppPath = Path.GetDirectoryName(myAssembly.Location);
            sysObj.strAppData = strAppData;

            if (null == sysObj.hfIDThread)
            {
                // A Dispose before this left FenveniaExit set, which would end the new worker at once.
                lock (statusLock) sysObj.status &= ~mode.FenveniaExit;
                sysObj.hfIDThread = new Thread(fIDProc);
                sysObj.hfIDThread.Priority = ThreadPriority.BelowNormal;
                sysObj.hfIDThread.IsBackground = true;
                // Passes the current DataPushOut delegate to fIDProc as its parameter.
                sysObj.hfIDThread.Start(DataPushOut);
            }
        }
	}
}
