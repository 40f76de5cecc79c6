using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using Xunit;

namespace Tests
{
    static class Loopback
    {
        // A port bound but not listening, and kept bound so that no other test's server takes it:
        // a connect there is refused.
        static readonly System.Collections.Generic.List<Socket> held = new System.Collections.Generic.List<Socket>();
        public static int ClosedPort()
        {
            var s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            s.Bind(new IPEndPoint(IPAddress.Loopback, 0));
            lock (held) held.Add(s);
            return ((IPEndPoint)s.LocalEndPoint).Port;
        }

        // True once `want` is pushed. A slow callback may let the fail timer push first, as written.
        // Waits are long: tests block pool threads, and Mono's pool adds threads slowly.
        public static bool Gets<T>(BlockingCollection<T> got, T want)
        {
            while (got.TryTake(out var c, 10000))
                if (c.Equals(want)) return true;
            return false;
        }

        public static void Send<T>(T cmd, Action<IntPtr> command) where T : struct
        {
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(cmd));
            try { Marshal.StructureToPtr(cmd, p, false); command(p); }
            finally { Marshal.FreeHGlobal(p); }
        }
    }

    [Collection("GarbeLix.TcpSock")]
    public class TcpSockTests
    {
        // Fail first, then OK, on one socket class: a second connect in a process after a closed
        // connected socket can be completed by Mono with the old descriptor's state.
        [Fact]
        public void StartTCP_ClosedPortFails_ListenerConnects()
        {
            var got = new BlockingCollection<GarbeLix.TcpSock.Status>();
            EventHandler h = (s, e) => got.Add(((GarbeLix.TcpSock.SEventArgs)e).Ifo.code);
            GarbeLix.TcpSock.PushData += h;
            var l = new TcpListener(IPAddress.Loopback, 0);
            try
            {
                Loopback.Send(new GarbeLix.TcpSock.SOCK_CMD_INFO { code = GarbeLix.TcpSock.Status.StartTCP, data = "127.0.0.1," + Loopback.ClosedPort() }, GarbeLix.TcpSock.Command);
                Assert.True(got.TryTake(out var code, 10000));
                Assert.Equal(GarbeLix.TcpSock.Status.cbConnectFail, code);
                Assert.DoesNotContain(GarbeLix.TcpSock.Status.cbConnectOK, got.ToArray());

                l.Start();
                Loopback.Send(new GarbeLix.TcpSock.SOCK_CMD_INFO { code = GarbeLix.TcpSock.Status.StartTCP, data = "127.0.0.1," + ((IPEndPoint)l.LocalEndpoint).Port }, GarbeLix.TcpSock.Command);
                Assert.True(Loopback.Gets(got, GarbeLix.TcpSock.Status.cbConnectOK));
                Assert.True(l.Pending());
            }
            finally { GarbeLix.TcpSock.PushData -= h; l.Stop(); }
        }
    }

    [Collection("StRunExe.sock")]
    public class StRunExeSockTests
    {
        // Fail first, then OK, on one socket class: a second connect in a process after a closed
        // connected socket can be completed by Mono with the old descriptor's state.
        [Fact]
        public void StartTCP_ClosedPortFails_ListenerConnects()
        {
            var got = new BlockingCollection<StRunExe.sock.Status>();
            EventHandler h = (s, e) => got.Add(((StRunExe.sock.SEventArgs)e).Ifo.code);
            StRunExe.sock.PushData += h;
            var l = new TcpListener(IPAddress.Loopback, 0);
            try
            {
                Loopback.Send(new StRunExe.sock.SOCK_CMD_INFO { code = StRunExe.sock.Status.StartTCP, data = "127.0.0.1," + Loopback.ClosedPort() }, StRunExe.sock.Command);
                Assert.True(got.TryTake(out var code, 10000));
                Assert.Equal(StRunExe.sock.Status.cbConnectFail, code);
                Assert.DoesNotContain(StRunExe.sock.Status.cbConnectOK, got.ToArray());

                l.Start();
                Loopback.Send(new StRunExe.sock.SOCK_CMD_INFO { code = StRunExe.sock.Status.StartTCP, data = "127.0.0.1," + ((IPEndPoint)l.LocalEndpoint).Port }, StRunExe.sock.Command);
                Assert.True(Loopback.Gets(got, StRunExe.sock.Status.cbConnectOK));
                Assert.True(l.Pending());
            }
            finally { StRunExe.sock.PushData -= h; l.Stop(); }
        }
    }
}
