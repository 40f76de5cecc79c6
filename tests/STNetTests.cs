using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using STNet;
using Xunit;

namespace Tests
{
    // A pyftpdlib server on 127.0.0.1 (a free port, not 1273) serving a temp camera tree.
    public class STNetFtp : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "stnet-" + Guid.NewGuid().ToString("N"));
        public readonly int Port;
        readonly Process ftpd;

        public STNetFtp()
        {
            var clip = Path.Combine(Root, "sd0p1", "FenvaTor", "ab");
            Directory.CreateDirectory(clip);
            File.WriteAllText(Path.Combine(Root, "sd0p1", "sdfile.lst"),
                "/mnt/sdcard/FenvaTor/ab/24-05-20_09-04-00_0002-001.avi\r\n/mnt/sdcard/FenvaTor/ab/24-03-01_09-00-00_0000-001.avi\r\n" +
                "/mnt/sdcard/FenvaTor/ab/24-05-20_09-03-00_0001-004.avi\r\n/mnt/sdcard/FenvaTor/ab/24-05-20_09-02-00_0001-003.avi\r\n" +
                "/mnt/sdcard/FenvaTor/ab/24-05-20_09-01-00_0001-002.avi\r\n/mnt/sdcard/FenvaTor/ab/24-05-20_09-00-00_0001-001.avi\r\n" +
                "/mnt/sdcard/FenvaTor/ab/24-05-20_09-05-00_0002-002.avi\r\n");
            File.WriteAllText(Path.Combine(Root, "sd0p1", "log.txt"), "log");
            File.WriteAllText(Path.Combine(Root, "sd0p1", "event.txt"), "event");
            File.WriteAllBytes(Path.Combine(clip, "24-05-20_09-00-00_0001-001.avi"), new byte[] { 0, 1, 2, 255 });
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            Port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            // exec keeps the pid for Kill; no redirected pipes, so no reader threads in this process.
            // pyftpdlib reads its cwd at start; the inherited one may be GarbeLixFtpTests' work folder, deleted meanwhile.
            ftpd = Process.Start(new ProcessStartInfo("/bin/sh", "-c \"exec /usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p "
                + Port + " -d '" + Root + "' >/dev/null 2>&1\"") { UseShellExecute = false, WorkingDirectory = Root });
            for (int i = 0; i < 50; i++)
            {
                try { using (new TcpClient("127.0.0.1", Port)) return; } catch (SocketException) { Thread.Sleep(100); }
            }
        }

        // NetCmd in its own AppDomain: ftpTL's one static worker calls only the first handler given to it.
        public NetCmd NewCmd(string appData)
        {
            var d = AppDomain.CreateDomain("stnet" + Guid.NewGuid(), null, AppDomain.CurrentDomain.SetupInformation);
            var c = (NetCmd)d.CreateInstanceAndUnwrap(typeof(NetCmd).Assembly.FullName, typeof(NetCmd).FullName);
            c.Port = Port;
            c.AppData = appData;
            c.Handle("DefaultGateWay;127.0.0.1");
            return c;
        }

        public void Dispose()
        {
            try { ftpd.Kill(); } catch (Exception) { }
            Directory.Delete(Root, true);
        }
    }

    public class STNetTests : IClassFixture<STNetFtp>, IDisposable
    {
        readonly STNetFtp ftp;
        readonly string app = Path.Combine(Path.GetTempPath(), "stnet-app-" + Guid.NewGuid().ToString("N"));
        public STNetTests(STNetFtp f) { ftp = f; }
        public void Dispose() { if (Directory.Exists(app)) Directory.Delete(app, true); }

        [Fact]
        public void ListLogEventAndClipLandInAppData()
        {
            var c = ftp.NewCmd(app);
            Assert.Equal("cbDnlstSCS;0001,0002", c.Handle("DnFile;sdfile.lst;24-05-20_10-00-00"));
            Assert.Equal(File.ReadAllText(Path.Combine(ftp.Root, "sd0p1", "sdfile.lst")), File.ReadAllText(Path.Combine(app, "sd_file.lst")));
            Assert.Equal("cbDnlogSCS", c.Handle("DnFile;log.txt"));
            Assert.Equal("log", File.ReadAllText(Path.Combine(app, "log.txt")));
            Assert.Equal("cbDnevtSCS", c.Handle("DnFile;event.txt"));
            Assert.Equal("event", File.ReadAllText(Path.Combine(app, "event.txt")));
            Assert.Equal("cbPlayAviSCS;24-05-20_09-00-00_0001-001.avi", c.Handle("DnFile;ab/24-05-20_09-00-00_0001-001.avi;0"));
            Assert.Equal("cbDnAviSCS;24-05-20_09-00-00_0001-001.avi", c.Handle("DnFile;ab/24-05-20_09-00-00_0001-001.avi;1"));
            Assert.Equal(new byte[] { 0, 1, 2, 255 }, File.ReadAllBytes(Path.Combine(app, "24-05-20_09-00-00_0001-001.avi")));
            c.Handle("DeleteFile;24-05-20_09-00-00_0001-001;24-05-20_09-00-00_0001-001");
            Assert.False(File.Exists(Path.Combine(app, "24-05-20_09-00-00_0001-001.avi")));
        }

        [Fact]
        public void MissingFilesGiveFal()
        {
            var c = ftp.NewCmd(app);
            c.RemoteDir = c.ClipDir = "none";
            Assert.Equal("cbDnlstFAL", c.Handle("DnFile;sdfile.lst;24-05-20_10-00-00"));
            Assert.Equal("cbDnlogFAL", c.Handle("DnFile;log.txt"));
            Assert.Equal("cbDnevtFAL", c.Handle("DnFile;event.txt"));
            Assert.Equal("cbDnAviFAL;x.avi", c.Handle("DnFile;ab/x.avi;0"));
            Assert.False(File.Exists(Path.Combine(app, "x.avi")));
        }

        [Fact]
        public void RangeIsCalculatedByFtpTLAndWrittenToTheSaveFolder()
        {
            var c = ftp.NewCmd(app);
            c.Handle("DnFile;sdfile.lst;24-05-20_10-00-00");
            foreach (var n in new[] { "09-01-00_0001-002", "09-02-00_0001-003", "09-03-00_0001-004" })
                File.WriteAllText(Path.Combine(app, "24-05-20_" + n + ".h264"), n.Substring(0, 2) + n.Substring(3, 2) + ";");
            Assert.Null(c.Handle("DnCalcStartPos;0001,0002;24-05-20_09-01-00_0001-002"));
            Assert.Null(c.Handle("DnCalcEndPos;" + app + ";24-05-20_09-03-00_0001-004"));
            Assert.Equal("cbH264wFile;1", c.Handle("WdH264File;24-05-20_09-01-00_0001-002"));
            Assert.Equal("cbH264wFile;2", c.Handle("WdH264File;24-05-20_09-02-00_0001-003"));
            Assert.Equal("cbH264wEnd;3", c.Handle("WdH264File;24-05-20_09-03-00_0001-004"));
            Assert.Equal("0901;0902;0903;", File.ReadAllText(Path.Combine(app, "24-05-20_09-01-00_24-05-20_09-03-00.h264")));
        }

        [Fact]
        public void DeleteFileWithTheClipFolderDropsTheRecordAsFenvaTorDoes()
        {
            var c = ftp.NewCmd(app);
            c.Handle("DnFile;sdfile.lst;24-05-20_10-00-00");
            c.Handle("DnFile;ab/24-05-20_09-00-00_0001-001.avi;1");
            c.Handle("DnCalcStartPos;0001;24-05-20_09-00-00_0001-001");
            c.Handle("DnCalcEndPos;" + app + ";24-05-20_09-03-00_0001-004");
            c.Handle("DeleteFile;ab/24-05-20_09-00-00_0001-001;24-05-20_09-00-00_0001-001");
            Assert.False(File.Exists(Path.Combine(app, "24-05-20_09-00-00_0001-001.avi")));
            Assert.Equal("cbH264wFile;0", c.Handle("WdH264File;24-05-20_09-01-00_0001-002"));
        }
    }
}
