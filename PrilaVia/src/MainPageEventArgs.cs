/*
 * Bundles status records, each a State code plus string data, into one EventArgs for handlers.
 */
using System;
namespace PrilaVia {
    public class MainPageEventArgs : EventArgs {
        public PAGE_INFO sysInfo { get; set; } 
        public RMPB_INFO rpbInfo { get; set; } 
        public PAGE_INFO loInfo { get; set; } 
        public PAGE_INFO liInfo { get; set; } 
    }

    public struct PAGE_INFO {
        public State code;
        public string data;
    }

    /// <summary>
    /// Same layout as PAGE_INFO, yet a distinct type, so the two are not interchangeable.
    /// </summary>
    public struct RMPB_INFO {
        public State code;
        public string data;
    }
}
