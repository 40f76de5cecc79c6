using System;
using System.Collections;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

namespace Tests
{
    // Sets the process-wide ComSpec variable: other tests that set ComSpec belong in this collection.
    [Collection("ComSpec")]
    public class InstallTests
    {
        static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "install-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        // Runs Install as the setup package's host does, with ComSpec naming a script that records
        // each call's arguments as one line and prints showOutput. Returns the recorded calls.
        static string[] RunInstall(string dir, string showOutput)
        {
            string log = Path.Combine(dir, "log"), script = Path.Combine(dir, "cmd.sh");
            File.WriteAllText(script, "#!/bin/sh\nprintf '%s|' \"$@\" >> '" + log + "'\necho >> '" + log + "'\necho '" + showOutput + "'\n");
            Process.Start("chmod", "+x " + script).WaitForExit();
            string old = Environment.GetEnvironmentVariable("ComSpec");
            Environment.SetEnvironmentVariable("ComSpec", script);
            try
            {
                var installer = new Install.Installer();
                installer.Context = new InstallContext(null, new[] { "targetdir=" + dir + "/app/\\" });
                installer.Install(new Hashtable());
            }
            finally { Environment.SetEnvironmentVariable("ComSpec", old); }
            return File.ReadAllLines(log);
        }

        [Fact]
        public void Install_AllowsProgramsAtPathsFromTargetdir()
        {
            string dir = NewDir(), app = dir + "/app/";
            string show = "/c|netsh|firewall|show|allowedprogram|";
            Assert.Equal(new[] {
                show,
                "/c|netsh|firewall|add|allowedprogram|" + app + "v2\\FenvaTor.exe|FenvaTor|ENABLE|",
                "/c|netsh|firewall|add|allowedprogram|" + app + "FenvaTor2.exe|FenvaTor2|ENABLE|",
                "/c|netsh|firewall|add|allowedprogram|" + app + "StRunExe.exe|StRunExe|ENABLE|",
                show }, RunInstall(dir, ""));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Install_AddsNothingWhenOneProgramIsAlreadyAllowed()
        {
            string dir = NewDir();
            Assert.Equal(2, RunInstall(dir, "C:\\P\\FenvaTor2.exe FenvaTor2 Enable").Length);
            Directory.Delete(dir, true);
        }

        // A shell link (MS-SHLLINK) with a LinkTargetIDList and a LinkInfo holding the local path.
        static byte[] Lnk(string target)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(0x4C);                                                      // HeaderSize
            w.Write(new Guid("00021401-0000-0000-C000-000000000046").ToByteArray());
            w.Write(0x03);                                                      // HasLinkTargetIDList | HasLinkInfo
            w.Write(new byte[0x4C - 24]);                                       // rest of the header
            w.Write((short)6); w.Write((short)4); w.Write((short)0x1F); w.Write((short)0); // IDList: one item, TerminalID
            byte[] path = Encoding.ASCII.GetBytes(target + "\0");
            int baseAt = 0x1C + 17;
            w.Write(baseAt + path.Length + 1); w.Write(0x1C); w.Write(1);       // LinkInfoSize, header size, VolumeIDAndLocalBasePath
            w.Write(0x1C); w.Write(baseAt); w.Write(0); w.Write(baseAt + path.Length); // VolumeID, LocalBasePath, network, suffix
            w.Write(17); w.Write(3); w.Write(0); w.Write(16); w.Write((byte)0); // VolumeID: fixed drive, empty label
            w.Write(path); w.Write((byte)0);                                    // LocalBasePath, empty CommonPathSuffix
            return ms.ToArray();
        }

        [Fact]
        public void GetShortcutTargetFile_ReadsTargetOfLink()
        {
            string dir = NewDir(), lnk = Path.Combine(dir, "FenvaTor.lnk");
            File.WriteAllBytes(lnk, Lnk("C:\\Program Files\\Cam\\v2\\FenvaTor.exe"));
            Assert.Equal("C:\\Program Files\\Cam\\v2\\FenvaTor.exe", new Install.Installer().GetShortcutTargetFile(lnk));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void GetShortcutTargetFile_MissingLinkGivesEmpty()
        {
            string dir = NewDir();
            Assert.Equal(string.Empty, new Install.Installer().GetShortcutTargetFile(Path.Combine(dir, "none.lnk")));
            Directory.Delete(dir, true);
        }
    }
}
