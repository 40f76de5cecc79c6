using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;
using GTimer = GarbeLix.timerCnt;

namespace Tests
{
    public class GarbeLixTimerCntTests
    {
        static void Send(GTimer.Status code, string cmd)
        {
            var c = new GTimer.TIME_CMD_INFO { code = code, cmd = cmd };
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(c));
            try { Marshal.StructureToPtr(c, p, false); GTimer.Command(p); }
            finally { Marshal.FreeHGlobal(p); }
        }

        // UiLocal's sequence: cbStart, SetDelay "" on Prev/Next, SetTimeout "800" after a stop.
        [Fact]
        public void UiLocalSequence_SetDelayGivesActionForBrowsedFile_SetTimeoutGivesTimeout()
        {
            var got = new BlockingCollection<GTimer.TIME_CMD_INFO>();
            GTimer.DataPushOut += (s, e) => got.Add(((GTimer.TimeEventArgs)e).info);
            GarbeLix.AES.poobj.BrwfName = "19-04-19_15-00-00_001A-ZIN";
            Send(GTimer.Status.cbStart, "");
            Thread.Sleep(200);

            var sw = Stopwatch.StartNew();
            Send(GTimer.Status.SetDelay, "");
            Assert.True(got.TryTake(out var a, 5000));
            Assert.Equal(GTimer.Status.Action, a.code);
            Assert.Equal("19-04-19_15-00-00_001A-ZIN", a.cmd);
            Assert.InRange(sw.ElapsedMilliseconds, 900, 3000);

            sw.Restart();
            Send(GTimer.Status.SetTimeout, "800");
            Assert.True(got.TryTake(out var t, 5000));
            Assert.Equal(GTimer.Status.timeout, t.code);
            Assert.InRange(sw.ElapsedMilliseconds, 700, 3000);
        }

        // A handler added after cbStart hears the ends; a second delay waits its turn instead of
        // cutting the first short; a stop over a pending stop ends once, with the second.
        [Fact]
        public void QueuedDelaysAndStops_EachEndOnceInTurn()
        {
            Send(GTimer.Status.cbStart, "");
            var got = new BlockingCollection<GTimer.TIME_CMD_INFO>();
            GTimer.DataPushOut += (s, e) => got.Add(((GTimer.TimeEventArgs)e).info);

            var sw = Stopwatch.StartNew();
            Send(GTimer.Status.SetDelay, "A,1");
            Send(GTimer.Status.SetDelay, "B,1");
            Assert.True(got.TryTake(out var a, 5000));
            Assert.Equal("A", a.cmd);
            Assert.InRange(sw.ElapsedMilliseconds, 900, 1800);
            Assert.True(got.TryTake(out var b, 5000));
            Assert.Equal("B", b.cmd);
            Assert.InRange(sw.ElapsedMilliseconds, 1900, 3000);

            Send(GTimer.Status.SetTimeout, "600");
            Thread.Sleep(200);
            sw.Restart();
            Send(GTimer.Status.SetTimeout, "600");
            Assert.True(got.TryTake(out var t, 5000));
            Assert.Equal(GTimer.Status.timeout, t.code);
            Assert.InRange(sw.ElapsedMilliseconds, 500, 1500);
            Assert.False(got.TryTake(out _, 1000));
        }
    }
}
