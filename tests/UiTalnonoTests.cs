using System;
using System.Globalization;
using Xunit;
using LiTalnono = UiLive.Talnono;
using WiTalnono = UiWiFi.Talnono;

namespace Tests
{
    // UiLive.Talnono.GetParam as CBLiveMSG calls it on a LIVE_GET reply.
    [Collection("UiLive.Talnono")]
    public class UiLiveTalnonoTests
    {
        [Fact]
        public void GetParam_01_1_FillsFrameRateResolutionQuality()
        {
            Assert.Equal(0x11, LiTalnono.GetParam("Talnono_GetCMD:01:1:6:2:3", "", -1));
            Assert.Equal(6, LiTalnono.G1.cmd1.frameRate);
            Assert.Equal(2, LiTalnono.G1.cmd1.resolution);
            Assert.Equal(3, LiTalnono.G1.cmd1.quality);
        }

        [Fact]
        public void GetParam_01_5_GivesTheStampTheSnapshotPageParses()
        {
            Assert.Equal(0x15, LiTalnono.GetParam("Talnono_GetCMD:01:5:2024:03:15:10:20:30:0", "", -1));
            Assert.Equal("2024-03-15_10-20-30", LiTalnono.G1.cmd5);
            DateTime d = DateTime.ParseExact(LiTalnono.G1.cmd5.Substring(2), "yy-MM-dd_HH-mm-ss", CultureInfo.InvariantCulture);
            Assert.Equal(new DateTime(2024, 3, 15, 10, 20, 30), d);
        }

        [Fact]
        public void GetParam_01_6_FillsSiteAndCameraName()
        {
            Assert.Equal(0x16, LiTalnono.GetParam("Talnono_GetCMD:01:6:SITE01:CAM1", "", -1));
            Assert.Equal("SITE01", LiTalnono.G1.cmd6.siteNo);
            Assert.Equal("CAM1", LiTalnono.G1.cmd6.camName);
            // A status word and newline at the end stay out of the last field.
            Assert.Equal(0x16, LiTalnono.GetParam("Talnono_GetCMD:01:6:SITE02:CAM2SCS\n", "", -1));
            Assert.Equal("CAM2", LiTalnono.G1.cmd6.camName);
        }

        [Fact]
        public void GetParam_01_1_WithALetter_IsRefusedAndKeepsTheSettings()
        {
            LiTalnono.GetParam("Talnono_GetCMD:01:1:4:1:2", "", -1);
            Assert.Equal(0, LiTalnono.GetParam("Talnono_GetCMD:01:1:7:X:5", "", -1));
            Assert.Equal(4, LiTalnono.G1.cmd1.frameRate);
            Assert.Equal(2, LiTalnono.G1.cmd1.quality);
        }
    }

    // UiWiFi.Talnono.GetParam as CBWifiMSG calls it on a 0x0B000B02 reply.
    [Collection("UiWiFi.Talnono")]
    public class UiWiFiTalnonoTests
    {
        [Fact]
        public void GetParam_05_1_FillsSsidPasswordHidden()
        {
            Assert.Equal(0x51, WiTalnono.GetParam("Talnono_GetCMD:05:1:CamAP:secret123:1", "", -1));
            Assert.Equal("CamAP", WiTalnono.G5.cmd1.ssid);
            Assert.Equal("secret123", WiTalnono.G5.cmd1.pass);
            Assert.Equal(1, WiTalnono.G5.cmd1.hidden);
        }

        [Fact]
        public void GetParam_05_3_FillsPolicyAndMacRun()
        {
            Assert.Equal(0x53, WiTalnono.GetParam("Talnono_GetCMD:05:3:1:001122AABBCC0A0B0C0D0E0F", "", -1));
            Assert.Equal(1, WiTalnono.G5.cmd3.filter);
            Assert.Equal("001122AABBCC0A0B0C0D0E0F", WiTalnono.G5.cmd3.total_mac);
        }

        [Fact]
        public void GetParam_05_5_FillsBand()
        {
            Assert.Equal(0x55, WiTalnono.GetParam("Talnono_GetCMD:05:5:1", "", -1));
            Assert.Equal(1, WiTalnono.G5.cmd5.wifi_band);
        }

        [Fact]
        public void GetParam_05_A_FillsIpMode()
        {
            Assert.Equal(0x5A, WiTalnono.GetParam("Talnono_GetCMD:05:A:0", "", -1));
            Assert.Equal(0, WiTalnono.G5.cmda.ip_assignment);
        }

        [Fact]
        public void GetParam_05_B_FillsTheFiveAddresses()
        {
            Assert.Equal(0x5B, WiTalnono.GetParam("Talnono_GetCMD:05:B:10.0.0.20:10.0.0.1:255.255.255.0:10.0.0.2:10.0.0.3", "", -1));
            Assert.Equal("10.0.0.20", WiTalnono.G5.cmdb.ip);
            Assert.Equal("10.0.0.1", WiTalnono.G5.cmdb.gw);
            Assert.Equal("255.255.255.0", WiTalnono.G5.cmdb.mask);
            Assert.Equal("10.0.0.2", WiTalnono.G5.cmdb.dns1);
            Assert.Equal("10.0.0.3", WiTalnono.G5.cmdb.dns2);
        }

        [Fact]
        public void GetParam_05_3_WithAShortMac_IsRefusedAndKeepsTheList()
        {
            WiTalnono.GetParam("Talnono_GetCMD:05:3:0:AABBCCDDEEFF", "", -1);
            Assert.Equal(0, WiTalnono.GetParam("Talnono_GetCMD:05:3:1:AABBCCDDEEFF0011", "", -1));
            Assert.Equal(0, WiTalnono.G5.cmd3.filter);
            Assert.Equal("AABBCCDDEEFF", WiTalnono.G5.cmd3.total_mac);
        }
    }
}
