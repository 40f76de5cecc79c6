// ==========================================================================================
//
// 	STNet command handling: the text commands FenvaTor sends by WM_COPYDATA, and their replies.
// The camera's files come by plain FTP (FtpWebRequest, anonymous, passive, binary) into
// FenvaTor's app-data folder. DnCalcStartPos/DnCalcEndPos are worked out by TalveNia.ftpTL.
//
// ==========================================================================================

using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using TalveNia;

namespace STNet
{
    public class NetCmd : MarshalByRefObject
    {
        // settings (App.config appSettings)
        public int Port;
        public string RemoteDir;
        public string ClipDir;
        // FenvaTor's Talnono.strAppData
        public string AppData;

        private string gateway, mainBoard;
        // device time of the last "DnFile;sdfile.lst;yy-MM-dd_HH-mm-ss"
        private string devTime;
        // the list FenvaTor builds from sd_file.lst (SortSdList), as 26-character names
        private List<string> records = new List<string>();
        private List<string> deleted = new List<string>();
        private int endPos;
        private string startName;
        private string saveFile;
        private bool newSave;

        // ftpTL keeps one static worker, which calls the handler given at its first Initialize.
        private static ftpTL ftpLIB;
        private static ftpTL.FTP_CMD_INFO ftpRes;
        private static AutoResetEvent ftpDone = new AutoResetEvent(false);

        public NetCmd()
        {
            Port = Convert.ToInt32(ConfigurationManager.AppSettings["FtpPort"] ?? "1273");
            RemoteDir = ConfigurationManager.AppSettings["RemoteDir"] ?? "sd0p1";
            ClipDir = ConfigurationManager.AppSettings["ClipDir"] ?? "sd0p1/FenvaTor";
            AppData = Environment.ExpandEnvironmentVariables("%AppData%") + "\\FenvaTor";
        }

        /// <summary>
        /// One command as FenvaTor sends it, fields split by ';'. Returns the reply text, or null
        /// when FenvaTor expects none.
        /// </summary>
        public string Handle(string text)
        {
            string[] a = text.Split(';');
            switch (a[0])
            {
                case "DefaultGateWay":
                    gateway = a[1];
                    break;
                case "fedMainBoardIP":
                    mainBoard = a[1];
                    break;
                case "DnFile":
                    return DnFile(a);
                case "DeleteFile":
                    // The local copies, stored by DnFile under the bare name, go, and the record
                    // leaves the list as it leaves FenvaTor's.
                    a[1] = a[1].Substring(a[1].LastIndexOf('/') + 1);
                    File.Delete(Path.Combine(AppData, a[1] + ".avi"));
                    File.Delete(Path.Combine(AppData, a[1] + ".h264"));
                    deleted.Add(a[2]);
                    records.Remove(a[2]);
                    break;
                case "DnCalcStartPos":
                    records = SortSdList(a[1]);
                    startName = a[2];
                    CalcPos(ftpTL.mode.DnCalcStartPos, a[2]);
                    break;
                case "DnCalcEndPos":
                    endPos = CalcPos(ftpTL.mode.DnCalcEndPos, a[2]);
                    saveFile = Path.Combine(a[1], startName.Substring(0, 17) + "_" + a[2].Substring(0, 17) + ".h264");
                    newSave = true;
                    break;
                case "WdH264File":
                    return WdH264File(a[1]);
            }
            return null;
        }

        private string DnFile(string[] a)
        {
            string name = a[1];
            if (name == "sdfile.lst")
            {
                devTime = a.Length > 2 ? a[2] : null;
                deleted.Clear();
                if (!Download(RemoteDir + "/" + name, "sd_file.lst")) return "cbDnlstFAL";
                // The affixes (AAAA of yy-MM-dd_HH-mm-ss_AAAA-NNN) that FenvaTor sorts the list by.
                return "cbDnlstSCS;" + string.Join(",", Names().Select(n => n.Substring(18, 4)).Distinct().OrderBy(n => n, StringComparer.Ordinal));
            }
            if (name == "log.txt")
                return Download(RemoteDir + "/" + name, name) ? "cbDnlogSCS" : "cbDnlogFAL";
            if (name == "event.txt")
                return Download(RemoteDir + "/" + name, name) ? "cbDnevtSCS" : "cbDnevtFAL";

            // A clip, "[xx/]name.avi;1|0". It lands as <AppData>\name.avi; 1 is a download, 0 a play.
            string local = name.Substring(name.LastIndexOf('/') + 1);
            if (!Download(ClipDir + "/" + name, local)) return "cbDnAviFAL;" + local;
            return (a.Length > 2 && a[2] == "1" ? "cbDnAviSCS;" : "cbPlayAviSCS;") + local;
        }

        private string WdH264File(string key)
        {
            int i = records.IndexOf(key);
            if (i < 0) return null;
            // The decrypted clips of the range are joined into one .h264 in the save folder.
            string h264 = Path.Combine(AppData, key + ".h264");
            if (File.Exists(h264))
            {
                using (FileStream o = new FileStream(saveFile, newSave ? FileMode.Create : FileMode.Append))
                using (FileStream s = File.OpenRead(h264))
                    s.CopyTo(o);
                newSave = false;
            }
            return (i >= endPos ? "cbH264wEnd;" : "cbH264wFile;") + i;
        }

        private bool Download(string remote, string localName)
        {
            string local = Path.Combine(AppData, localName);
            string tmp = local + ".tmp";
            try
            {
                Directory.CreateDirectory(AppData);
                FtpWebRequest ftp = (FtpWebRequest)WebRequest.Create("ftp://" + (mainBoard ?? gateway) + ":" + Port + "/" + remote);
                ftp.UseBinary = true;
                ftp.UsePassive = true;
                ftp.KeepAlive = false;
                ftp.Timeout = 2200;
                ftp.ReadWriteTimeout = 3000;
                ftp.Proxy = null;
                ftp.EnableSsl = false;
                ftp.Method = WebRequestMethods.Ftp.DownloadFile;
                ftp.Credentials = new NetworkCredential("anonymous", "");
                using (FtpWebResponse rsp = (FtpWebResponse)ftp.GetResponse())
                using (Stream s = rsp.GetResponseStream())
                using (FileStream f = new FileStream(tmp, FileMode.Create, FileAccess.Write))
                    s.CopyTo(f);
                if (File.Exists(local)) File.Delete(local);
                File.Move(tmp, local);
                return true;
            }
            catch (Exception)
            {
                try { File.Delete(tmp); } catch (Exception) { }
                return false;
            }
        }

        // The names of sd_file.lst read as FenvaTor reads them, within one month before the device time.
        private IEnumerable<string> Names()
        {
            string lst = File.ReadAllText(Path.Combine(AppData, "sd_file.lst")).
                Replace("/mnt/sdcard/FenvaTor/", "").Replace("\r", "").Replace("\n", "").Replace(".avi", ";").Replace(".jpg", ";").
                Replace(".AVI", "").Replace(".", "");
            string[] sep = new string[] { "avi", ",", ";", ":", "|", "!", "@", "#", "$", "%", "^", "&", "*", "jpg", "png", "AVI" };
            DateTime t, from = DateTime.MinValue;
            if (DateTime.TryParseExact(devTime, "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out t))
                from = t.AddMonths(-1);
            return lst.Split(sep, StringSplitOptions.RemoveEmptyEntries)
                .Where(s => s.Length == 26 || s.Length == 29).Select(s => s.Substring(s.Length - 26))
                .Where(s => DateTime.TryParseExact(s.Substring(0, 17), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out t) && t >= from)
                .Where(s => !deleted.Contains(s)).ToList();
        }

        // FenvaTor's SortSdList: one group per affix in the order given, each sorted by name.
        private List<string> SortSdList(string affixes)
        {
            List<string> names = Names().ToList();
            List<string> list = new List<string>();
            foreach (string af in affixes.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                list.AddRange(names.Where(n => n.Substring(18, 4) == af).OrderBy(n => n, StringComparer.Ordinal));
            return list;
        }

        // Gives ftpTL "records;target" and waits for the index it pushes.
        private int CalcPos(ftpTL.mode code, string target)
        {
            if (ftpLIB == null)
            {
                ftpLIB = new ftpTL();
                ftpLIB.DataPushOut += (s, e) => { ftpRes = ((ftpTL.ftpEventArgs)e).Data; ftpDone.Set(); };
                ftpLIB.Initialize(AppData);
            }
            ftpTL.FTP_CMD_INFO f = new ftpTL.FTP_CMD_INFO();
            f.code = code;
            f.Affiexs = "";
            f.cmd = string.Join("", records) + ";" + target;
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(f));
            try
            {
                Marshal.StructureToPtr(f, p, false);
                ftpDone.Reset();
                ftpLIB.Command(p);
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
            if (!ftpDone.WaitOne(5000) || ftpRes.code != code) return -1;
            return Convert.ToInt32(ftpRes.cmd);
        }
    }
}
