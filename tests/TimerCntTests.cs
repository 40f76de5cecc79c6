using System.Diagnostics;
using System.Threading;
using TalveNia;
using Xunit;

namespace Tests
{
    [Collection("TalveNia.timerCnt")]
    public class TimerCntTests
    {
        [Fact]
        public void Initialize_TicksClock1SEachSecond_FreeTimerCntStopsThem()
        {
            var t = new timerCnt();
            int ticks = 0;
            t.DataPushOut += (s, e) =>
            {
                if (((timerCnt.TimeEventArgs)e).Data.code == timerCnt.Status.clock1S)
                    Interlocked.Increment(ref ticks);
            };
            var sw = Stopwatch.StartNew();
            t.Initialize();
            while (Volatile.Read(ref ticks) < 2 && sw.ElapsedMilliseconds < 5000)
                Thread.Sleep(20);
            Assert.Equal(2, Volatile.Read(ref ticks));
            Assert.InRange(sw.ElapsedMilliseconds, 1800, 3000);

            t.FreeTimerCnt();
            Thread.Sleep(100);
            int stopped = Volatile.Read(ref ticks);
            Thread.Sleep(1300);
            Assert.Equal(stopped, Volatile.Read(ref ticks));
        }
    }
}
