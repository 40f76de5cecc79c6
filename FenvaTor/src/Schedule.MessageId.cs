/*
 * Obtains a message number for the "MsgSchCB Data" string once, when the Schedule class's static
 * fields initialize, and keeps it for the window's use.
 */
using System.Windows;
using System.Windows.Controls;
using System.Net.Sockets;
using System.IO.Ports;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Windows.Threading;

namespace FenvaTor
{
    /// <summary>
    /// Schedule.xaml 的互動邏輯
    /// </summary>
    public partial class Schedule : System.Windows.Window
    {
        private static uint MSGSCH_DATA = NativeMethods.RegisterWindowMessage("MsgSchCB Data");        
    }
}
