using System;
using System.Windows;

namespace EvsaVan
{
    /// <summary>
    /// Declares no members, so instances carry no data or behaviour.
    /// </summary>
    class StructDef
    {
    }

    /// <summary>
    /// Remote playback state that FenvaTor hands to the Rm* controls. SDfName holds the SD card
    /// list as records of 26 + nAffixesPos characters, "yy-MM-dd_HH-mm-ss_TTTT-LLL".
    /// </summary>
    public struct RMPB_OBJ
    {
        public IntPtr MainHandle;
        public string Language;                 // "US" English, anything else Japanese
        public ResourceDictionary dict;
        public string SDfName;
        public int nAffixesPos;                 // 0 or 3
        public string WantPlayfName;
        public string DnStartfName;
        public string DnEndfName;
        public string DnTotalH264;
        public string GpsInfo;
        public string NotOpenfName;
        public uint DnStartPos;
        public uint DnEndPos;
        public uint DnNowPos;
        public uint wH264NowPos;
        public uint fps;
        public uint frameCnt;
        public uint State;                      // bit flags, e.g. 0x100000 download password, 0x400000 downloading
        public byte Resolution;                 // 0, 1, 2
        public int RePlayCnt;
        public int CHKDnfINGCnt;
        public int DnfileCnt;
        public byte[] ImgBuf;
        public double w;
        public double h;
    }

    /// <summary>
    /// Host handle, strings and state of the system prompts.
    /// </summary>
    public struct SYS_OBJ
    {
        public IntPtr MainHandle;
        public ResourceDictionary dict;
        public string strLanguage;
        public uint State;
        public string VideoPwd;
    }

    /// <summary>
    /// SetFALPrompt input. State: 1 reboot notice, 2 already overwritten, 4 rebooting.
    /// </summary>
    public struct SET_FAL_OBJ
    {
        public IntPtr MainHandle;
        public string Language;
        public uint State;
        public ResourceDictionary dict;
    }
}
