using PrilaVia;

namespace UiLive
{
    /// <summary>
    /// LiveSDK.dll message codes of the live page, taken from PrilaVia's MSG_LIVE_* family.
    /// </summary>
    public class Live
    {
        public enum MSG : uint
        {
            LIVE_RESIZE = Win.MSG_LIVE_RESIZE,          // page -> SDK: "w,h,x,y"
            LIVE_RESIZE_OK = Win.MSG_LIVE_UPDATEPOS,    // SDK -> page: "x,y" of the video window
            LIVE_SET_PGSN = Win.MSG_LIVE_CTRLTABID,     // SDK -> page: open the live settings page
        }
    }

    public class Native
    {
        public enum MSG : uint
        {
            MSG_EVO2LIVE = Win.MSG_LIVE_SNAPSHOT,       // page -> SDK: take the snapshot
            MSG_LIVE2EVO = Win.MSG_LIVE_SNAPEND,        // SDK -> page: snapshot file written
            MSG_PRESETPOINT = Win.MSG_LIVE_GETSIZE,     // SDK -> page: send the size again
        }
    }
}
