/*
 * Shared delimiter arrays for string splitting.
 */
namespace PrilaVia {
    //---字串分割用的分隔字元---
    public static class Separate {
        /// <summary>
        /// Also holds the NUL character, so a split breaks at '\0' as well as at commas.
        /// </summary>
        public static char[] comma = new char[] { ',', '\0' };
        public static char[] semicolon = new char[] { ';' };
        public static char[] colon = new char[] { ':' };
        public static char[] comma_semicolon = new char[] { ';', ',' };
        public static char[] under_line = new char[] { '_' };
        public static char[] dot = new char[] { '.' };
    }
}
