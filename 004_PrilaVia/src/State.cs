namespace PrilaVia {
    /// <summary>
    /// Values 0 to 16 are sequential codes. From RmlstReady up, each value is a single bit from 32
    /// through 32768, with Exit as the top bit of the ushort.
    /// </summary>
    public enum State : ushort {
        idle = 0,
        MbFwUploadING = 1,
        SyLanguageCHG = 2,
        SyFilePathCHG = 3,
        SyVideoPwdCHG = 4,
        SyVideoChkBox = 5,
        SyDnFilePwdCHG = 6,
        SyDnFileChkBox = 7,
        SyTagPwdCHG = 8,
        SyTagChkBox = 9,
        SyWiTagPwdSCS = 10,
        MbFwUpdateEND = 11,
        LoSnapEND = 12,
        TopMost = 13,
        RmDnCutEnd = 14,
        LiSNCN = 15,
        RmCursorEvt = 16,
        RmlstReady = 32,
        RmlstError = 64,
        DialogFull = 128,
        TagVerifyed = 256,
        DnLog = 512,
        RmDlgPos = 1024,
        FtpMode = 2048,
        DnFileHoldPage = 4096,
        SC2IP = 8192,
        RootlstErr = 16384,
        Exit = 32768,
    }
}
