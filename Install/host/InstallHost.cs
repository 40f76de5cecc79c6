// Example host for Install.Installer: does the setup package's part, which Mono's installutil cannot
// (it never sets Context). Usage: mono InstallHost.exe <install folder>
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;

namespace InstallHost
{
    static class Program
    {
        static void Main(string[] args)
        {
            // The setup package passes /targetdir="[TARGETDIR]\". TARGETDIR ends in a separator, so the
            // value ends in one extra backslash, which the installer cuts off.
            string dir = args[0];
            if (!dir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                dir += Path.DirectorySeparatorChar;
            string[] commandLine = { "targetdir=" + dir + "\\" };
            IDictionary savedState = new Hashtable();

            var installer = new Install.Installer();
            installer.Context = new InstallContext(null, commandLine);
            installer.Install(savedState);
            Console.WriteLine("Install done");

            // Uninstall runs later in its own session, on a new instance, with the saved state.
            installer = new Install.Installer();
            installer.Context = new InstallContext(null, commandLine);
            installer.Uninstall(savedState);
            Console.WriteLine("Uninstall done");
        }
    }
}
