using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using EvsaVan;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using Xunit;

namespace Tests
{
    // EvsaVan.FwTransfer: the window-free part of FwUpgrade (firmware check, FTP and TFTP upload).
    public class FwUpgradeTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "fwupgrade-" + Guid.NewGuid().ToString("N"));

        public FwUpgradeTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        string TarGz(string name, params string[] entries)
        {
            string path = Path.Combine(dir, name);
            using (var gz = new GZipOutputStream(File.Create(path)))
            using (var tar = new TarOutputStream(gz, Encoding.UTF8))
                foreach (string e in entries)
                {
                    byte[] b = Encoding.ASCII.GetBytes("#!/bin/sh\n");
                    var te = TarEntry.CreateTarEntry(e);
                    te.Size = b.Length;
                    tar.PutNextEntry(te);
                    tar.Write(b, 0, b.Length);
                    tar.CloseEntry();
                }
            return path;
        }

        [Fact]
        public void MainBoardFirmwareNeedsTheUpdateScript()
        {
            Assert.True(FwTransfer.IsFirmwareFile(TarGz("fw.tar.gz", "rootfs.img", "do_sngl_update.sh")));
            Assert.False(FwTransfer.IsFirmwareFile(TarGz("other.tar.gz", "rootfs.img", "sub/do_sngl_update.sh")));
        }

        [Fact]
        public void FtpUploadPutsTheFirmwareIntoSd0p1()
        {
            string srv = Path.Combine(dir, "srv");
            Directory.CreateDirectory(Path.Combine(srv, "sd0p1"));
            string fw = Path.Combine(dir, "fw.tar.gz");
            byte[] body = Enumerable.Range(0, 3000).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(fw, body);
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            // -w lets the anonymous user write; exec keeps the pid for Kill. Own cwd: see STNetFtp.
            var ftpd = Process.Start(new ProcessStartInfo("/bin/sh", "-c \"exec /usr/bin/python3 -m pyftpdlib -w -i 127.0.0.1 -p "
                + port + " -d '" + srv + "' >/dev/null 2>&1\"") { UseShellExecute = false, WorkingDirectory = srv });
            try
            {
                for (int i = 0; i < 50; i++)
                {
                    try { using (new TcpClient("127.0.0.1", port)) break; } catch (SocketException) { Thread.Sleep(100); }
                }
                Assert.True(FwTransfer.FtpUpload("127.0.0.1", port, fw));
                Assert.Equal(body, File.ReadAllBytes(Path.Combine(srv, "sd0p1", "fw.tar.gz")));
            }
            finally { try { ftpd.Kill(); ftpd.WaitForExit(5000); } catch (Exception) { } }
        }

        // A TFTP server on 127.0.0.1 that answers the WRQ from a new port, as RFC 1350 has it.
        static Task<byte[]> TftpReceiver(UdpClient listen, bool refuse, Action<string> wrq)
        {
            return Task.Run(() =>
            {
                var from = new IPEndPoint(IPAddress.Any, 0);
                byte[] r = listen.Receive(ref from);
                Assert.Equal(2, r[1]);
                wrq(Encoding.ASCII.GetString(r, 2, r.Length - 2));
                using (var tid = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                {
                    tid.Client.ReceiveTimeout = 5000;
                    if (refuse)
                    {
                        byte[] err = { 0, 5, 0, 3, (byte)'f', (byte)'u', (byte)'l', (byte)'l', 0 };
                        tid.Send(err, err.Length, from);
                        return null;
                    }
                    var got = new MemoryStream();
                    ushort block = 0;
                    while (true)
                    {
                        tid.Send(new byte[] { 0, 4, (byte)(block >> 8), (byte)block }, 4, from);
                        if (block > 0 && r.Length < 4 + 512) return got.ToArray();
                        r = tid.Receive(ref from);
                        Assert.Equal(3, r[1]);
                        Assert.Equal((ushort)(block + 1), (ushort)((r[2] << 8) | r[3]));
                        block++;
                        got.Write(r, 4, r.Length - 4);
                    }
                }
            });
        }

        [Fact]
        public async Task TftpPutSendsTheWiFiFirmwareInBlocks()
        {
            string fw = Path.Combine(dir, "wifi.bin");
            // 1024 bytes: two full blocks and the empty block that ends the transfer.
            byte[] body = Enumerable.Range(0, 1024).Select(i => (byte)(i * 7)).ToArray();
            File.WriteAllBytes(fw, body);
            using (var listen = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                string req = null;
                var server = TftpReceiver(listen, false, s => req = s);
                Assert.True(FwTransfer.TftpPut("127.0.0.1", ((IPEndPoint)listen.Client.LocalEndPoint).Port, fw));
                Assert.Equal(body, await server);
                Assert.Equal("wifi.bin\0octet\0", req);
            }
        }

        [Fact]
        public async Task TftpPutFailsOnAnErrorPacket()
        {
            string fw = Path.Combine(dir, "wifi.bin");
            File.WriteAllBytes(fw, new byte[100]);
            using (var listen = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                var server = TftpReceiver(listen, true, s => { });
                var sw = Stopwatch.StartNew();
                Assert.False(FwTransfer.TftpPut("127.0.0.1", ((IPEndPoint)listen.Client.LocalEndPoint).Port, fw));
                // at once, not after the retries of an unanswered block
                Assert.True(sw.ElapsedMilliseconds < 1500);
                await server;
            }
        }
    }
}
