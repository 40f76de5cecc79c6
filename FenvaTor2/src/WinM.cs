namespace FenvaTor2
{
    /// <summary>
    /// WinM class - Contains message constants for window message handling.
    /// </summary>
    internal class WinM
    {
        // Live streaming messages
        public const uint MSG_LIVE_LMOSPRE = 0x0B000B20;
        /// <summary>
        /// Both ids have the same value, so a handler cannot tell them apart by id alone.
        /// </summary>
        public const uint MSG_LIVE_TABIN = 0x0B000B20;
    }
}
