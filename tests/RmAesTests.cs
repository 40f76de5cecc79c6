using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using GarbeLix;
using Xunit;
using S = GarbeLix.RmAES.Status;

namespace Tests
{
    // GarbeLix.RmAES as UiRemote drives it: ProcessRmAesLIB and ReceivedRmAesData.
    public class RmAesTests : IDisposable
    {
        const string A = "24-05-01_10-00-00_0001-001", B = "24-05-01_10-01-00_0001-001";
        readonly string dir = Path.Combine(Path.GetTempPath(), "rmaes-" + Guid.NewGuid().ToString("N"));
        readonly BlockingCollection<RmAES.AES_CMD_INFO> got = new BlockingCollection<RmAES.AES_CMD_INFO>();

        public RmAesTests()
        {
            Directory.CreateDirectory(dir);
            RmAES.AppData = dir;
            RmAES.DataPushOut += Received;
        }

        public void Dispose()
        {
            RmAES.DataPushOut -= Received;
            Send(S.INIT_FREE, "");
            Directory.Delete(dir, true);
        }

        void Received(object s, EventArgs e) { got.Add(((RmAES.RmAesEventArgs)e).info); }

        // As UiRemote's ProcessRmAesLIB sends it.
        static void Send(S code, string data)
        {
            RmAES.AES_CMD_INFO info;
            info.code = code;
            info.data = data;
            IntPtr pInfo = Marshal.AllocHGlobal(Marshal.SizeOf(info));
            try { Marshal.StructureToPtr(info, pInfo, false); RmAES.Command(pInfo); }
            finally { Marshal.FreeHGlobal(pInfo); }
        }

        void Next(S code, string data)
        {
            Assert.True(got.TryTake(out var r, 5000));
            Assert.Equal(code, r.code);
            Assert.Equal(data, r.data);
        }

        // A 15 fps AVI: hdrl/avih, then movi with two video frames (one of odd size) and an audio chunk.
        static byte[] Frames(string tag) { return Encoding.ASCII.GetBytes("\0\0\0\x01" + tag + "-I").Concat(Encoding.ASCII.GetBytes("\0\0\0\x01" + tag + "-P1")).ToArray(); }

        static byte[] Avi(string tag)
        {
            Func<string, byte[], byte[]> chunk = (id, d) => Encoding.ASCII.GetBytes(id).Concat(BitConverter.GetBytes(d.Length)).Concat(d).Concat(new byte[d.Length & 1]).ToArray();
            Func<string, byte[], byte[]> list = (t, d) => chunk("LIST", Encoding.ASCII.GetBytes(t).Concat(d).ToArray());
            byte[] avih = BitConverter.GetBytes(66667).Concat(new byte[52]).ToArray();
            byte[] movi = chunk("00dc", Encoding.ASCII.GetBytes("\0\0\0\x01" + tag + "-I")).Concat(chunk("01wb", new byte[6]))
                .Concat(chunk("00dc", Encoding.ASCII.GetBytes("\0\0\0\x01" + tag + "-P1"))).ToArray();
            return chunk("RIFF", Encoding.ASCII.GetBytes("AVI ").Concat(list("hdrl", chunk("avih", avih))).Concat(list("movi", movi)).ToArray());
        }

        // The clip format of TalveNia.AesTL (AesTLTests.Protect).
        void WriteClip(string name, string pwd)
        {
            File.WriteAllBytes(Path.Combine(dir, name + ".avi"), pwd == null ? Avi(name) : AesTLTests.Protect(Avi(name), pwd));
        }

        string InAvi(string file) { return Path.Combine(dir, "AVI", file); }

        [Fact]
        public void ProtectedClip_AskedForPassword_WrongGivesRetry_RightGivesAviAndH264()
        {
            WriteClip(A, "246810");
            Send(S.DECRYPT_FILE, A + ".avi");
            Next(S.AES_ENC, A);
            Send(S.AES_KPPWD, "135790");
            Next(S.AES_PMT, "");
            Assert.False(File.Exists(InAvi(A + ".avi")));
            Send(S.AES_KPPWD, "246810");
            Next(S.AES_EDN, A);
            Assert.Equal(Avi(A), File.ReadAllBytes(InAvi(A + ".avi")));
            Assert.Equal(Frames(A), File.ReadAllBytes(InAvi(A + ".h264")));
        }

        [Fact]
        public void PlainClip_DecryptedAtOnce_ThenH264EndWhenUiRemoteListsIt()
        {
            WriteClip(A, null);
            Send(S.DECRYPT_FILE, A + ".avi");
            Next(S.AES_EDN, A);
            Assert.Equal(Avi(A), File.ReadAllBytes(InAvi(A + ".avi")));
            Send(S.AES_DNSCS, A);
            Next(S.AES_END, A);
        }

        [Fact]
        public void Cut_TwoClips_JoinsTheirH264_AndEndsWithTheEndClip()
        {
            WriteClip(A, null);
            WriteClip(B, null);
            Send(S.CutStart, A + ".avi");
            Next(S.AES_EDN, A);
            Send(S.CutStart, B + ".avi");
            Next(S.AES_EDN, B);

            Send(S.rmCutRun_v2, A);
            Next(S.AES_TKF, A);
            Next(S.AES_SRT, A);
            Assert.Equal("24-05-01_10-00-00", RmAES.StfName);
            Send(S.AES_DNEEDIT, B + ",15");
            Next(S.AES_DNE, A + ",15," + B);        // 15 fps read from A's avih
            Assert.Null(RmAES.StfName);
            Assert.Equal(Frames(A).Concat(Frames(B)).ToArray(), File.ReadAllBytes(Path.Combine(dir, "rmpb", A + ".h264")));
        }

        [Fact]
        public void ClearFile_IsDoneWhenUiRemotePollOfHFileProcEnds()
        {
            WriteClip(A, null);
            WriteClip(B, null);
            Send(S.DECRYPT_FILE, A + ".avi");
            Next(S.AES_EDN, A);
            Send(S.DECRYPT_FILE, B + ".avi");
            Next(S.AES_EDN, B);
            Send(S.CLEAR_FILE, B);
            while (RmAES.sys.hFileProc.ThreadState == ThreadState.Background) Thread.Sleep(30);
            Assert.Equal(new[] { B + ".avi", B + ".h264" }, Directory.GetFiles(Path.Combine(dir, "AVI")).Select(Path.GetFileName).OrderBy(x => x));
        }
    }
}
