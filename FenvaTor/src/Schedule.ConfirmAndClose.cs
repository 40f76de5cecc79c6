/*
 * Turns the Schedule window's current state into a text message and passes it to the main window
 * through a native SendMessage call. The confirm handler reads the MDTIME selection and writes it
 * into the shared StructVendor.G1.cmd4.posttime byte when it differs. It then joins a time value
 * with seven colon-separated groups of 24 hour cells, turning each cell's letter into a digit. The
 * close handler sends only a fixed marker. Both handlers fill a NativeMethods.MSGDATASTRUCT,
 * marshal it into unmanaged memory and send its address with message MSGSCH_DATA to the window
 * whose handle MainWindow.wndHelper holds. The receiver can tell the two apart only by the text
 * before the first colon.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

using System.Runtime.InteropServices;

namespace FenvaTor
{
    public partial class Schedule : Window
    {
        #region SEND MSG To Main Window

        /// <summary>
        /// Handles the confirm click and sends
        /// "SchConfirmBtn:&lt;time&gt;:&lt;SU&gt;:&lt;MO&gt;:&lt;TU&gt;:&lt;WE&gt;:&lt;TH&gt;:&lt;FR&gt;:&lt;SA&gt;".
        /// Each group lists the cells 00H through 23H in ascending order. The only state it changes
        /// is StructVendor.G1.cmd4.posttime; the hour cells are read, never written. Each click
        /// builds a new message from whatever the cells show at that moment, so two clicks with no
        /// edits in between send the same cell groups.
        /// </summary>
        private void SchConfirmBtn_Click(object sender, RoutedEventArgs e)
        {
            // A fresh struct on every click. Only Data and DataLen are set below; any other fields
            // of MSGDATASTRUCT keep their default values when the struct is marshalled.
            NativeMethods.MSGDATASTRUCT MsgStructData = new NativeMethods.MSGDATASTRUCT();
            // 5 is the time field sent whenever the combo selection matches the stored byte. The
            // block below replaces it only when the selection has changed.
            int tmp_int = 5;
            // SelectedIndex (int) is compared with posttime (byte) after the byte is widened, so
            // index 3 equals a stored 3. Worked case: stored 3 and index 3 skip the block and send
            // "SchConfirmBtn:5:...". Stored 3 and index 7 store 7 and send "SchConfirmBtn:7:...".
            if(!(MDTIME.SelectedIndex == StructVendor.G1.cmd4.posttime))
            {
                // Convert.ToByte throws OverflowException for any index outside 0 to 255,
                // including -1 when nothing is selected. In that case no message is built or sent.
                // The write goes to shared static state before the message is assembled, so it
                // stays in place even if a later step in this handler throws.
                StructVendor.G1.cmd4.posttime = Convert.ToByte(MDTIME.SelectedIndex);
                // Reads the value back from the byte just stored, so the time field always matches
                // what posttime now holds: one to three digits, never negative.
                tmp_int = StructVendor.G1.cmd4.posttime;
            }
            // For each cell, three Replace calls run in order: N to 0, then C to 1, then M to 2.
            // They insert only digits, so no replacement can feed a later one. Any other character
            // passes through unchanged, and content longer than one character makes its group
            // longer than 24. A cell whose Content is null throws NullReferenceException here.
            // Example: SU cells all "N" except SU08H "C" and SU09H "M" give
            // "000000001200000000000000". With one-letter cells and time 5, the length is 14 + 1 +
            // 1 + 7×24 + 6 = 190 characters.
            MsgStructData.Data = "SchConfirmBtn:" + tmp_int.ToString() + ":" 
                                + SchSU00H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSU01H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSU02H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSU03H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSU04H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSU05H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSU06H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSU07H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSU08H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSU09H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSU10H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSU11H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSU12H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSU13H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSU14H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSU15H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSU16H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSU17H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSU18H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSU19H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSU20H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSU21H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSU22H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSU23H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2") + ":"
                                + SchMO00H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchMO01H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchMO02H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchMO03H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchMO04H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchMO05H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchMO06H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchMO07H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchMO08H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchMO09H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchMO10H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchMO11H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchMO12H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchMO13H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchMO14H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchMO15H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchMO16H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchMO17H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchMO18H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchMO19H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchMO20H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchMO21H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchMO22H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchMO23H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2") + ":"
                                + SchTU00H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTU01H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTU02H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTU03H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTU04H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTU05H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTU06H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTU07H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTU08H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTU09H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTU10H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTU11H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTU12H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTU13H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTU14H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTU15H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTU16H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTU17H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTU18H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTU19H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTU20H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTU21H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTU22H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTU23H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2") + ":"
                                + SchWE00H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchWE01H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchWE02H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchWE03H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchWE04H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchWE05H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchWE06H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchWE07H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchWE08H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchWE09H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchWE10H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchWE11H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchWE12H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchWE13H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchWE14H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchWE15H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchWE16H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchWE17H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchWE18H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchWE19H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchWE20H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchWE21H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchWE22H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchWE23H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2") + ":"
                                + SchTH00H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTH01H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTH02H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTH03H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTH04H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTH05H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTH06H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTH07H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTH08H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTH09H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTH10H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTH11H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTH12H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTH13H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTH14H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTH15H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTH16H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTH17H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTH18H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTH19H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTH20H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTH21H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTH22H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchTH23H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2") + ":"
                                + SchFR00H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchFR01H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchFR02H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchFR03H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchFR04H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchFR05H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchFR06H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchFR07H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchFR08H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchFR09H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchFR10H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchFR11H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchFR12H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchFR13H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchFR14H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchFR15H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchFR16H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchFR17H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchFR18H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchFR19H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchFR20H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchFR21H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchFR22H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchFR23H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2") + ":"
                                + SchSA00H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSA01H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSA02H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSA03H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSA04H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSA05H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSA06H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSA07H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSA08H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSA09H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSA10H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSA11H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSA12H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSA13H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSA14H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSA15H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSA16H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSA17H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSA18H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSA19H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSA20H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSA21H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSA22H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2")
                                + SchSA23H.Content.ToString().Replace("N", "0").Replace("C", "1").Replace("M", "2");
                
            // DataLen is the string's character count, not a byte count. It is 190 in the example
            // above and 12 for the close message. It must be set after Data is final so that the
            // two agree when the receiver reads them.
            MsgStructData.DataLen = MsgStructData.Data.Length;

            //DATA SEND
            Int16 size = (Int16)Marshal.SizeOf(MsgStructData);

            // Marshal.SizeOf gives the unmanaged size implied by MSGDATASTRUCT's layout, not the
            // string length. The buffer is therefore the same size on every click whatever Data
            // holds. The Int16 value widens back to int for AllocHGlobal.
            IntPtr toAllocStruct = Marshal.AllocHGlobal(size);
            // fDeleteOld is false because the block comes straight from AllocHGlobal and holds no
            // earlier marshalled content. With true, the marshaller would try to release fields
            // read from uninitialized memory before copying.
            Marshal.StructureToPtr(MsgStructData, toAllocStruct, false);
            // SendMessage does not return until the target window procedure has handled
            // MSGSCH_DATA. The main window therefore reads the marshalled struct while this
            // handler waits, and the buffer is still filled when it does. The address travels as
            // the first message parameter; the second is zero.
            NativeMethods.SendMessage(MainWindow.wndHelper.Handle, MSGSCH_DATA, toAllocStruct, IntPtr.Zero);
        }

        /// <summary>
        /// Handles the close click. It sends the fixed marker "SchCloseBtn:" through the same
        /// message and handle as the confirm button. It reads no cells, leaves posttime untouched,
        /// and does nothing to this window itself; any response is left to the receiver of the
        /// message.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            //DATA SEND
            NativeMethods.MSGDATASTRUCT MsgStructData = new NativeMethods.MSGDATASTRUCT();
            // The trailing colon gives this message the same prefix-then-colon shape as the
            // confirm message. Splitting on ':' yields "SchCloseBtn" followed by one empty field,
            // not the eight fields of a confirm message.
            MsgStructData.Data = "SchCloseBtn:";            
            // 12 characters, with the same meaning as DataLen in the confirm handler.
            MsgStructData.DataLen = MsgStructData.Data.Length;

            // The same sizing step as in the confirm handler, written with the fully qualified
            // Marshal name. This resolves to the same class as the bare name used above, so the
            // two handlers marshal identically.
            Int16 size = (Int16)System.Runtime.InteropServices.Marshal.SizeOf(MsgStructData);

            // Unmanaged buffer sized to the struct. Its address is what the main window receives,
            // so the struct layout must match what the receiver expects to read from it.
            IntPtr toAllocStruct = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);
            // false for the same reason as in the confirm handler: the freshly allocated block has
            // no earlier contents to release.
            System.Runtime.InteropServices.Marshal.StructureToPtr(MsgStructData, toAllocStruct, false);
            // Blocks until the main window has processed the close marker. A receiver that
            // distinguishes messages only by the text before the first colon sees "SchCloseBtn"
            // here and "SchConfirmBtn" from the other handler.
            NativeMethods.SendMessage(MainWindow.wndHelper.Handle, MSGSCH_DATA, toAllocStruct, IntPtr.Zero);
        }

        #endregion
    }
}
