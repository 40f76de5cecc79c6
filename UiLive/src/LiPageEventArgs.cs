using System;

namespace UiLive
{
    /// <summary>
    /// Carries one prompt command (m1Prompt's OK) to Main.ReceviedPmtPage.
    /// </summary>
    public class LiPageEventArgs : EventArgs
    {
        public PAGE_CMD_INFO PmtInfo { get; set; }
    }
}
