using System;

namespace UiWiFi
{
    /// <summary>
    /// Argument type of Main.wiPr_cbDataOut, which only casts to it; PassPrompt closes itself and
    /// raises no event.
    /// </summary>
    public class WiPageEventArgs : EventArgs
    {
    }
}
