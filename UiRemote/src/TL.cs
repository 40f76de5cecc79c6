/*
 * Shared static state and message codes, plus a base-36 style counter step for short identifier
 * strings. Each message code's high byte marks its direction group (0x20, 0x21, 0x22, 0x24), and
 * its low bits hold a single flag bit. AddAffixes returns the next value after the first four
 * characters of its input.
 */
using static PrilaVia.UI;

namespace UiRemote
{
    static class TL
    {
        // Public Parameters
        public static string CutSFile;
        public static string CutEFile;
        public static int nStartId, nEndID;
        // Msg Define
        // From sdl to tl 
        public const uint MSG_SDL_VIDEOIN = 0x20000001;
        // From pageevent to tl
        public const uint MSG_TL_STOP = 0x21000002;
        public const uint MSG_TL_CAPTURE = 0x21000008;
        public const uint MSG_TL_OPENFILE = 0x21000010;
        public const uint MSG_TL_CLOSFILE = 0x21000020;
        public const uint MSG_TL_RESTFILE = 0x21000040;
        // From tl to pageevent 
        public const uint MSG_RET_STOP = 0x22000001;
        public const uint MSG_RET_CURSOR = 0x22000002;
        public const uint MSG_RET_UPDATEPOS = 0x22000004;
        public const uint MSG_RET_RESTFILE = 0x22000008;
        public const uint MSG_RET_SNAPSHOT = 0x22000010;
        public const uint MSG_RET_FRAMECNT = 0x22000020;
        // From pageevent to tl & from tl to pageevent
        public const uint MSG_RESIZE = 0x24000001;
        public const uint MSG_TABCTL = 0x24000002;
        public const uint MSG_CURSOR = 0x24000004;
        public const uint MSG_MOSPRESS = 0x24000008;
        public const uint MSG_CALENDAR = 0x24000010;
        public const uint MSG_GPSINFO = 0x24000020;
        public const uint MSG_TL_HIDE = 0x24000080;
        /// <summary>
        /// Treats characters 0–2 as digits of 0–9 then A–Z, increments character 2, and carries
        /// left on Z. Example: "0ZZ0" becomes "1000", and "ZZZ0" wraps to "0001" by setting
        /// character 3. The input needs at least four characters, or ToCharArray throws. Anything
        /// after the fourth character is dropped. A character outside 0–9 and A–Z, such as a
        /// lowercase letter, is left unchanged and stops the carry.
        /// </summary>
        public static string AddAffixes(string str)
        {
            string dest = null;
            char[] ch = str.ToCharArray(0, 4);
            if (ch[2] == '9') ch[2] = 'A';
            else if (ch[2] == 'Z')
            {
                ch[2] = '0';
                if (ch[1] == '9') ch[1] = 'A';
                else if (ch[1] == 'Z')
                {
                    ch[1] = '0';
                    if (ch[0] == '9') ch[0] = 'A';
                    else if (ch[0] == 'Z')
                    {
                        ch[0] = '0';
                        ch[3] = '1';
                    }
                    else if ((ch[0]>='0'&&ch[0]<'9')||(ch[0]>='A'&&ch[0]<'Z'))
                        ch[0] = (char)(ch[0] + 1);
                }
                else if ((ch[1] >= '0' && ch[1] < '9') || (ch[1] >= 'A' && ch[1] < 'Z'))
                    ch[1] = (char)(ch[1] + 1);
            }
            else if ((ch[2] >= '0' && ch[2] < '9') || (ch[2] >= 'A' && ch[2] < 'Z'))
                ch[2] = (char)(ch[2] + 1);
            dest = new string(ch);
            return dest;
        }
    }
}
