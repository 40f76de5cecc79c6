using UiSystem;
using Xunit;

namespace Tests
{
    // UiSystem.Talnono.GetParam on "Talnono_GetCMD:" reply lines, called as UiLive and UiWiFi call their copy:
    // GetParam(m.cmd, "", -1).
    public class UiSystemTalnonoTests
    {
        static byte Get(string reply) => Talnono.GetParam("Talnono_GetCMD:" + reply, "", -1);

        [Fact]
        public void Reply01_3_KeepsOnlyAFiveCharacterFirmwareVersion()
        {
            Assert.Equal(0x13, Get("01:3:1:10203SCS"));
            Assert.Equal("1", Talnono.G1.cmd3.cmd_group);
            Assert.Equal("10203", Talnono.G1.cmd3.fw_version);

            Assert.Equal(0x13, Get("01:3:2:1020SCS"));
            Assert.Equal("2", Talnono.G1.cmd3.cmd_group);
            Assert.Equal("10203", Talnono.G1.cmd3.fw_version);
        }

        [Fact]
        public void Reply01_4_ReadsPostTimeBuzzerModeCardAndRecStateFromTheLastField()
        {
            Assert.Equal(0x14, Get("01:4:0:3:2:1:0:1:1:ABC1234:1SCS"));
            Assert.Equal(2, Talnono.G1.cmd4.posttime);
            Assert.Equal(1, Talnono.G1.cmd4.buzzer);
            Assert.Equal(1, Talnono.G1.cmd4.recordmode);
            Assert.Equal(1, Talnono.G1.cmd4.sdstatus);
            Assert.Equal(1, Talnono.G1.cmd4.recState);
        }

        [Fact]
        public void Reply01_5_SetsTheDateAndFallsBackOutOfRange()
        {
            Assert.Equal(0x15, Get("01:5:2024:05:06:12:30:45:2SCS"));
            var d = Talnono.G1.cmd5;
            Assert.Equal(new[] { 2024, 5, 6, 12, 30, 45, 2 }, new[] { d.Year, d.Month, d.Day, d.Hour, d.Minute, d.Second, (int)d.ucDateFormat });

            Assert.Equal(0x15, Get("01:5:2040:13:06:24:30:45:2SCS"));
            d = Talnono.G1.cmd5;
            Assert.Equal(1970, d.Year);
            Assert.Equal(1, d.Month);
            Assert.Equal(0, d.Hour);
        }

        [Fact]
        public void Reply01_7_ReadsGpsStatusOnlyWithTimeSyncOn()
        {
            Assert.Equal(0x17, Get("01:7:1:25:1SCS"));
            Assert.Equal(1, Talnono.G1.cmd7.ucTimeSync);
            Assert.Equal(25, Talnono.G1.cmd7.ucZoneCity);
            Assert.Equal(1, Talnono.G1.cmd7.ucStatus);

            Assert.Equal(0x17, Get("01:7:0:25:1SCS"));
            Assert.Equal(0, Talnono.G1.cmd7.ucStatus);
        }

        [Fact]
        public void Reply01_9_IgnoresAZeroRebootHour()
        {
            Assert.Equal(0x19, Get("01:9:1:8SCS"));
            Assert.Equal(1, Talnono.G1.cmd9.rebootSwFunc);
            Assert.Equal(8, Talnono.G1.cmd9.rebootSwTime);

            Assert.Equal(0x19, Get("01:9:0:0SCS"));
            Assert.Equal(0, Talnono.G1.cmd9.rebootSwFunc);
            Assert.Equal(8, Talnono.G1.cmd9.rebootSwTime);
        }

        [Fact]
        public void Reply01_A_SetsSystemRebootAndRefusesALetterInAField()
        {
            Assert.Equal(0x1A, Get("01:A:1:23SCS"));
            Assert.Equal(1, Talnono.G1.cmdA.rebootSwFunc);
            Assert.Equal(23, Talnono.G1.cmdA.rebootSwTime);

            Assert.Equal(0, Get("01:A:0:2xSCS"));
            Assert.Equal(1, Talnono.G1.cmdA.rebootSwFunc);
            Assert.Equal(23, Talnono.G1.cmdA.rebootSwTime);
        }
    }
}
