using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;

namespace EvsaVan
{
    /// <summary>
    /// The firmware transfers of FwUpgrade, free of any window: the main-board firmware goes to the
    /// camera's FTP (anonymous, passive, binary, into sd0p1 as GarbeLix.FTP.UpLoadFile does), the
    /// Wi-Fi firmware to the Wi-Fi module's TFTP, which socket command 205 opens.
    /// </summary>
    public static class FwTransfer
    {
        public const int FtpPort = 1273;
        public const int TftpPort = 69;

        /// <summary>
        /// A main-board firmware is a gzip file that holds the update script: a tar with the entry
        /// do_sngl_update.sh at its root, or a single file whose text names do_sngl_update.
        /// </summary>
        public static bool IsFirmwareFile(string path)
        {
            if (!Path.GetExtension(path).Equals(".gz", StringComparison.OrdinalIgnoreCase)) return false;
            try
            {
                using (FileStream fs = File.OpenRead(path))
                {
                    if (fs.ReadByte() != 0x1F || fs.ReadByte() != 0x8B) return false;
                    fs.Position = 0;
                    using (GZipInputStream gz = new GZipInputStream(fs))
                    {
                        if (Path.GetExtension(Path.GetFileNameWithoutExtension(path)).Equals(".tar", StringComparison.OrdinalIgnoreCase))
                        {
                            using (TarInputStream tar = new TarInputStream(gz, Encoding.UTF8))
                            {
                                TarEntry entry;
                                while ((entry = tar.GetNextEntry()) != null)
                                    if (entry.Name.Equals("do_sngl_update.sh", StringComparison.OrdinalIgnoreCase)) return true;
                            }
                            return false;
                        }
                        using (StreamReader rs = new StreamReader(gz))
                        {
                            string strval;
                            while ((strval = rs.ReadLine()) != null)
                                if (strval.Contains("do_sngl_update")) return true;
                        }
                        return false;
                    }
                }
            }
            catch (SharpZipBaseException) { return false; }
            catch (IOException) { return false; }
        }

        /// <summary>
        /// Uploads localFile to ftp://host:port/sd0p1/&lt;file name&gt;. True when the server took it.
        /// </summary>
        public static bool FtpUpload(string host, int port, string localFile)
        {
            try
            {
                FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create("ftp://" + host + ":" + port + "/sd0p1/" + Path.GetFileName(localFile));
                ftpRequest.Method = WebRequestMethods.Ftp.UploadFile;
                ftpRequest.UseBinary = true;
                ftpRequest.UsePassive = true;
                ftpRequest.KeepAlive = false;
                ftpRequest.Proxy = null;
                ftpRequest.Timeout = 10000;
                ftpRequest.Credentials = new NetworkCredential("anonymous", "");
                using (FileStream fs = File.OpenRead(localFile))
                using (Stream rs = ftpRequest.GetRequestStream())
                    fs.CopyTo(rs);
                using (FtpWebResponse response = (FtpWebResponse)ftpRequest.GetResponse())
                    return response.StatusCode == FtpStatusCode.ClosingData || response.StatusCode == FtpStatusCode.FileActionOK;
            }
            catch (WebException) { return false; }
            catch (IOException) { return false; }
        }

        /// <summary>
        /// Writes localFile to the TFTP server at host:port (RFC 1350, octet mode, 512-byte blocks,
        /// the last one shorter, empty when the size is a multiple of 512). True when every block
        /// was acknowledged; false on an ERROR packet or when a block stays unanswered.
        /// </summary>
        public static bool TftpPut(string host, int port, string localFile)
        {
            byte[] data;
            try { data = File.ReadAllBytes(localFile); }
            catch (IOException) { return false; }

            byte[] name = Encoding.ASCII.GetBytes(Path.GetFileName(localFile));
            byte[] mode = Encoding.ASCII.GetBytes("octet");
            byte[] pkt = new byte[2 + name.Length + 1 + mode.Length + 1];
            pkt[1] = 2;                                         // WRQ
            Array.Copy(name, 0, pkt, 2, name.Length);
            Array.Copy(mode, 0, pkt, 3 + name.Length, mode.Length);

            using (UdpClient udp = new UdpClient(0))
            {
                udp.Client.ReceiveTimeout = 2000;
                IPEndPoint server = new IPEndPoint(IPAddress.Parse(host), port);
                IPEndPoint tid = null;                          // the server's port of this transfer
                ushort block = 0;
                int off = 0;
                bool last = false;
                while (true)
                {
                    if (!SendAndAck(udp, pkt, server, block, ref tid)) return false;
                    if (last) return true;
                    int n = Math.Min(512, data.Length - off);
                    block++;
                    pkt = new byte[4 + n];
                    pkt[1] = 3;                                 // DATA
                    pkt[2] = (byte)(block >> 8);
                    pkt[3] = (byte)block;
                    Array.Copy(data, off, pkt, 4, n);
                    off += n;
                    last = n < 512;
                }
            }
        }

        // Sends pkt, again after each timeout (5 tries), until the ACK of block comes back.
        private static bool SendAndAck(UdpClient udp, byte[] pkt, IPEndPoint server, ushort block, ref IPEndPoint tid)
        {
            for (int retry = 0; retry < 5; retry++)
            {
                udp.Send(pkt, pkt.Length, tid ?? server);
                try
                {
                    while (true)
                    {
                        IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                        byte[] r = udp.Receive(ref from);
                        if (tid != null && !from.Equals(tid)) continue;
                        if (r.Length >= 4 && r[1] == 5) return false;                               // ERROR
                        if (r.Length >= 4 && r[1] == 4 && ((r[2] << 8) | r[3]) == block) { tid = from; return true; }
                    }
                }
                catch (SocketException) { }
            }
            return false;
        }
    }
}
