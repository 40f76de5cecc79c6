using System;
using TalveNia;
using Xunit;

namespace Tests
{
    [CollectionDefinition("TalveNia.ftpTL")]
    public class FtpTLCollection : ICollectionFixture<FtpTLFixture> { }

    // FenvaTor's names for ftpTL's searches, sent with its data shape; the result carries the name its
    // handler compares with. Uses FtpTLTests' fixture (ftpTL has one static worker per process).
    [Collection("TalveNia.ftpTL")]
    public class FtpTLNamesTests
    {
        const string R0 = "24-05-01_10-00-00_0001-001", R1 = "24-05-01_10-01-00_0001-002",
                     R2 = "24-05-01_10-02-00_0001-003", R3 = "24-05-01_10-03-00_0001-004";
        const string List = R0 + R1 + R2 + R3;
        readonly FtpTLFixture fx;
        public FtpTLNamesTests(FtpTLFixture fx) { this.fx = fx; }

        [Theory]
        [InlineData("CmdPlySrh", "24-05-01_10-02-30", "sftpPrefileCountMsg", R2)]
        [InlineData("CmdUpSrh", R1, "sftpPrefile01hPreCountMsg", R2)]
        [InlineData("FILEEND", R1, "sftpPrefile01hPreCountMsg", R2)]
        [InlineData("fFileNot", R1, "sftpPrefile01hPreCountMsg", R2)]
        [InlineData("Modsg_clear, ReceiveFileClear", R1, "sftpPrefile01hPreCountMsg", R2)]
        [InlineData("StopPly", R1, "DnCalcStartPos", "1")]
        [InlineData("CmdDnd2Srh", R2, "DnCalcEndPos", "2")]
        public void JoinedName_RunsTheOldSearch(string name, string target, string result, string expected)
        {
            fx.Run(ftpTL.mode.CmdPlySrh, List + ";" + R0); // sets the record layout, as FenvaTor does first
            var r = fx.Run((ftpTL.mode)Enum.Parse(typeof(ftpTL.mode), name), List + ";" + target);
            Assert.Equal((ftpTL.mode)Enum.Parse(typeof(ftpTL.mode), result), r.code);
            Assert.Equal(expected, r.cmd);
        }
    }
}
