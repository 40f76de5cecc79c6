using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.InteropServices;
using TalveNia;
using Xunit;

namespace Tests
{
    // ftpTL keeps one static worker per process, which captures DataPushOut at the first Initialize,
    // so every instance of this fixture (class or collection fixture) shares one ftpTL and queue.
    public class FtpTLFixture
    {
        static readonly ftpTL Lib = new ftpTL();
        static readonly BlockingCollection<ftpTL.FTP_CMD_INFO> Out = new BlockingCollection<ftpTL.FTP_CMD_INFO>();
        // The clip folder, which need not exist.
        public static readonly string AppData = Path.Combine(Path.GetTempPath(), "ftpTL-" + Guid.NewGuid().ToString("N"));

        static FtpTLFixture()
        {
            Lib.DataPushOut += (s, e) => Out.Add(((ftpTL.ftpEventArgs)e).Data);
            Lib.Initialize(AppData);
        }

        // FenvaTor's close and a later start: the worker ends and a new one serves the same queue.
        public void Restart()
        {
            Lib.Dispose();
            Lib.Initialize(AppData);
        }

        // Sends a command the way FenvaTor's ProcessFtpLIB does and returns the first pushed result.
        public ftpTL.FTP_CMD_INFO Run(ftpTL.mode code, string cmd)
        {
            var f = new ftpTL.FTP_CMD_INFO { code = code, Affiexs = "", cmd = cmd };
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(f));
            try { Marshal.StructureToPtr(f, p, false); Lib.Command(p); }
            finally { Marshal.FreeHGlobal(p); }
            Assert.True(Out.TryTake(out var r, 5000), code + " pushed nothing");
            return r;
        }
    }

    [Collection("TalveNia.ftpTL")]
    public class FtpTLTests : IClassFixture<FtpTLFixture>
    {
        const string R0 = "24-05-01_10-00-00_0001-001", R1 = "24-05-01_10-01-00_0001-002",
                     R2 = "24-05-01_10-02-00_0001-003", R3 = "24-05-01_10-03-00_0001-004";
        static readonly string List = R0 + R1 + R2 + R3;
        readonly FtpTLFixture fx;
        public FtpTLTests(FtpTLFixture fx) { this.fx = fx; }

        [Fact]
        public void PlaySrhPrefileByTime_PushesLastRecordNotAfterTarget()
        {
            var r = fx.Run(ftpTL.mode.PlaySrhPrefileByTime, List + ";24-05-01_10-02-30_0001-000");
            Assert.Equal(ftpTL.mode.PlaySrhPrefileByTime, r.code);
            Assert.Equal(R2, r.cmd);
            // A list of a sub-folder ("xx/" before each record) gives the record with its prefix.
            string sub = "AB/" + R0 + "AB/" + R1 + "AB/" + R2 + "AB/" + R3;
            Assert.Equal("AB/" + R1, fx.Run(ftpTL.mode.PlaySrhPrefileByTime, sub + ";24-05-01_10-01-59_0001-000").cmd);
        }

        // After a gap of more than 460 s, the recovery pick is kept when its clip is already here.
        [Fact]
        public void PlaySrhNexfileByTime_AcrossAGap_KeepsTheRecoveredRecordWhoseClipExists()
        {
            string g1 = "24-05-01_10-05-00_0001-002", g2 = "24-05-01_10-06-00_0001-003";
            string list = R0 + g1 + g2 + "24-05-01_10-20-00_0001-004" + "24-05-01_10-30-00_0001-005";
            fx.Run(ftpTL.mode.PlaySrhPrefileByTime, list + ";" + R0);
            string clip = FtpTLFixture.AppData + "\\" + g1 + ".avi"; // the path ftpTL builds
            File.WriteAllText(clip, "");
            var r = fx.Run(ftpTL.mode.PlaySrhNexfileByTime, list + ";24-05-01_10-05-30_0001-000");
            File.Delete(clip);
            Assert.Equal(ftpTL.mode.PlaySrhNexfileByTime, r.code);
            Assert.Equal(g1, r.cmd);
        }

        [Fact]
        public void AfterDisposeAndInitialize_TheNewWorkerServesCommands()
        {
            fx.Restart();
            Assert.Equal(R2, fx.Run(ftpTL.mode.PlaySrhPrefileByTime, List + ";24-05-01_10-02-30_0001-000").cmd);
        }

        [Fact]
        public void DnCalcStartAndEndPos_PushIndexes()
        {
            fx.Run(ftpTL.mode.PlaySrhPrefileByTime, List + ";" + R0); // sets the record layout, as FenvaTor does first
            var s = fx.Run(ftpTL.mode.DnCalcStartPos, List + ";24-05-01_10-00-30_0001-000");
            Assert.Equal(ftpTL.mode.DnCalcStartPos, s.code);
            Assert.Equal("1", s.cmd);
            var e = fx.Run(ftpTL.mode.DnCalcEndPos, List + ";24-05-01_10-02-30_0001-000");
            Assert.Equal(ftpTL.mode.DnCalcEndPos, e.code);
            Assert.Equal("2", e.cmd);
        }

        [Fact]
        public void DnCalcPos_OnTheNewestRecord_PushesItsIndex()
        {
            string list = R0 + R1 + R2;
            fx.Run(ftpTL.mode.PlaySrhPrefileByTime, list + ";" + R0);
            Assert.Equal("1", fx.Run(ftpTL.mode.DnCalcStartPos, list + ";" + R1).cmd);
            Assert.Equal("2", fx.Run(ftpTL.mode.DnCalcEndPos, list + ";" + R2).cmd);
            Assert.Equal("2", fx.Run(ftpTL.mode.DnCalcStartPos, list + ";" + R2).cmd);
        }
    }
}
