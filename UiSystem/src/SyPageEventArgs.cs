/*
 * Carries a PAGE_CMD_INFO value as the payload of an EventArgs-based event.
 */
using System;

namespace UiSystem
{
    public class SyPageEventArgs : EventArgs
    {
        public PAGE_CMD_INFO PageInfo { get; set; }
    }
}
