using System.Runtime.CompilerServices;

// FenvaTor2 puts its own LiveSDK message callback in front of the page's (cbLiMSG, CbMessage,
// CBLiveMSG), so the System tab hears the 03:x set replies; it sends its queries with SetMSG.
[assembly: InternalsVisibleTo("FenvaTor2")]
