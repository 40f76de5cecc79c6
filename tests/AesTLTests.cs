using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using TalveNia;
using Xunit;

namespace Tests
{
    public class AesTLTests
    {
        const string Key = "24-05-01_10-00-00_0001-001";
        static readonly byte[] Plain = Encoding.ASCII.GetBytes("RIFF\0\0\0\0AVI LIST" + new string('x', 5000));

        // Test side of the format in AesTL.cs: AES-128-ECB/PKCS7 body keyed by the '#'-padded password,
        // then 84 bytes with the digits at scrambled offsets and 55 AA AA 55 at the end. The clip
        // tests of AES, RmAES and MediaModule make their protected clips with it too.
        internal static byte[] Protect(byte[] plain, string pwd)
        {
            using (var aes = Aes.Create())
            {
                aes.Mode = CipherMode.ECB;
                aes.Key = Encoding.ASCII.GetBytes(pwd.PadRight(16, '#'));
                var t = new byte[84];
                int[] pos = { 33, 47, 42, 37, 32, 36, 45, 34, 39, 38, 43, 41 };
                for (int i = 0; i < pwd.Length; i++) t[pos[i]] = (byte)pwd[i];
                t[80] = 0x55; t[81] = 0xAA; t[82] = 0xAA; t[83] = 0x55;
                return aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length).Concat(t).ToArray();
            }
        }

        static string WriteClip(string pwd)
        {
            string dir = Path.Combine(Path.GetTempPath(), "aestl-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, Key + ".avi"), Protect(Plain, pwd));
            return dir;
        }

        // As FenvaTor's ProcessAesLIB sends it.
        static void Send(AesTL lib, AesTL.StatusAES s, string strCmd)
        {
            AesTL.AES_CMD_INFO aes;
            aes.code = s;
            aes.strWord = strCmd;
            IntPtr aes_p = Marshal.AllocHGlobal(Marshal.SizeOf(aes));
            try { Marshal.StructureToPtr(aes, aes_p, false); lib.Command(aes_p); }
            finally { Marshal.FreeHGlobal(aes_p); }
        }

        [Fact]
        public void EcbDecrypt_NeedsPassword_WrongGivesRem3_RightGivesRem5AndRem1WithPlainClip()
        {
            string dir = WriteClip("246810");
            var got = new BlockingCollection<AesTL.AES_CMD_INFO>();
            var lib = new AesTL();
            lib.DataPushOut += (s, e) => got.Add(((AesTL.AesEventArgs)e).Data);
            lib.Initialize(dir);
            Func<AesTL.AES_CMD_INFO> next = () => { Assert.True(got.TryTake(out var r, 5000)); return r; };

            // The values are C2CMSG.MSG_C2C_REM1..REM11 in FenvaTor.
            Send(lib, AesTL.StatusAES.ecbDecrypt, Key);
            Assert.Equal(0x0A000004u, (uint)next().code);           // REM4: password needed
            Send(lib, AesTL.StatusAES.AesDecrypt, "135790");
            Assert.Equal(0x0A000003u, (uint)next().code);           // REM3: retry
            Assert.False(File.Exists(Path.Combine(dir, Key + ".h264")));
            Send(lib, AesTL.StatusAES.AesDecrypt, "246810");
            Assert.Equal(0x0A000005u, (uint)next().code);           // REM5: password OK
            var done = next();
            Assert.Equal(0x0A000001u, (uint)done.code);             // REM1: key decrypted
            Assert.Equal(Key, done.strWord);
            Assert.Equal(Plain, File.ReadAllBytes(Path.Combine(dir, Key + ".h264")));
            Send(lib, AesTL.StatusAES.Exit, null);
        }

        [Fact]
        public void SharedStatics_ReadTrailerPassword_DecryptOnlyWithIt()
        {
            string dir = WriteClip("12345678");
            string src = Path.Combine(dir, Key + ".avi"), dst = Path.Combine(dir, "out.avi");
            Assert.Equal("12345678", AesTL.ReadClipPassword(src));
            Assert.False(AesTL.DecryptClip(src, dst, "87654321"));
            Assert.False(File.Exists(dst));
            Assert.True(AesTL.DecryptClip(src, dst, "12345678"));
            Assert.Equal(Plain, File.ReadAllBytes(dst));
            Assert.Null(AesTL.ReadClipPassword(dst));                // a plain clip has no trailer
        }
    }
}
