/*
 * Runs as the setup custom action that prepares Windows for the FenvaTor programs under the
 * install folder. Install builds every program path from the "targetdir" parameter and replaces
 * firewall rules for those programs. On newer Windows it also resets files in the AppData folder,
 * replaces the StCmd and SxCmd scheduled tasks, sets a shell icon registry value and records which
 * Visual C++ runtime platform to install in VcRedist.txt. Uninstall runs on its own instance,
 * builds the same paths again and deletes Startup-folder shortcuts that point at either FenvaTor
 * executable. Install calls base.Install only after all of its own steps succeed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Management;

using Microsoft.Win32;
using System.Text;


using Microsoft.Win32.TaskScheduler;

using Shell32;

namespace Install
{
    [RunInstaller(true)]
    public class Installer : System.Configuration.Install.Installer
    {
        /// <summary>
        /// Install directory taken from the "targetdir" context parameter; every other path below
        /// is built from it by dropping its last character.
        /// </summary>
        string targetDir = null;
        /// <summary>
        /// Set from Environment.UserName in Install and used only in the debug log.
        /// </summary>
        string userName = null;
        /// <summary>
        /// Full path of v2\FenvaTor.exe. Both Install and Uninstall set it before use, because each
        /// runs on a separate instance.
        /// </summary>
        string targetExe = null;
        /// <summary>
        /// Full path of FenvaTor2.exe in the install directory itself, not in v2.
        /// </summary>
        string targetExe2 = null;
        /// <summary>
        /// Full path of v2\STNet.exe, used for the STNet firewall rules.
        /// </summary>
        string targetNet = null;
        /// <summary>
        /// Full path of StRunExe.exe, used for the StRunExe firewall rules.
        /// </summary>
        string structLinker = null;

        /// <summary>
        /// OS version captured at the start of Install and read by both version checks there.
        /// </summary>
        OperatingSystem OS;

        // version 체크
        private bool IsWinOSVer()
        {

            // Same test as the inline checks in Install: NT platform with a version above 5.1. For
            // example, 5.1 gives false, while 5.2 and 6.0 give true.
            OperatingSystem OperatingSys = System.Environment.OSVersion;

            return ((OperatingSys.Platform == System.PlatformID.Win32NT) &&
              ((OperatingSys.Version.Major > 5) ||
              ((OperatingSys.Version.Major == 5) && (OperatingSys.Version.Minor > 1))));
        }


        // 32/64bit 체크
        private bool DetectIf64bit()
        {
            // Stays false unless some processor reports a 64-bit address width.
            bool bReturn;
            ObjectQuery objectQuery;
            ManagementScope managementScope;
            ConnectionOptions connectionOptions = new ConnectionOptions();

            connectionOptions.Username = "";
            connectionOptions.Password = "";
            connectionOptions.Authentication = AuthenticationLevel.Default;

            // Connects to the local machine's root\cimv2 namespace. The ConnectionOptions built
            // above are never attached to this scope.
            managementScope = new ManagementScope();
            managementScope.Path = new ManagementPath(@"\\.\root\cimv2");
            managementScope.Connect();

            objectQuery = new ObjectQuery("SELECT * FROM Win32_Processor");
            ManagementObjectSearcher mos = new ManagementObjectSearcher(managementScope, objectQuery);

            bReturn = false;
            foreach (ManagementObject caption in mos.Get())
            {
                // AddressWidth comes back as an object, so it is compared as trimmed text. The
                // first processor reporting "64" ends the loop.
                if (caption.GetPropertyValue("AddressWidth").ToString().Trim() == "64")
                {
                    bReturn = true;
                    break;
                }
            }

            return bReturn;
        }

        private static string GetDomainName()
        {
            // Each Win32_ComputerSystem row carries a PartOfDomain flag and a Domain name.
            var query = new SelectQuery("Win32_ComputerSystem");

            using (var searcher = new ManagementObjectSearcher(query))
            {
                foreach (ManagementObject envVar in searcher.Get())
                {
                    // The cast assumes PartOfDomain is a boolean. The first row that is in a
                    // domain supplies the result.
                    if ((bool)envVar["partofdomain"])
                        return envVar["domain"].ToString();
                }
            }

            // Reached when no row reports domain membership or the query returns no rows.
            return null;
        }

        /// <summary>
        /// Adds no behaviour and only passes the saved state to the base installer.
        /// </summary>
        protected override void OnAfterInstall(System.Collections.IDictionary savedState)
        {
            base.OnAfterInstall(savedState);
        }

        /// <summary>
        /// Uses the Shell32 COM API to resolve a .lnk file to its target path. Uninstall compares
        /// that path with the installed executables.
        /// </summary>
        public string GetShortcutTargetFile(string shortcutFilename)
        {
            string pathOnly = System.IO.Path.GetDirectoryName(shortcutFilename);
            string filenameOnly = System.IO.Path.GetFileName(shortcutFilename);

            Shell32.Shell shell = new Shell32.ShellClass();

            // The shell namespace is opened on the folder, and ParseName then looks up the file
            // inside it by its bare name.
            Shell32.Folder folder = shell.NameSpace((object)pathOnly);
            Shell32.FolderItem folderItem = folder.ParseName(filenameOnly);

            if (folderItem != null)
            {
                // GetLink is cast to ShellLinkObject, so the item is expected to be a shortcut.
                // Its Path is the target the shortcut opens.
                Shell32.ShellLinkObject link = (Shell32.ShellLinkObject)folderItem.GetLink;
                return link.Path;
            }

            // An empty result cannot end with either executable path, so Uninstall keeps that
            // shortcut.
            return string.Empty;    // Not found
        }


        /// <summary>
        /// Deletes every .lnk in the current user's Startup folder whose target ends with either
        /// FenvaTor executable path, then hands over to the base uninstaller.
        /// </summary>
        public override void Uninstall(IDictionary mySavedState)
        {

            // With no saved state, the method only writes a debug log line and skips
            // base.Uninstall, so nothing is removed.
            if (mySavedState == null)
            {
                Debugger.Log(0, null, "@@@@@@ Uninstallation Error ! @@@\n");
            }
            else
            {
                //startup 폴더로 최초 설정 // startup 폴더 읽어오기
                // Uninstall runs on a new instance: the paths Install set are built again here.
                targetDir = Context.Parameters["targetdir"];
                // Uses the same rule as Install: drop the last character of targetdir and append
                // the relative name, so the paths compare equal to the targets the shortcuts were
                // made for.
                targetExe = targetDir.Substring(0, targetDir.Length - 1) + "v2\\FenvaTor.exe";
                targetExe2 = targetDir.Substring(0, targetDir.Length - 1) + "FenvaTor2.exe";
                string stp_path = Environment.GetFolderPath(Environment.SpecialFolder.Startup);
                DirectoryInfo stp_info = new DirectoryInfo(stp_path);
                // Only the top level of the Startup folder is searched, and only files ending in
                // .lnk.
                FileInfo[] lnk_ = stp_info.GetFiles("*.lnk");

                Debugger.Log(0, null, "@@@@X@ " + lnk_.ToString() + " ! @@@\n");

                foreach (var v in lnk_)
                {
                    var stp_lnkTargetPath = GetShortcutTargetFile(v.FullName);
                    // EndsWith ignores case, so a target written with different letter case still
                    // matches.
                    if (stp_lnkTargetPath.EndsWith(targetExe, StringComparison.InvariantCultureIgnoreCase))
                        File.Delete(v.FullName);
                    // Both checks can hit the same shortcut. File.Delete does not throw when the
                    // file is already gone, so a second delete is harmless.
                    if (stp_lnkTargetPath.EndsWith(targetExe2, StringComparison.InvariantCultureIgnoreCase))
                        File.Delete(v.FullName);
                }

                // Runs only after the shortcuts are handled, on the non-null branch.
                base.Uninstall(mySavedState);
            }
        }

        /// <summary>
        /// Selects the dependency key names treated as Visual C++ runtime entries. The first two
        /// compare only 13 characters, so any name starting with "VC,redist.x86" or "VC,redist.x64"
        /// matches. The two bundle names must match in full, using the culture comparison, which is
        /// case-sensitive.
        /// </summary>
        private static bool IsVcRedistKey(string keyName)
        {
            // For example, "VC,redist.x64,amd64,14.29,bundle" matches because its first 13
            // characters are "VC,redist.x64". "VC,redist.arm64" fails at the 11th character.
            return string.Compare("VC,redist.x86,x86,14.1", 0, keyName, 0, 13) == 0
                || string.Compare("VC,redist.x64,amd64,14.", 0, keyName, 0, 13) == 0
                || string.Compare(",,amd64,14.0,bundle", keyName) == 0
                || string.Compare(",,x86,14.0,bundle", keyName) == 0;
        }

        /// <summary>
        /// Opens the file in append mode with UTF-16 encoding, so every call adds the platform text
        /// after any earlier text with no separator. Two calls leave "x86x64".
        /// </summary>
        private static void WriteVcRedist(string path, string platform)
        {
            StreamWriter writer = new StreamWriter(path, true, Encoding.Unicode);
            writer.Write(platform);
            writer.Flush();
            writer.Close();
        }

        /// <summary>
        /// Steps run in a fixed order: build paths, replace firewall rules, then on newer Windows
        /// reset AppData files, replace scheduled tasks, set the icon value and check the VC
        /// runtime. base.Install is called last, so an exception in any earlier step means it is
        /// never reached.
        /// </summary>
        public override void Install(System.Collections.IDictionary savedState)
        {
            // The path building below requires this parameter to be present and non-empty.
            targetDir = Context.Parameters["targetdir"];
            Debugger.Log(0, null, "@@@@ targetDir: " + targetDir + " @@@\n");

            userName = Environment.UserName;
            Debugger.Log(0, null, "@@@@ userName1: " + userName + " @@@\n");

            // Each path drops the last character of targetdir and appends a relative name. For
            // example, a targetdir of "C:\P\\" gives "C:\P\v2\FenvaTor.exe". A null targetdir
            // throws NullReferenceException and an empty one throws ArgumentOutOfRangeException.
            targetExe = targetDir.Substring(0, targetDir.Length - 1) + "v2\\FenvaTor.exe";
            // Both STNet.exe and FenvaTor.exe sit in the v2 subfolder. FenvaTor2.exe, StRunExe.exe
            // and StCmd.exe sit directly in the install folder.
            targetNet = targetDir.Substring(0, targetDir.Length - 1) + "v2\\STNet.exe";
            targetExe2 = targetDir.Substring(0, targetDir.Length - 1) + "FenvaTor2.exe";
            structLinker = targetDir.Substring(0, targetDir.Length - 1) + "StRunExe.exe";
            var strCmdExe = targetDir.Substring(0, targetDir.Length - 1) + "StCmd.exe";
            // These two paths are local because they are used only as the scheduled task actions
            // further down.
            var sxCmdExe = targetDir.Substring(0, targetDir.Length - 1) + "v2\\SxCmd.exe";


            Debugger.Log(0, null, "@@@@ " + targetExe + " @@@\n");

            // Holds netsh output only in the older-Windows branch. The newer-Windows branch leaves
            // the value unused.
            string text = "test";

            OS = Environment.OSVersion;

            // Newer Windows gets netsh advfirewall rules, and older versions fall back to the
            // legacy "netsh firewall" allowed-program list.
            if ((OS.Platform == PlatformID.Win32NT) && ((OS.Version.Major > 5) || ((OS.Version.Major == 5) && (OS.Version.Minor > 1))))
            {

                // Each block below starts cmd.exe (found through ComSpec) hidden, with
                // UseShellExecute off so its standard output can be redirected.
                using (Process AddExe = new Process())
                {
                    AddExe.StartInfo.Verb = "runas";
                    AddExe.StartInfo.CreateNoWindow = true;
                    AddExe.StartInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");
                    // Rules are deleted by name before they are added again, so a repeat install
                    // does not stack duplicate rules with the same name.
                    AddExe.StartInfo.Arguments = string.Format("/c netsh advfirewall firewall delete rule name =\"FenvaTor2\"");
                    AddExe.StartInfo.RedirectStandardOutput = true;
                    AddExe.StartInfo.UseShellExecute = false;
                    AddExe.Start();
                    // Waiting makes each delete finish before the next netsh call starts, and
                    // before the add commands that follow.
                    AddExe.WaitForExit();
                }

                using (Process AddExe = new Process())
                {
                    AddExe.StartInfo.Verb = "runas";
                    AddExe.StartInfo.CreateNoWindow = true;
                    AddExe.StartInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");
                    // A lower-case spelling of the same rule name is deleted too.
                    AddExe.StartInfo.Arguments = string.Format("/c netsh advfirewall firewall delete rule name =\"fenvator2\"");
                    AddExe.StartInfo.RedirectStandardOutput = true;
                    AddExe.StartInfo.UseShellExecute = false;
                    AddExe.Start();
                    AddExe.WaitForExit();
                }

                using (Process AddExe = new Process())
                {
                    AddExe.StartInfo.Verb = "runas";
                    AddExe.StartInfo.CreateNoWindow = true;
                    AddExe.StartInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");
                    AddExe.StartInfo.Arguments = string.Format("/c netsh advfirewall firewall delete rule name =\"FenvaTor\"");
                    AddExe.StartInfo.RedirectStandardOutput = true;
                    AddExe.StartInfo.UseShellExecute = false;
                    AddExe.Start();
                    AddExe.WaitForExit();
                }

                using (Process AddExe = new Process())
                {
                    AddExe.StartInfo.Verb = "runas";
                    AddExe.StartInfo.CreateNoWindow = true;
                    AddExe.StartInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");
                    AddExe.StartInfo.Arguments = string.Format("/c netsh advfirewall firewall delete rule name =\"fenvator\"");
                    AddExe.StartInfo.RedirectStandardOutput = true;
                    AddExe.StartInfo.UseShellExecute = false;
                    AddExe.Start();
                    AddExe.WaitForExit();
                }

                using (Process AddExe = new Process())
                {
                    AddExe.StartInfo.Verb = "runas";
                    AddExe.StartInfo.CreateNoWindow = true;
                    AddExe.StartInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");
                    // Six rule names are cleared in total, covering both spellings of FenvaTor and
                    // FenvaTor2 plus StRunExe and STNet.
                    AddExe.StartInfo.Arguments = string.Format("/c netsh advfirewall firewall delete rule name =\"StRunExe\"");
                    AddExe.StartInfo.RedirectStandardOutput = true;
                    AddExe.StartInfo.UseShellExecute = false;
                    AddExe.Start();
                    AddExe.WaitForExit();
                }

                using (Process AddExe = new Process())
                {
                    AddExe.StartInfo.Verb = "runas";
                    AddExe.StartInfo.CreateNoWindow = true;
                    AddExe.StartInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");
                    AddExe.StartInfo.Arguments = string.Format("/c netsh advfirewall firewall delete rule name =\"STNet\"");
                    AddExe.StartInfo.RedirectStandardOutput = true;
                    AddExe.StartInfo.UseShellExecute = false;
                    AddExe.Start();
                    AddExe.WaitForExit();
                }

                using (Process AddExe = new Process())
                {
                    AddExe.StartInfo.Verb = "runas";
                    AddExe.StartInfo.CreateNoWindow = true;
                    AddExe.StartInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");
                    // Adds an outbound allow rule that is bound to the full program path on every
                    // interface. The {0} value is quoted, so paths containing spaces still work.
                    AddExe.StartInfo.Arguments = string.Format("/c netsh advfirewall firewall add rule name=\"FenvaTor\" dir=out interface=any action=allow program=\"{0}\" enable=yes", targetExe);
                    AddExe.StartInfo.RedirectStandardOutput = true;
                    AddExe.StartInfo.UseShellExecute = false;
                    AddExe.Start();
                    // ReadToEnd blocks until cmd closes its output, so each add finishes before
                    // the next one starts even without WaitForExit.
                    Debugger.Log(0, null, "@@@@   " + AddExe.StandardOutput.ReadToEnd() + "    @@@\n");
                }

                using (Process AddExe = new Process())
                {
                    AddExe.StartInfo.Verb = "runas";
                    AddExe.StartInfo.CreateNoWindow = true;
                    AddExe.StartInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");
                    AddExe.StartInfo.Arguments = string.Format("/c netsh advfirewall firewall add rule name=\"FenvaTor2\" dir=out interface=any action=allow program=\"{0}\" enable=yes", targetExe2);
                    AddExe.StartInfo.RedirectStandardOutput = true;
                    AddExe.StartInfo.UseShellExecute = false;
                    AddExe.Start();
                    Debugger.Log(0, null, "@@@@   " + AddExe.StandardOutput.ReadToEnd() + "    @@@\n");
                }

                using (Process AddExe = new Process())
                {
                    AddExe.StartInfo.Verb = "runas";
                    AddExe.StartInfo.CreateNoWindow = true;
                    AddExe.StartInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");
                    // StRunExe gets only this outbound rule. Inbound rules below are added for
                    // FenvaTor, FenvaTor2 and STNet only.
                    AddExe.StartInfo.Arguments = string.Format("/c netsh advfirewall firewall add rule name=\"StRunExe\" dir=out interface=any action=allow program=\"{0}\" enable=yes", structLinker);
                    AddExe.StartInfo.RedirectStandardOutput = true;
                    AddExe.StartInfo.UseShellExecute = false;
                    AddExe.Start();
                    Debugger.Log(0, null, "@@@@   " + AddExe.StandardOutput.ReadToEnd() + "    @@@\n");
                }

                using (Process AddExe = new Process())
                {
                    AddExe.StartInfo.Verb = "runas";
                    AddExe.StartInfo.CreateNoWindow = true;
                    AddExe.StartInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");
                    AddExe.StartInfo.Arguments = string.Format("/c netsh advfirewall firewall add rule name=\"STNet\" dir=out interface=any action=allow program=\"{0}\" enable=yes", targetNet);
                    AddExe.StartInfo.RedirectStandardOutput = true;
                    AddExe.StartInfo.UseShellExecute = false;
                    AddExe.Start();
                    Debugger.Log(0, null, "@@@@   " + AddExe.StandardOutput.ReadToEnd() + "    @@@\n");
                }

                using (Process AddExe = new Process())
                {
                    AddExe.StartInfo.Verb = "runas";
                    AddExe.StartInfo.CreateNoWindow = true;
                    AddExe.StartInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");
                    // Inbound rules reuse the outbound rule names. Netsh keeps rules with the same
                    // name as separate entries, one per direction.
                    AddExe.StartInfo.Arguments = string.Format("/c netsh advfirewall firewall add rule name=\"FenvaTor\" dir=in interface=any action=allow program=\"{0}\" enable=yes", targetExe);
                    AddExe.StartInfo.RedirectStandardOutput = true;
                    AddExe.StartInfo.UseShellExecute = false;
                    AddExe.Start();
                    Debugger.Log(0, null, "@@@@   " + AddExe.StandardOutput.ReadToEnd() + "    @@@\n");
                }

                using (Process AddExe = new Process())
                {
                    AddExe.StartInfo.Verb = "runas";
                    AddExe.StartInfo.CreateNoWindow = true;
                    AddExe.StartInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");
                    AddExe.StartInfo.Arguments = string.Format("/c netsh advfirewall firewall add rule name=\"FenvaTor2\" dir=in interface=any action=allow program=\"{0}\" enable=yes", targetExe2);
                    AddExe.StartInfo.RedirectStandardOutput = true;
                    AddExe.StartInfo.UseShellExecute = false;
                    AddExe.Start();
                    Debugger.Log(0, null, "@@@@   " + AddExe.StandardOutput.ReadToEnd() + "    @@@\n");
                }

                using (Process AddExe = new Process())
                {
                    AddExe.StartInfo.Verb = "runas";
                    AddExe.StartInfo.CreateNoWindow = true;
                    AddExe.StartInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");
                    AddExe.StartInfo.Arguments = string.Format("/c netsh advfirewall firewall add rule name=\"STNet\" dir=in interface=any action=allow program=\"{0}\" enable=yes", targetNet);
                    AddExe.StartInfo.RedirectStandardOutput = true;
                    AddExe.StartInfo.UseShellExecute = false;
                    AddExe.Start();
                    Debugger.Log(0, null, "@@@@   " + AddExe.StandardOutput.ReadToEnd() + "    @@@\n");
                }
            }
            else
            {
                using (Process AddExe = new Process())
                {
                    AddExe.StartInfo.CreateNoWindow = true;
                    AddExe.StartInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");
                    // Lists the programs already allowed by the legacy firewall, so the adds below
                    // can be skipped.
                    AddExe.StartInfo.Arguments = string.Format("/c netsh firewall show allowedprogram");
                    AddExe.StartInfo.RedirectStandardOutput = true;
                    AddExe.StartInfo.UseShellExecute = false;
                    AddExe.Start();
                    text = AddExe.StandardOutput.ReadToEnd();
                }

                // If any one of the three executable names appears anywhere in the listing, all
                // three adds are skipped. For example, output that mentions only StreetCam.exe
                // still skips them.
                if (!(text.Contains("StreetCam.exe") || text.Contains("FenvaTor.exe") || text.Contains("FenvaTor2.exe")))
                {
                    using (Process AddExe = new Process())
                    {
                        AddExe.StartInfo.Verb = "runas";
                        AddExe.StartInfo.CreateNoWindow = true;
                        AddExe.StartInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");
                        // The legacy syntax takes the program path, then a display name, then the
                        // enable mode.
                        AddExe.StartInfo.Arguments = string.Format("/c netsh firewall add allowedprogram \"{0}\" \"FenvaTor\" ENABLE", targetExe);
                        AddExe.StartInfo.RedirectStandardOutput = true;
                        AddExe.StartInfo.UseShellExecute = false;
                        AddExe.Start();
                        Debugger.Log(0, null, "@@@@   " + AddExe.StandardOutput.ReadToEnd() + "    @@@\n");
                    }

                    using (Process AddExe = new Process())
                    {
                        AddExe.StartInfo.Verb = "runas";
                        AddExe.StartInfo.CreateNoWindow = true;
                        AddExe.StartInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");
                        AddExe.StartInfo.Arguments = string.Format("/c netsh firewall add allowedprogram \"{0}\" \"FenvaTor2\" ENABLE", targetExe2);
                        AddExe.StartInfo.RedirectStandardOutput = true;
                        AddExe.StartInfo.UseShellExecute = false;
                        AddExe.Start();
                        Debugger.Log(0, null, "@@@@   " + AddExe.StandardOutput.ReadToEnd() + "    @@@\n");
                    }

                    using (Process AddExe = new Process())
                    {
                        AddExe.StartInfo.Verb = "runas";
                        AddExe.StartInfo.CreateNoWindow = true;
                        AddExe.StartInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");
                        AddExe.StartInfo.Arguments = string.Format("/c netsh firewall add allowedprogram \"{0}\" \"StRunExe\" ENABLE", structLinker);
                        AddExe.StartInfo.RedirectStandardOutput = true;
                        AddExe.StartInfo.UseShellExecute = false;
                        AddExe.Start();
                        Debugger.Log(0, null, "@@@@   " + AddExe.StandardOutput.ReadToEnd() + "    @@@\n");
                    }
                }

                using (Process AddExe = new Process())
                {
                    AddExe.StartInfo.CreateNoWindow = true;
                    AddExe.StartInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");
                    // Reads the allowed-program list again after the adds. The result is stored in
                    // text, and the code does not use it after this point.
                    AddExe.StartInfo.Arguments = string.Format("/c netsh firewall show allowedprogram");
                    AddExe.StartInfo.RedirectStandardOutput = true;
                    AddExe.StartInfo.UseShellExecute = false;
                    AddExe.Start();
                    text = AddExe.StandardOutput.ReadToEnd();
                }
            }

            // Same version condition as the firewall branch. Everything from here to the VC
            // runtime check runs only on newer Windows.
            if ((OS.Platform == PlatformID.Win32NT) && ((OS.Version.Major > 5) || ((OS.Version.Major == 5) && (OS.Version.Minor > 1))))
            {
                // Expands %AppData% for the account running the installer. If that folder does not
                // exist, the path is rebuilt from the ApplicationData special folder and created.
                string sPath = @Environment.ExpandEnvironmentVariables("%AppData%") + @"\FenvaTor";
                if (!Directory.Exists(sPath))
                {
                    sPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                        + @"\FenvaTor";
                    if (!Directory.Exists(sPath))
                        Directory.CreateDirectory(sPath);
                }

                var xml_path = sPath + @"\StCmd.xml";
                // Deleting and then recreating the file leaves StCmd.xml empty on every install.
                if (File.Exists(xml_path))
                    File.Delete(xml_path);

                if (!File.Exists(xml_path))
                    File.CreateText(xml_path).Close();

                // Settings.conf is only deleted here and not recreated in this method.
                var conf_path = sPath + @"\Settings.conf";
                if (File.Exists(conf_path))
                    File.Delete(conf_path);

                // The domain name is written only to the debug log, next to UserDomainName for
                // comparison.
                var domainName = GetDomainName();
                Debugger.Log(0, null, "@@@@  'GetDomainName func.' DomainName: " + domainName + "    @@@\n");
                Debugger.Log(0, null, "@@@@  System.Environment.UserDomainName: " + System.Environment.UserDomainName + "    @@@\n");

                using (Process AddExe = new Process())
                {
                    AddExe.StartInfo.Verb = "runas";
                    AddExe.StartInfo.CreateNoWindow = true;
                    AddExe.StartInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");
                    // /F removes the task without a prompt. If no task has this name, schtasks
                    // only reports an error in the output that gets logged.
                    AddExe.StartInfo.Arguments = "/c schtasks /delete /tn FenvaTor /F";
                    AddExe.StartInfo.RedirectStandardOutput = true;
                    AddExe.StartInfo.UseShellExecute = false;
                    AddExe.Start();
                    Debugger.Log(0, null, "@@@@[Install]: Delete FenvaTor " + AddExe.StandardOutput.ReadToEnd() + "    @@@\n");
                }

                using (Process AddExe = new Process())
                {
                    AddExe.StartInfo.Verb = "runas";
                    AddExe.StartInfo.CreateNoWindow = true;
                    AddExe.StartInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");
                    // Both STCmd and StCmd are deleted, so either spelling left by an earlier
                    // install is cleared before StCmd is registered again.
                    AddExe.StartInfo.Arguments = "/c schtasks /delete /tn STCmd /F";
                    AddExe.StartInfo.RedirectStandardOutput = true;
                    AddExe.StartInfo.UseShellExecute = false;
                    AddExe.Start();
                    Debugger.Log(0, null, "@@@@[Install]: Delete STCmd " + AddExe.StandardOutput.ReadToEnd() + "    @@@\n");
                }

                using (Process AddExe = new Process())
                {
                    AddExe.StartInfo.Verb = "runas";
                    AddExe.StartInfo.CreateNoWindow = true;
                    AddExe.StartInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");
                    AddExe.StartInfo.Arguments = "/c schtasks /delete /tn StCmd /F";
                    AddExe.StartInfo.RedirectStandardOutput = true;
                    AddExe.StartInfo.UseShellExecute = false;
                    AddExe.Start();
                    Debugger.Log(0, null, "@@@@[Install]: Delete StCmd " + AddExe.StandardOutput.ReadToEnd() + "    @@@\n");
                }

                using (Process AddExe = new Process())
                {
                    AddExe.StartInfo.Verb = "runas";
                    AddExe.StartInfo.CreateNoWindow = true;
                    AddExe.StartInfo.FileName = Environment.GetEnvironmentVariable("ComSpec");
                    AddExe.StartInfo.Arguments = "/c schtasks /delete /tn SxCmd /F";
                    AddExe.StartInfo.RedirectStandardOutput = true;
                    AddExe.StartInfo.UseShellExecute = false;
                    AddExe.Start();
                    Debugger.Log(0, null, "@@@@[Install]: Delete SxCmd " + AddExe.StandardOutput.ReadToEnd() + "    @@@\n");
                }

                //strcmd
                TaskDefinition td = Microsoft.Win32.TaskScheduler.TaskService.Instance.NewTask();
                // Creates a task that runs StCmd.exe with the highest privileges. No trigger is
                // added in this code, so the definition holds only the action.
                td.RegistrationInfo.Description = "StCmd";
                td.Principal.RunLevel = Microsoft.Win32.TaskScheduler.TaskRunLevel.Highest;
                td.Actions.Add(new ExecAction(strCmdExe, null, null));
                // The task is registered under the root folder with the name StCmd, which the
                // schtasks delete above has just cleared.
                TaskService.Instance.RootFolder.RegisterTaskDefinition(@"StCmd", td); // ADD TASK

                //sxcmd
                td = Microsoft.Win32.TaskScheduler.TaskService.Instance.NewTask();
                // Same setup as StCmd, with SxCmd.exe from the v2 folder as the action.
                td.RegistrationInfo.Description = "SxCmd";
                td.Principal.RunLevel = Microsoft.Win32.TaskScheduler.TaskRunLevel.Highest;
                td.Actions.Add(new ExecAction(sxCmdExe, null, null));
                TaskService.Instance.RootFolder.RegisterTaskDefinition(@"SxCmd", td); // ADD TASK

                //아이콘파일 경로 Set value
                var p_ico = @targetDir.Substring(0, targetDir.Length - 1) + "FenvaTor.ico";

                // The processor width chooses the registry view and key path checked here. In both
                // branches, the value itself is written by Registry.SetValue with the same
                // HKEY_LOCAL_MACHINE path string, and that call creates the key if it is missing.
                if (!DetectIf64bit())
                {
                    // On a 32-bit system the key is checked under the 32-bit view without
                    // Wow6432Node.
                    RegistryKey regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                    regKey = regKey.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Icons", true);

                    if (regKey == null)
                    {
                        regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                        regKey.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Icons");
                        // Writes a string value named "179" that holds the full path of
                        // FenvaTor.ico in the install folder.
                        Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Icons", "179", p_ico, RegistryValueKind.String);
                    }
                    else
                        Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Icons", "179", p_ico, RegistryValueKind.String);
                }
                else
                {
                    // On a 64-bit system the key under Wow6432Node is opened through the 64-bit
                    // view.
                    RegistryKey regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                    regKey = regKey.OpenSubKey(@"Software\Wow6432Node\Microsoft\Windows\CurrentVersion\Explorer\Shell Icons", true);

                    if (regKey == null)
                    {
                        regKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                        regKey.CreateSubKey(@"Software\Wow6432Node\Microsoft\Windows\CurrentVersion\Explorer\Shell Icons");
                        Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Icons", "179", p_ico, RegistryValueKind.String);
                    }
                    else
                        Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Icons", "179", p_ico, RegistryValueKind.String);
                }

                //Microsoft Visual C++ 2017 Redistributable (3c-x64)	x64	14.16.27034
                int bReturn = 0;
                // Any earlier VcRedist.txt is removed first, so the file only reflects this run. A
                // failed delete is ignored, and later writes then append to the old content.
                var vc_path = sPath + @"\VcRedist.txt";
                if (File.Exists(vc_path))
                {
                    try
                    {
                        File.Delete(vc_path);
                    }
                    catch
                    {
                    }
                }

                // First check: a dependency entry that counts as a VC runtime key and whose
                // version starts with 14.1 or higher sets bReturn to 1. The other checks are then
                // skipped.
                RegistryKey depKey = Registry.ClassesRoot.OpenSubKey(@"Installer\Dependencies", false);
                RegistryKey verKey;
                string version;
                if (depKey != null)
                {
                    foreach (string s in depKey.GetSubKeyNames())
                    {
                        if (string.IsNullOrEmpty(s) || !IsVcRedistKey(s))
                            continue;

                        verKey = depKey.OpenSubKey(s);
                        version = (string)verKey.GetValue("Version");
                        // Compares the first four characters of Version with "14.1". For example,
                        // "14.16.27034" gives "14.1", which is not greater, so it counts as
                        // installed. "14.0.24215" gives "14.0", which sorts below "14.1", so it is
                        // skipped.
                        if (!string.IsNullOrEmpty(version) && !(string.Compare("14.1", version.Substring(0, 4)) > 0))
                        {
                            bReturn = 1;
                            break;
                        }
                    }
                }

                // bReturn works as a flag: 0 means no suitable runtime has been found yet, 1 means
                // this run is settled.
                if (bReturn == 0)
                {
                    // Reads the VC 14.0 x86 runtime key. When it exists, the Wow6432Node keys in
                    // the else branch are not checked at all.
                    verKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\VisualStudio\14.0\VC\Runtimes\X86", false);
                    if (verKey != null)
                    {
                        version = (string)verKey.GetValue("Version");
                        if (!string.IsNullOrEmpty(version))
                        {
                            // Compares up to five characters with "v14.1". For example,
                            // "v14.0.24215" sorts below it, so "x86" is recorded. "v14.16.27034"
                            // gives "v14.1", which is equal, so nothing is written.
                            if (string.Compare("v14.1", 0, version, 0, 5) > 0)
                            {
                                if (!File.Exists(vc_path))
                                    File.CreateText(vc_path).Close();
                                WriteVcRedist(vc_path, "x86");
                            }
                            // Any non-empty version under this key settles the check, whether or
                            // not a platform was recorded. An empty version leaves bReturn at 0.
                            bReturn = 1;
                        }
                    }
                    else
                    {
                        // Reached only when the x86 key above is missing. Here the x64 key under
                        // Wow6432Node is tried first, and bReturn is set only when its version is
                        // older than v14.1.
                        verKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\VisualStudio\14.0\VC\Runtimes\x64", false);
                        if (verKey != null)
                        {
                            version = (string)verKey.GetValue("Version");
                            if (!string.IsNullOrEmpty(version) && string.Compare("v14.1", 0, version, 0, 5) > 0)
                            {
                                WriteVcRedist(vc_path, "x64");
                                bReturn = 1;
                            }
                        }
                        else
                        {
                            // Reached only when the Wow6432Node x64 key is missing as well.
                            verKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\VisualStudio\14.0\VC\Runtimes\x86", false);
                            if (verKey != null)
                            {
                                version = (string)verKey.GetValue("Version");
                                if (!string.IsNullOrEmpty(version) && string.Compare("v14.1", 0, version, 0, 5) > 0)
                                {
                                    WriteVcRedist(vc_path, "x86");
                                    bReturn = 1;
                                }
                            }
                        }
                    }

                    // Scans the dependency entries again, this time comparing up to four
                    // characters with the length-taking Compare overload, so a version shorter
                    // than four characters is compared as it is.
                    depKey = Registry.ClassesRoot.OpenSubKey(@"Installer\Dependencies", false);
                    if (depKey != null)
                    {
                        foreach (string s in depKey.GetSubKeyNames())
                        {
                            if (string.IsNullOrEmpty(s) || !IsVcRedistKey(s))
                                continue;

                            verKey = depKey.OpenSubKey(s);
                            version = (string)verKey.GetValue("Version");
                            if (!string.IsNullOrEmpty(version) && !(string.Compare("14.1", 0, version, 0, 4) > 0))
                            {
                                bReturn = 1;
                                break;
                            }
                        }
                    }

                    // If no check found anything, the platform reported by DetectIf64bit is
                    // appended, "x64" or "x86".
                    if (bReturn == 0)
                        WriteVcRedist(vc_path, DetectIf64bit() ? "x64" : "x86");
                }
            }

            // Calls the base installer only after every step above has returned without an
            // exception.
            base.Install(savedState);
        }
    }
}
