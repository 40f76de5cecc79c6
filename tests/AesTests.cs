using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using GarbeLix;
using Microsoft.WindowsAPICodePack.Shell;
using Xunit;

namespace Tests
{
    // GarbeLix.AES as UiLocal drives it: commands marshalled as ProcessAesLIB does, results
    // from DataPushOut, fps and duration put in lstfiles from the AVI as UiLocal's handlers read them.
    public class AesTests : IDisposable
    {
        const string Name = "24-05-01_10-00-00_0001-001", Stripped = "2405011000000001001";
        readonly string dir = Path.Combine(Path.GetTempPath(), "aes-" + Guid.NewGuid().ToString("N"));
        readonly BlockingCollection<AES.AES_CMD_INFO> got = new BlockingCollection<AES.AES_CMD_INFO>();
        readonly EventHandler handler;

        public AesTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, "AVI", "x1"));
            AES.poobj.BrwFolderPath = dir;
            AES.poobj.appDataPath = Path.Combine(dir, "AVI");
            AES.lstfiles.Clear();
            AES.lstfiles.Add(new AES.FILE_OBJECT { VerifyfileName = Name, lst264 = new List<string>() });
            handler = (s, e) => got.Add(((AES.AesEventArgs)e).info);
            AES.DataPushOut += handler;
            Send(AES.state.cbFileList, "");
        }

        public void Dispose()
        {
            Send(AES.state.cbFileListExit, "");
            AES.DataPushOut -= handler;
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        static void Send(AES.state code, string data)
        {
            AES.AES_CMD_INFO info = new AES.AES_CMD_INFO { code = code, data = data };
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(info));
            try { Marshal.StructureToPtr(info, p, false); AES.Command(p); }
            finally { Marshal.FreeHGlobal(p); }
        }

        AES.AES_CMD_INFO Next()
        {
            Assert.True(got.TryTake(out var r, 10000));
            return r;
        }

        // A 30 fps AVI: hdrl (avih, strh vids, strf) and `frames` '00dc' chunks of 3,300 bytes, frame i filled with (byte)i.
        static byte[] Avi(int frames)
        {
            Func<string, byte[], byte[]> chunk = (id, b) =>
                Encoding.ASCII.GetBytes(id).Concat(BitConverter.GetBytes(b.Length)).Concat(b).Concat(new byte[b.Length & 1]).ToArray();
            Func<string, string, byte[], byte[]> list = (id, type, b) => chunk(id, Encoding.ASCII.GetBytes(type).Concat(b).ToArray());
            Func<int[], byte[]> ints = a => a.SelectMany(BitConverter.GetBytes).ToArray();
            byte[] avih = ints(new[] { 33333, 0, 0, 0, frames, 0, 1, 0, 640, 480, 0, 0, 0, 0 });
            byte[] strh = Encoding.ASCII.GetBytes("vidsH264").Concat(ints(new[] { 0, 0, 0, 1, 30, 0, frames, 0, 0, 0, 0, 0 })).ToArray();
            byte[] strf = ints(new[] { 40, 640, 480, 0, 0, 0, 0, 0, 0, 0 });
            byte[] hdrl = list("LIST", "hdrl", chunk("avih", avih).Concat(list("LIST", "strl", chunk("strh", strh).Concat(chunk("strf", strf)).ToArray())).ToArray());
            byte[] movi = list("LIST", "movi", Enumerable.Range(0, frames).SelectMany(i => chunk("00dc", Enumerable.Repeat((byte)i, 3300).ToArray())).ToArray());
            return list("RIFF", "AVI ", hdrl.Concat(movi).ToArray());
        }

        // UiLocal's cbNonePwd / cbDecryptAviEnd handlers: tenths of a second and fps from the shell properties.
        static void Measure(string avi)
        {
            ShellFile f = ShellFile.FromFilePath(avi);
            AES.FILE_OBJECT o = AES.lstfiles[0];
            o.duration = (ushort)(f.Properties.System.Media.Duration.Value.Value / 1000000);
            o.fps = (double)f.Properties.System.Video.FrameRate.Value.Value / 1000;
            AES.lstfiles[0] = o;
        }

        void AssertParts()
        {
            var end = Next();
            Assert.Equal(AES.state.cbH264End, end.code);
            Assert.Equal(Stripped + "_0000", end.data);
            // 65 s -> 650 tenths -> 650/320 = 2 parts: frames 0..959 and 960..1949.
            Assert.Equal(650, AES.lstfiles[0].duration);
            Assert.Equal(new[] { "0000", "0001" }, AES.lstfiles[0].lst264);
            Assert.Equal(960 * 3300L, new FileInfo(Path.Combine(dir, "AVI", "x1", Stripped + "_0000.h264")).Length);
            byte[] p1 = File.ReadAllBytes(Path.Combine(dir, "AVI", "x1", Stripped + "_0001.h264"));
            Assert.Equal(990 * 3300, p1.Length);
            Assert.Equal(unchecked((byte)960), p1[0]);
        }

        [Fact]
        public void ProtectedClip_WrongPasswordRetries_RightOneDecryptsAndCutsParts()
        {
            byte[] plain = Avi(1950);
            File.WriteAllBytes(Path.Combine(dir, Name + ".avi"), AesTLTests.Protect(plain, "246810"));

            Send(AES.state.cbVerifyFile, Name + "*");
            Assert.Equal(AES.state.cbPwdRequest, Next().code);
            Send(AES.state.cbPwdConfirm, "135790");
            Assert.Equal(AES.state.cbRetry, Next().code);
            Send(AES.state.cbPwdConfirm, "246810");
            var r = Next();
            Assert.Equal(AES.state.cbDecryptAviEnd, r.code);
            Assert.Equal(Name, r.data);
            string first = Path.Combine(dir, "AVI", Stripped + "_0000.avi");
            Assert.Equal(plain, File.ReadAllBytes(first));

            Measure(first);
            Send(AES.state.cbDecryptH264, Name);
            AssertParts();

            // Verified again with its parts on disk: announced at once.
            Send(AES.state.cbVerifyFile, Name);
            Assert.Equal(Stripped + "_0000", Next().data);
        }

        [Fact]
        public void PlainClip_NonePwd_LengthCutsParts()
        {
            byte[] plain = Avi(1950);
            File.WriteAllBytes(Path.Combine(dir, Name + ".avi"), plain);

            Send(AES.state.cbVerifyFile, Name);
            var r = Next();
            Assert.Equal(AES.state.cbNonePwd, r.code);
            Assert.Equal(Name, r.data);

            Measure(Path.Combine(dir, Name + ".avi"));
            Send(AES.state.cbLength, Name);
            AssertParts();
        }

        [Fact]
        public void ProtectedClipUnderFloor_NonePwd_NoPasswordAsked()
        {
            byte[] clip = AesTLTests.Protect(Avi(100), "246810");
            Assert.True(clip.Length < 6300604);
            File.WriteAllBytes(Path.Combine(dir, Name + ".avi"), clip);

            Send(AES.state.cbVerifyFile, Name);
            Assert.Equal(AES.state.cbNonePwd, Next().code);
        }
    }
}
