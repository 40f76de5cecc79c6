using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using GarbeLix;
using Xunit;

namespace Tests
{
    // A pyftpdlib server on 127.0.0.1:1273 (the port FTP.cs uses) serving a fake device SD card.
    public class FtpServerFixture : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "garbelix-ftp-" + Guid.NewGuid().ToString("N"));
        public readonly string Work;
        public readonly BlockingCollection<FTP.FTP_CMD_INFO> Out = new BlockingCollection<FTP.FTP_CMD_INFO>();
        readonly Process server;
        FTP.FTP_CMD_INFO? probe;

        public FtpServerFixture()
        {
            if (Accepts()) throw new InvalidOperationException("127.0.0.1:1273 is already in use");
            Work = Path.Combine(Root, "work");
            string sd = Path.Combine(Root, "srv", "sd0p1"), fv = Path.Combine(sd, "FenvaTor");
            Directory.CreateDirectory(Path.Combine(fv, "AB"));
            Directory.CreateDirectory(Work);
            File.WriteAllText(Path.Combine(sd, "slog.txt"), "slog");
            File.WriteAllText(Path.Combine(sd, "seventlog.txt"), "events");
            File.WriteAllText(Path.Combine(fv, "folder.lst"), "AB");
            File.WriteAllText(Path.Combine(fv, "root.lst"), "top-list");
            File.WriteAllText(Path.Combine(fv, "AB", "root.lst"), "ab-list");
            File.WriteAllBytes(Path.Combine(fv, "20240501_100000.avi"), new byte[3000]);
            File.WriteAllText(Path.Combine(fv, "AB", "20240501_110000.avi"), "ab-clip");
            // A sub folder as UiRemote reads it: a list of dashed clip names and one of its clips.
            Directory.CreateDirectory(Path.Combine(fv, "CD"));
            File.WriteAllText(Path.Combine(fv, "CD", "root.lst"), "24-05-01_10-00-00_001A-ZIN.AVI\r\n24-05-01_10-05-00_002A-ZIN.AVI\r\n");
            File.WriteAllText(Path.Combine(fv, "CD", "24-05-01_10-00-00_001A-ZIN.avi"), "cd-clip");

            // The workers capture these delegates when they start; with none attached they throw.
            FTP.RmpbPushInfo += (s, e) => Out.Add(((FTP.fEventArgs)e).Info);
            FTP.SysPushInfo += (s, e) => { };

            // exec keeps the pid for Kill; no redirected pipes, so no reader threads in this process.
            server = Process.Start(new ProcessStartInfo("/bin/sh", "-c \"exec /usr/bin/python3 -m pyftpdlib -w -i 127.0.0.1 -p 1273 -d '"
                + Path.Combine(Root, "srv") + "' >/dev/null 2>&1\"") { UseShellExecute = false });
            for (var sw = Stopwatch.StartNew(); !Accepts(); Thread.Sleep(50))
                if (server.HasExited || sw.ElapsedMilliseconds > 10000)
                {
                    Dispose();
                    throw new InvalidOperationException("pyftpdlib did not start on 127.0.0.1:1273");
                }
        }

        static bool Accepts()
        {
            try { using (new TcpClient("127.0.0.1", 1273)) return true; } catch (SocketException) { return false; }
        }

        // Sends a command as the pages do (marshalled FTP_CMD_INFO).
        public void Send(FTP.Status code, string data)
        {
            var c = new FTP.FTP_CMD_INFO { code = code, data = data };
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(c));
            try { Marshal.StructureToPtr(c, p, false); FTP.Command(p); }
            finally { Marshal.FreeHGlobal(p); }
        }

        // Under Mono, a worker's GC.WaitForPendingFinalizers can stay blocked while the other worker
        // waits in it too, until another collection runs; the short waits collect in between.
        public FTP.FTP_CMD_INFO Next(string what)
        {
            FTP.FTP_CMD_INFO r = default(FTP.FTP_CMD_INFO);
            for (int i = 0; i < 100 && !Out.TryTake(out r, 100); i++) GC.Collect();
            Assert.True(r.code != FTP.Status.idle, what + " gave no event");
            return r;
        }

        // Sends a command and waits for the next result.
        public FTP.FTP_CMD_INFO Run(FTP.Status code, string data)
        {
            Send(code, data);
            return Next(code.ToString());
        }

        // The probe runs once and its result is kept.
        public FTP.FTP_CMD_INFO Probe()
        {
            if (probe == null) probe = Run(FTP.Status.FldChk, "127.0.0.1");
            return probe.Value;
        }

        public void Dispose()
        {
            try { server.Kill(); server.WaitForExit(5000); } catch (InvalidOperationException) { }
            server.Dispose();
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }

    [Collection("GarbeLix.FTP")]
    public class GarbeLixFtpTests : IClassFixture<FtpServerFixture>
    {
        readonly FtpServerFixture fx;
        public GarbeLixFtpTests(FtpServerFixture fx) { this.fx = fx; }

        // FTP.cs writes into the current directory.
        void InWork(Action a)
        {
            string old = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(fx.Work);
            try { a(); } finally { Directory.SetCurrentDirectory(old); }
        }

        [Fact]
        public void ProbeListsAndClipDownload()
        {
            InWork(() =>
            {
                var p = fx.Probe();
                Assert.Equal(FTP.Status.cbDelFldFile, p.code);
                Assert.Equal("0", p.data);
                Assert.Equal(FTP.Status.cbFldSCS, fx.Run(FTP.Status.Initialize, "127.0.0.1").code);
                Assert.Equal("AB", File.ReadAllText("folder.lst"));
                Assert.Equal("events", File.ReadAllText("event.txt"));

                var r = fx.Run(FTP.Status.DnRotFile, "");
                Assert.Equal(FTP.Status.cbRotSCS, r.code);
                Assert.Equal("root.lst", r.data);
                Assert.Equal("top-list", File.ReadAllText("root.lst"));
                r = fx.Run(FTP.Status.ReDnRotFile, "AB");
                Assert.Equal("ABroot.lst", r.data);
                Assert.Equal("ab-list", File.ReadAllText("ABroot.lst"));

                r = fx.Run(FTP.Status.DnAviFile, "**20240501_100000");
                Assert.Equal(FTP.Status.cbAviSCS, r.code);
                Assert.Equal("20240501_100000.avi", r.data);
                Assert.Equal(3000, new FileInfo("20240501_100000.avi").Length);
                r = fx.Run(FTP.Status.DnAviFile, "AB20240501_110000");
                Assert.Equal(FTP.Status.cbAviSCS, r.code);
                Assert.Equal("ab-clip", File.ReadAllText("20240501_110000.avi"));
            });
        }

        [Fact]
        public void MissingClip_GivesFailureEvent()
        {
            InWork(() =>
            {
                fx.Probe();
                var r = fx.Run(FTP.Status.DnAviFile, "**20240501_120000");
                Assert.Equal(FTP.Status.cbAviFAL, r.code);
                Assert.Equal("20240501_120000", r.data);
                Assert.False(File.Exists("20240501_120000.avi"));
            });
        }

        // UiRemote's start and list flow: a new top list, a sub list, the folder reloads, a clip and a missing clip.
        [Fact]
        public void UiRemoteOperations_ListsAndClips()
        {
            InWork(() =>
            {
                fx.Probe();
                Assert.Equal(FTP.Status.NewRoot, fx.Run(FTP.Status.rmCheckDir24, "127.0.0.1").code);
                // The list has not changed, so the next check answers nothing and Inform01's answers come next.
                fx.Send(FTP.Status.rmCheckDir24, "127.0.0.1");
                Assert.Equal(FTP.Status.cbInform01, fx.Run(FTP.Status.Inform01, "CD").code);
                var r = fx.Next("Inform01 list");
                Assert.Equal(FTP.Status.WantFile, r.code);
                Assert.Equal("CDroot.lst", r.data);
                Assert.StartsWith("24-05-01_10-00-00_001A-ZIN.AVI", File.ReadAllText("CDroot.lst"));

                Assert.Equal(FTP.Status.RmFtpOK, fx.Run(FTP.Status.rmSlowTick, "127.0.0.1").code);
                Assert.Equal("AB", File.ReadAllText("folder.lst"));
                Assert.Equal(FTP.Status.RmFtpOK, fx.Run(FTP.Status.ws_reDn, "127.0.0.1").code);

                r = fx.Run(FTP.Status.Download, "CD24-05-01_10-00-00_001A-ZIN");
                Assert.Equal(FTP.Status.NextAviWant, r.code);
                Assert.Equal("24-05-01_10-00-00_001A-ZIN.avi", r.data);
                Assert.Equal("cd-clip", File.ReadAllText(r.data));
                r = fx.Run(FTP.Status.rmAviGet_Start, "CD24-05-01_10-05-00_002A-ZIN");
                Assert.Equal(FTP.Status.AviFail, r.code);
                Assert.Equal("24-05-01_10-05-00_002A-ZIN", r.data);
            });
        }

        // An unreachable top list gives RmFtpOnError; a list UiRemote rejects is deleted on the device and answered with NewRTLst.
        [Fact]
        public void UiRemoteOperations_ListErrors()
        {
            InWork(() =>
            {
                fx.Probe();
                string top = Path.Combine(fx.Root, "srv", "sd0p1", "FenvaTor", "root.lst");
                File.Move(top, top + ".bak");
                try { Assert.Equal(FTP.Status.RmFtpOnError, fx.Run(FTP.Status.rmCheckDir24, "127.0.0.1").code); }
                finally { File.Move(top + ".bak", top); }

                string bad = Path.Combine(fx.Root, "srv", "sd0p1", "FenvaTor", "EF", "root.lst");
                Directory.CreateDirectory(Path.GetDirectoryName(bad));
                File.WriteAllText(bad, "not-a-list");
                Assert.Equal(FTP.Status.cbDelRotSCS, fx.Run(FTP.Status.wordList_Null, "EF").code);
                Assert.Equal(FTP.Status.NewRTLst, fx.Next("wordList_Null").code);
                Assert.False(File.Exists(bad));
                // The delete leaves no request behind, so a clip still comes down after it.
                Assert.Equal(FTP.Status.NextAviWant, fx.Run(FTP.Status.Download, "CD24-05-01_10-00-00_001A-ZIN").code);
            });
        }
    }
}
