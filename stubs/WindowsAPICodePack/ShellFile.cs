// Stands in for the Windows API Code Pack (Microsoft.WindowsAPICodePack.Shell), which is not
// served. Only what FenvaTor, BravoLor, UiLocal and UiRemote call is here: ShellFile.FromFilePath(path)
// .Properties.System.Video.FrameRate/FrameWidth/FrameHeight and .Media.Duration, read from the AVI
// headers by the MetadataExtractor package instead of the Windows shell property store.
// Units as the shell gives them: FrameRate in frames per 1000 s, Duration in 100-ns ticks.
using System;
using System.IO;
using System.Linq;
using MetadataExtractor;
using MetadataExtractor.Formats.Avi;
using Microsoft.WindowsAPICodePack.Shell.PropertySystem;

namespace Microsoft.WindowsAPICodePack.Shell
{
    public abstract class ShellObject : IDisposable
    {
        public ShellProperties Properties { get; protected set; }

        public void Dispose()
        {
        }
    }

    public class ShellFile : ShellObject
    {
        public static ShellFile FromFilePath(string path)
        {
            // As the shell: a missing file throws, a file without AVI headers gives empty values.
            AviDirectory avi = null;
            try
            {
                avi = AviMetadataReader.ReadMetadata(path).OfType<AviDirectory>().FirstOrDefault();
            }
            catch (Exception) when (File.Exists(path))
            {
            }
            return new ShellFile { Properties = new ShellProperties(avi) };
        }
    }
}

namespace Microsoft.WindowsAPICodePack.Shell.PropertySystem
{
    public class ShellProperty<T>
    {
        public T Value { get; }

        internal ShellProperty(T value)
        {
            Value = value;
        }
    }

    public class ShellProperties
    {
        public PropertySystem System { get; }

        internal ShellProperties(AviDirectory avi)
        {
            System = new PropertySystem(avi);
        }

        public class PropertySystem
        {
            public PropertySystemVideo Video { get; }
            public PropertySystemMedia Media { get; }

            internal PropertySystem(AviDirectory avi)
            {
                Video = new PropertySystemVideo(avi);
                Media = new PropertySystemMedia(avi);
            }
        }
    }

    public class PropertySystemVideo
    {
        public ShellProperty<uint?> FrameRate { get; }
        public ShellProperty<uint?> FrameWidth { get; }
        public ShellProperty<uint?> FrameHeight { get; }

        internal PropertySystemVideo(AviDirectory avi)
        {
            float fps = 0;
            int w = 0, h = 0;
            FrameRate = new ShellProperty<uint?>(avi != null && avi.TryGetSingle(AviDirectory.TagFramesPerSecond, out fps) ? (uint?)Math.Round(fps * 1000) : null);
            FrameWidth = new ShellProperty<uint?>(avi != null && avi.TryGetInt32(AviDirectory.TagWidth, out w) ? (uint?)w : null);
            FrameHeight = new ShellProperty<uint?>(avi != null && avi.TryGetInt32(AviDirectory.TagHeight, out h) ? (uint?)h : null);
        }
    }

    public class PropertySystemMedia
    {
        public ShellProperty<ulong?> Duration { get; }

        internal PropertySystemMedia(AviDirectory avi)
        {
            // MetadataExtractor gives the duration as "hh:mm:ss" (whole seconds).
            TimeSpan d;
            string s = avi?.GetString(AviDirectory.TagDuration);
            Duration = new ShellProperty<ulong?>(s != null && TimeSpan.TryParse(s, out d) ? (ulong?)d.Ticks : null);
        }
    }
}

// Namespaces the callers import without using any of their types.
namespace Microsoft.WindowsAPICodePack.Dialogs
{
    internal static class NamespaceMarker
    {
    }
}

namespace Microsoft.WindowsAPICodePack.Taskbar
{
    internal static class NamespaceMarker
    {
    }
}
