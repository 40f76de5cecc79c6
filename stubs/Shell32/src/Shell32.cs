// Stands in for Shell32, the COM type library of the Windows shell ("Microsoft Shell Controls And
// Automation", shell32.dll). It is not on NuGet and an SDK build on Linux cannot import it. Only the
// members Install.Installer.GetShortcutTargetFile calls are here. ShellLinkObject.Path reads the
// target path out of the .lnk file itself, per the Shell Link format (MS-SHLLINK): the LinkInfo
// LocalBasePath + CommonPathSuffix, else the StringData relative path.
using System;
using System.IO;
using System.Text;

namespace Shell32
{
    public interface Shell
    {
        Folder NameSpace(object vDir);
    }

    public class ShellClass : Shell
    {
        // null for a folder that cannot be opened, as the shell does.
        public virtual Folder NameSpace(object vDir)
        {
            string dir = vDir as string;
            return Directory.Exists(dir) ? new Folder(dir) : null;
        }
    }

    public class Folder
    {
        readonly string dir;
        internal Folder(string dir) { this.dir = dir; }

        // null when the file is not in this folder.
        public FolderItem ParseName(string bName)
        {
            string path = System.IO.Path.Combine(dir, bName);
            return File.Exists(path) ? new FolderItem(path) : null;
        }
    }

    public class FolderItem
    {
        readonly string path;
        internal FolderItem(string path) { this.path = path; }

        public object GetLink => new ShellLinkObject(path);
    }

    public class ShellLinkObject
    {
        readonly string lnk;
        internal ShellLinkObject(string lnk) { this.lnk = lnk; }

        public string Path
        {
            get
            {
                byte[] b = File.ReadAllBytes(lnk);
                if (b.Length < 0x4C || BitConverter.ToInt32(b, 0) != 0x4C)
                    throw new InvalidDataException("Not a shell link: " + lnk);
                int flags = BitConverter.ToInt32(b, 20);
                bool unicode = (flags & 0x80) != 0;
                int pos = 0x4C;
                if ((flags & 0x01) != 0)                        // HasLinkTargetIDList: skipped
                    pos += 2 + BitConverter.ToUInt16(b, pos);
                if ((flags & 0x02) != 0)                        // HasLinkInfo
                {
                    int headerSize = BitConverter.ToInt32(b, pos + 4);
                    if ((flags & 0x100) == 0 && (BitConverter.ToInt32(b, pos + 8) & 1) != 0)
                    {                                           // not ForceNoLinkInfo; VolumeIDAndLocalBasePath
                        if (headerSize >= 0x24)
                            return Str(b, pos + BitConverter.ToInt32(b, pos + 28), true)
                                 + Str(b, pos + BitConverter.ToInt32(b, pos + 32), true);
                        return Str(b, pos + BitConverter.ToInt32(b, pos + 16), false)
                             + Str(b, pos + BitConverter.ToInt32(b, pos + 24), false);
                    }
                    pos += BitConverter.ToInt32(b, pos);
                }
                if ((flags & 0x04) != 0)                        // HasName: skipped
                    pos += 2 + BitConverter.ToUInt16(b, pos) * (unicode ? 2 : 1);
                if ((flags & 0x08) == 0)                        // no HasRelativePath
                    return string.Empty;
                int count = BitConverter.ToUInt16(b, pos);
                string rel = unicode ? Encoding.Unicode.GetString(b, pos + 2, count * 2)
                                     : Encoding.Default.GetString(b, pos + 2, count);
                return System.IO.Path.GetFullPath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(lnk),
                    rel.Replace('\\', System.IO.Path.DirectorySeparatorChar)));
            }
        }

        // A NUL-terminated string in the system code page, or UTF-16.
        static string Str(byte[] b, int at, bool wide)
        {
            int end = at;
            if (wide)
            {
                while (b[end] != 0 || b[end + 1] != 0) end += 2;
                return Encoding.Unicode.GetString(b, at, end - at);
            }
            while (b[end] != 0) end++;
            return Encoding.Default.GetString(b, at, end - at);
        }
    }
}
