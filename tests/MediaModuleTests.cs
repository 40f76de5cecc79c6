using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using MediaModule;
using Xunit;
using M = MediaModule.timerCnt.mode;

namespace Tests
{
    // BravoLor's clip module (MediaModule.timerCnt), driven as BravoLor.ProcessTcLIB drives it.
    public class MediaModuleTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "mm-" + Guid.NewGuid().ToString("N"));
        readonly string appData, clips;
        readonly timerCnt lib = new timerCnt();
        readonly BlockingCollection<timerCnt.FCMD_INFO> events = new BlockingCollection<timerCnt.FCMD_INFO>();

        public MediaModuleTests()
        {
            appData = Path.Combine(dir, "FenvaTor");
            clips = Path.Combine(dir, "clips");
            Directory.CreateDirectory(clips);
            lib.DataPushOut += (s, e) => events.Add(((timerCnt.FileEventArgs)e).Data);
            lib.Initialize(appData);
        }

        public void Dispose()
        {
            Send(M.mmLibTerm);
            Directory.Delete(dir, true);
        }

        void Send(M code, string cmd = null)
        {
            var f = new timerCnt.FCMD_INFO { code = code, cmd = cmd };
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf<timerCnt.FCMD_INFO>(f));
            Marshal.StructureToPtr(f, p, false);
            lib.Command(p);
            Marshal.FreeHGlobal(p);
        }

        timerCnt.FCMD_INFO Next()
        {
            timerCnt.FCMD_INFO f;
            Assert.True(events.TryTake(out f, 10000), "no event");
            return f;
        }

        void Expect(M code, string cmd)
        {
            var f = Next();
            Assert.Equal(code, f.code);
            Assert.Equal(cmd, f.cmd);
        }

        static byte[] Avi(int n)
        {
            byte[] b = new byte[8192];
            Encoding.ASCII.GetBytes("RIFF\0\0\0\0AVI LIST").CopyTo(b, 0);
            b[100] = (byte)n;
            return b;
        }

        string Plain(string name, int n)
        {
            string f = Path.Combine(clips, name);
            File.WriteAllBytes(f, Avi(n));
            return f;
        }

        // AesTL clip format (AesTLTests.Protect).
        string Protected(string name, int n, string pwd)
        {
            string f = Path.Combine(clips, name);
            File.WriteAllBytes(f, AesTLTests.Protect(Avi(n), pwd));
            return f;
        }

        string Copy(string f) => Path.Combine(appData, "AVI", Path.GetFileName(f));

        [Fact]
        public void OpenPlainClip_PlaysItAsItIs()
        {
            string f = Plain("a.avi", 1);
            Send(M.mOpenFile, f + "\0,");
            Expect(M.mOpenFile | M.mmAVIPlay, f);
        }

        [Fact]
        public void ProtectedClip_AsksPassword_WrongIsRefused_RightDecrypts()
        {
            string f = Protected("p.avi", 2, "4711");
            Send(M.mOpenFile, f);
            Expect(M.AesDecVerifyCcom, f);
            Send(M.DecTask_Cmp, "123456");
            Expect(M.AesDecVerifyCcom, f);
            Assert.False(File.Exists(Copy(f)));
            Send(M.DecTask_Cmp, "4711");
            Expect(M.mOpenFile | M.brwOpen, f);
            Assert.Equal(Avi(2), File.ReadAllBytes(Copy(f)));
        }

        [Fact]
        public void PoolPassword_DecryptsWithoutAsking()
        {
            string f = Protected("p.avi", 3, "123456");
            Send(M.brwFormat, "123456");
            Send(M.mOpenFile, f);
            Expect(M.mOpenFile | M.brwOpen, f);
            Assert.Equal(Avi(3), File.ReadAllBytes(Copy(f)));
        }

        [Fact]
        public void PreviousNext_StepThroughTheFolderByName()
        {
            string a = Plain("20-01-01_10-00-00.avi", 1);
            string b = Plain("20-01-01_10-05-00.avi", 2);
            string c = Protected("20-01-01_10-10-00.avi", 3, "5555");
            File.WriteAllText(Path.Combine(clips, "20-01-01_10-07-00.txt"), "x");
            Send(M.brwFormat, "5555");
            Send(M.mOpenFile, b);
            Expect(M.mOpenFile | M.mmAVIPlay, b);
            Send(M.brwRew);
            Expect(M.DecTask_success, a);
            Send(M.brwRew);                             // first: stays
            Expect(M.DecTask_success, a);
            Send(M.mmAVImt);
            Expect(M.DecTask_fail, b);
            Send(M.brwFow);
            Expect(M.DecTask_fail | M.brwFolder, c);
            Assert.Equal(Avi(3), File.ReadAllBytes(Copy(c)));
            Send(M.mmAVImt);                            // last: no auto-advance
            Send(M.mTcServiceDown);
            Expect(M.mTcServiceDown, c);
        }

        [Fact]
        public void StepToProtectedClip_AsksPassword_AnswerPlaysFromFolder()
        {
            string a = Plain("a.avi", 1);
            string b = Protected("b.avi", 2, "777");
            Send(M.mOpenFile, a);
            Expect(M.mOpenFile | M.mmAVIPlay, a);
            Send(M.brwFow);
            Expect(M.DecTask_fail | M.AesDecVerifyCcom, b);
            Send(M.DecTask_Cmp, "777");
            Expect(M.mOpenFile | M.brwFolder, b);
        }

        [Fact]
        public void Stopped_NoAutoAdvance_Terminated_NoMoreEvents()
        {
            string a = Plain("a.avi", 1);
            Plain("b.avi", 2);
            Send(M.mOpenFile, a);
            Expect(M.mOpenFile | M.mmAVIPlay, a);
            Send(M.mmAVIPt);
            Send(M.mmAVImt);
            Send(M.mTcServiceDown);
            Expect(M.mTcServiceDown, a);
            Send(M.mmLibTerm);
            Send(M.mTcServiceDown);
            Assert.False(events.TryTake(out _, 300));
        }
    }
}
