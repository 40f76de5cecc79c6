/*
 * Handles notifications from the FTP layer (ReceivedFtpData) and the AES layer (ReceivedAesData)
 * for the main window. Each handler checks the event code and responds by changing bit flags in
 * RmpbObj.State, sending commands to the core through siObj.m and SetMSGToCore, passing text to
 * the network side with Main2NetCopyData, or queuing UI updates on the dispatcher. Both handlers
 * share state: RmpbObj (wanted file name, the DnTotalH264 list of known name tails, positions and
 * counters), the siObj message buffers, the CntObj counters and strWantToMovefName. The code tests
 * are separate if blocks rather than an else-if chain, so a return inside one block ends the whole
 * handler. IsInsideFolder checks every local file deletion against the application data folder
 * before it runs.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Net.Sockets;
using Microsoft.WindowsAPICodePack.Shell;
using Microsoft.WindowsAPICodePack.Shell.PropertySystem;
using static TalveNia.ftpTL;
using static TalveNia.AesTL;

using EvsaVan;
using System.IO;

namespace FenvaTor {
  /// <summary>
  /// Interaction logic for MainWindow.xaml
  /// </summary>
  public partial class MainWindow : Window {

    /// <summary>
    /// The handler expects e to be an ftpEventArgs; the as cast gives null for any other type. Each
    /// code block below reads f.Data.code and f.Data.cmd.
    /// </summary>
    private void ReceivedFtpData(object sender, EventArgs e) {
      ftpEventArgs f = e as ftpEventArgs;

      // Prefile count message: f.Data.cmd holds the full name of the file wanted for playback.
      // Several lines below take its last 26 characters as the key, so a name shorter than 26
      // characters makes Substring throw.
      if ( f.Data.code == TalveNia.ftpTL.mode.sftpPrefileCountMsg ) {
        // This return ends the whole handler while the system-level FTP failure flag is set, so no
        // later block runs for this event either.
        if ( (syObj.State & (uint)StatusSYS.FtpFALing) == (uint)StatusSYS.FtpFALing ) { return;}
        RmpbObj.WantPlayfName = f.Data.cmd;
        RmpbObj.DnfileCnt  =0;
        if ( (RmpbObj.State & (uint)StatusRMPB.FileDnLoad) != (uint)StatusRMPB.FileDnLoad ) {
          // An empty DnStartfName means no start file is recorded. The known-tails list is reset
          // to a 26-character placeholder (8+1+8+1+4+1+3 characters), the same width as the name
          // tails that Contains tests against it.
          if ( String.IsNullOrEmpty(RmpbObj.DnStartfName) ) {
            RmpbObj.DnTotalH264 = "01-01-01_00-00-00_0000-000";
            RmpbObj.frameCnt = 0;
            RmpbObj.DnfileCnt = 0;
            // A write-protect flag limits the AES-side delete to older files. XOR clears the flag
            // here only because the test has just shown the bit is set; on an unset bit XOR would
            // set it.
            if ( (RmpbObj.State & (uint)StatusRMPB.DiskIsWriteProtected) == (uint)StatusRMPB.DiskIsWriteProtected ) {
              this.ProcessAesLIB(StatusAES.MsgRmpbDateOldfileDelete, RmpbObj.WantPlayfName);
              RmpbObj.State ^= (uint)(StatusRMPB.DiskIsWriteProtected);
            }
            else this.ProcessAesLIB(StatusAES.MsgRmpbAllfileDelete, RmpbObj.WantPlayfName);

            // When AllFileDelete reports a positive count, the wanted file's 26-character tail is
            // appended to DnTotalH264. Later Contains checks then treat that file as present.
            if ( AllFileDelete(RmpbObj.WantPlayfName, " !RmStatus.DnLoadING & RmpbObj.DnStartfName is null ") > 0
              && !String.IsNullOrEmpty(RmpbObj.WantPlayfName) )
                  RmpbObj.DnTotalH264 += RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length - 26, 26);

          }

          // Flags are checked in priority order: camera search (PlaySrhPrefileByTime), then the
          // 01H request mode, and otherwise a check for a cached local .avi.
          if ( (RmpbObj.State & (uint)StatusRMPB.PlaySrhPrefileByTime) == (uint)StatusRMPB.PlaySrhPrefileByTime ) {
            OutputDebugString(" PlaySrhPrefileByTime : " + RmpbObj.WantPlayfName);
            RmpbObj.State |= (uint)StatusRMPB.CameraPlaySrhPrefile;
            // set01eCnt is set to 1 before the SET01E command with argument "1" goes to the core.
            siObj.m.code = C2CMSG.MSG_C2C_SET01E;
            CntObj.set01eCnt = 1;
            siObj.m.cmd = "1";
            SetMSGToCore(siObj.m);
          }
          else if ( (RmpbObj.State & (uint)StatusRMPB.Rmpb01HPreFileByTime) == (uint)StatusRMPB.Rmpb01HPreFileByTime ) {
            if ( !String.IsNullOrEmpty(RmpbObj.WantPlayfName) && !String.IsNullOrEmpty(RmpbObj.DnTotalH264) ) {
              // If the wanted tail is already in the known list, playback starts at once. If not,
              // DnLoadING is raised and CHKDnfINGCnt is reset so the download is waited for.
              if ( RmpbObj.DnTotalH264.Contains(RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length-26, 26)) ) {
                OutputDebugString(RmpbObj.WantPlayfName + " PlaySrhPrefileByTime : 2 mode @@@@@@@@");
                RemotePlay(0);
              }
              else {
                OutputDebugString(RmpbObj.WantPlayfName + " PlaySrhPrefileByTime : 2 mode");
                RmpbObj.CHKDnfINGCnt = 0;
                RmpbObj.State |= (uint)StatusRMPB.DnLoadING;
              }
            }
            else {
              OutputDebugString(RmpbObj.WantPlayfName + " PlaySrhPrefileByTime : 3 mode");
              RmpbObj.CHKDnfINGCnt = 0;
              RmpbObj.State |= (uint)StatusRMPB.DnLoadING;
            }
          }
          else {
            // The local cache file is named after the 26-character tail plus ".avi" inside
            // Talnono.strAppData. If it is missing, the file is requested with SET01H and 01H mode
            // is entered.
            if ( !System.IO.File.Exists(Talnono.strAppData + "\\" +  RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length-26, 26) + ".avi") ) {
              OutputDebugString(" PlaySrhPrefileByTime : avi-file isn't contains " + RmpbObj.WantPlayfName);
              RmpbObj.State |= (uint)StatusRMPB.Rmpb01HPreFileByTime;

              // The set01hCnt counter is started only when an SD file list (SDfName) is already
              // held.
              if ( !String.IsNullOrEmpty(RmpbObj.SDfName) ) CntObj.set01hCnt = 1;
              siObj.m.code = C2CMSG.MSG_C2C_SET01H;

              // A name that contains '/' gets the device folder prefix, so "a/b" becomes
              // "/mnt/sdcard/FenvaTor/a/b.avi\0". The trailing NUL ends the string sent to the
              // core.
              if ( f.Data.cmd.Contains("/") ) siObj.m.cmd = "/mnt/sdcard/FenvaTor/" + f.Data.cmd + ".avi\0";
              else siObj.m.cmd = f.Data.cmd + ".avi\0";

              SetMSGToCore(siObj.m);
            }
            else {
              OutputDebugString("@@@@@ PlaySrhPrefileByTime : RmpbObj.DnTotalH264 contains " + RmpbObj.WantPlayfName);
              RemotePlay(0);
            }
          }
        }

        // This UI work is queued and runs later on the dispatcher thread, so it reads RmpbObj as
        // it is then, not as it was when queued. UiScheduleScaleInit is a one-shot flag and is
        // cleared after the scale and calendar are set up.
        this.Dispatcher.BeginInvoke(new Action(() => {
          RPTab.IsEnabled = true;
          RmpbObj.frameCnt = 0;
          if ( (RmpbObj.State & (uint)StatusRMPB.UiScheduleScaleInit) == (uint)StatusRMPB.UiScheduleScaleInit ) {
            vSlider.InitializeScale(RmpbObj);
            Rm1Ctrl.UiCalendarLoaded(RmpbObj);

            RmpbObj.State ^= (uint)StatusRMPB.UiScheduleScaleInit;
          }

          // The left-bar flag is also one-shot. When it is absent, the slider cursor moves to the
          // wanted file instead.
          if ( (RmpbObj.State & (uint)StatusRMPB.UiLeftSliderBar) == (uint)StatusRMPB.UiLeftSliderBar ) {
            RmpbObj.State ^= (uint)StatusRMPB.UiLeftSliderBar;
            vSlider.ScrowLeftBarUpdate(RmpbObj);
          }
          else {
            vSlider.PointCursor(RmpbObj.WantPlayfName, 0);
            OutputDebugString(" cb-PlaySrhPrefileByTime PointCursor, RmpbObj.WantPlayfName: " + RmpbObj.WantPlayfName);
          }
          Rm1Ctrl.UiCalendarUpdate(RmpbObj);
        }));
      }

      // 01H count message: requests f.Data.cmd from the device by SET01H unless its 26-character
      // tail is already listed. If TurnERRSrhDTfile is set, only the camera-search flag is raised
      // instead.
      if (f.Data.code == TalveNia.ftpTL.mode.sftpPrefile01hCountMsg)
      {
        if ( (syObj.State & (uint)StatusSYS.FtpFALing) == (uint)StatusSYS.FtpFALing ) { return;}
        if ( (RmpbObj.State & (uint)StatusRMPB.CameraDnLoad) == (uint)StatusRMPB.CameraDnLoad ) { return;}

        if ( (RmpbObj.State & (uint)StatusRMPB.TurnERRSrhDTfile) != (uint)StatusRMPB.TurnERRSrhDTfile ) {

          if ( String.IsNullOrEmpty(RmpbObj.DnTotalH264) ) {
            RmpbObj.State |= (uint)StatusRMPB.Rmpb01HPreFileByTime;
            // Rmpb01HPreFileByTime is set before the try, so it stays set even when an
            // AccessViolationException is logged and swallowed.
            try {
              if ( !String.IsNullOrEmpty(RmpbObj.SDfName) ) CntObj.set01hCnt = 1;
              siObj.m.code = C2CMSG.MSG_C2C_SET01H;
              if ( f.Data.cmd.Contains("/") ) siObj.m.cmd = "/mnt/sdcard/FenvaTor/" + f.Data.cmd + ".avi\0";
              else siObj.m.cmd = f.Data.cmd + ".avi\0";
              SetMSGToCore(siObj.m);
            }
            catch (AccessViolationException) {
              OutputDebugString(" 0. MSG_C2C_SET01H System AccessViolationException error !");
            }
          }
          else if ( !RmpbObj.DnTotalH264.Contains(f.Data.cmd.Substring(f.Data.cmd.Length-26, 26)) 
                   && (RmpbObj.State & (uint)StatusRMPB.CameraDnLoad) != (uint)StatusRMPB.CameraDnLoad ) {
            RmpbObj.State |= (uint)StatusRMPB.Rmpb01HPreFileByTime;
            try {
              if ( !String.IsNullOrEmpty(RmpbObj.SDfName) ) CntObj.set01hCnt = 1;
              siObj.m.code = C2CMSG.MSG_C2C_SET01H;
              if ( f.Data.cmd.Contains("/") ) siObj.m.cmd = "/mnt/sdcard/FenvaTor/" + f.Data.cmd + ".avi\0";
              else siObj.m.cmd = f.Data.cmd + ".avi\0";
              SetMSGToCore(siObj.m);
            }
            catch (AccessViolationException) {
              OutputDebugString(" 1. MSG_C2C_SET01H System AccessViolationException error !");
            }
          }
        }
        else {
          RmpbObj.State |= (uint)StatusRMPB.PlaySrhPrefileByTime;
        }
      }

      // Previous-file count message. When the up-search flag is present, it first resets
      // everything the way the first block does and then takes the same three-way choice. Without
      // that flag, it works from the current state of DnTotalH264.
      if ( f.Data.code == TalveNia.ftpTL.mode.sftpPrefile01hPreCountMsg ) {
        if ( (syObj.State & (uint)StatusSYS.FtpFALing) == (uint)StatusSYS.FtpFALing ) { return;}
        if ( (RmpbObj.State & (uint)StatusRMPB.CameraDnLoad) == (uint)StatusRMPB.CameraDnLoad ) { return;}

        RmpbObj.WantPlayfName = f.Data.cmd;
        // RmpbUpSrhEvt is handled once: it is cleared by XOR right after the test confirms it is
        // set.
        if ( (RmpbObj.State & (uint)StatusRMPB.RmpbUpSrhEvt) == (uint)StatusRMPB.RmpbUpSrhEvt ) {
          RmpbObj.State ^= (uint)StatusRMPB.RmpbUpSrhEvt;
          RmpbObj.frameCnt = 0;
          RmpbObj.DnfileCnt = 0;
          RmpbObj.DnTotalH264 = "01-01-01_00-00-00_0000-000";
          this.ProcessAesLIB(StatusAES.MsgRmpbAllfileDelete, RmpbObj.WantPlayfName);
          AllFileDelete(RmpbObj.WantPlayfName, "RmStatus.RmpbUpSrhEvt");
          // Updates the right bar and the calendar on the dispatcher after the local files have
          // been deleted.
          this.Dispatcher.BeginInvoke(new Action(() => {
            vSlider.ScrowRightBarUpdate(RmpbObj);
            Rm1Ctrl.UiCalendarUpdate(RmpbObj);
          }));
          if ( (RmpbObj.State & (uint)StatusRMPB.PlaySrhPrefileByTime) == (uint)StatusRMPB.PlaySrhPrefileByTime ) {
            RmpbObj.DnfileCnt = 0;
            OutputDebugString(" PlaySrhPrefileByTime : " + RmpbObj.WantPlayfName);
            RmpbObj.State |= (uint)StatusRMPB.CameraPlaySrhPrefile;
            siObj.m.code = C2CMSG.MSG_C2C_SET01E;
            CntObj.set01eCnt = 1;
            siObj.m.cmd = "1";
            SetMSGToCore(siObj.m);
          }
          else if ( (RmpbObj.State & (uint)StatusRMPB.Rmpb01HPreFileByTime) == (uint)StatusRMPB.Rmpb01HPreFileByTime ) {
            OutputDebugString(" PlaySrhPrefileByTime : RmStatus.Rmpb01HPreFileByTime mode");
            // In this branch DnLoadING is raised before the tail check, so it stays set even when
            // RemotePlay(0) is called for a file that is already listed.
            RmpbObj.State |= (uint)StatusRMPB.DnLoadING;
            if ( !String.IsNullOrEmpty(RmpbObj.WantPlayfName)
                && !String.IsNullOrEmpty(RmpbObj.DnTotalH264) ) {
              if ( RmpbObj.DnTotalH264.Contains(RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length-26, 26)) ) {
                OutputDebugString("@@@@@ 1111111 => " + RmpbObj.WantPlayfName);
                RemotePlay(0);
              }
            }
          }
          else {
            if( String.IsNullOrEmpty(RmpbObj.DnTotalH264) ) {
              RmpbObj.State |= (uint)StatusRMPB.Rmpb01HPreFileByTime;
              if ( !String.IsNullOrEmpty(RmpbObj.SDfName) ) CntObj.set01hCnt = 1;
              siObj.m.code = C2CMSG.MSG_C2C_SET01H;
              if ( f.Data.cmd.Contains("/") ) siObj.m.cmd = "/mnt/sdcard/FenvaTor/" + f.Data.cmd + ".avi\0";
              else siObj.m.cmd = f.Data.cmd + ".avi\0";
              SetMSGToCore(siObj.m);
            }
            else if ( !RmpbObj.DnTotalH264.Contains(RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length-26, 26)) ) {
              OutputDebugString(" PlaySrhPrefileByTime : RmpbObj.DnTotalH264 isn't contains " + RmpbObj.WantPlayfName);
              RmpbObj.State |= (uint)StatusRMPB.Rmpb01HPreFileByTime;
              if ( !String.IsNullOrEmpty(RmpbObj.SDfName) ) CntObj.set01hCnt = 1;
              siObj.m.code = C2CMSG.MSG_C2C_SET01H;
              if ( f.Data.cmd.Contains("/") ) siObj.m.cmd = "/mnt/sdcard/FenvaTor/" + f.Data.cmd + ".avi\0";
              else siObj.m.cmd = f.Data.cmd + ".avi\0";
              SetMSGToCore(siObj.m);
            }
            else {
              OutputDebugString("@@@@@ PlaySrhPrefileByTime : RmpbObj.DnTotalH264 contains " + RmpbObj.WantPlayfName);
              RemotePlay(0);
            }
          }
        }
        else {
          if( String.IsNullOrEmpty(RmpbObj.DnTotalH264) ) {
            if ( (RmpbObj.State & (uint)StatusRMPB.Rmpb01HPreFileByTime) == (uint)StatusRMPB.Rmpb01HPreFileByTime ) {
              if ( !String.IsNullOrEmpty(RmpbObj.SDfName) ) CntObj.set01hCnt = 1;
              siObj.m.code = C2CMSG.MSG_C2C_SET01H;
              if ( f.Data.cmd.Contains("/") ) siObj.m.cmd = "/mnt/sdcard/FenvaTor/" + f.Data.cmd + ".avi\0";
              else siObj.m.cmd = f.Data.cmd + ".avi\0";
              SetMSGToCore(siObj.m);
            }
            else {
              OutputDebugString("RmpbObj.DnTotalH264 is null cbPlaySrhNexfileByTime :" + RmpbObj.WantPlayfName);
              RmpbObj.State |= (uint)StatusRMPB.CameraPlaySrhPrefile;
              siObj.m.code = C2CMSG.MSG_C2C_SET01E;
              CntObj.set01eCnt = 1;
              siObj.m.cmd = "1";
              SetMSGToCore(siObj.m);
            }
          }
          else if ( RmpbObj.DnTotalH264.Contains(RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length-26, 26)) ) {
            OutputDebugString("@@@@ 000000 => " + RmpbObj.WantPlayfName);
            RemotePlay(1);

            if ( RmpbObj.DnfileCnt <= 2 &&  (RmpbObj.State & (uint)StatusRMPB.PlaySrhPrefileByTime) == (uint)StatusRMPB.PlaySrhPrefileByTime ) {
              // Looks up strWantToMovefName in SDfName after removing ".avi" and the first
              // nAffixesPos characters. If SDfName is 100 characters long, the test below is true
              // for a match at 10, false for a match at 74 (the last 26-character slot), and true
              // when IndexOf finds nothing (-1).
              int nIdx1 = RmpbObj.SDfName.IndexOf(strWantToMovefName.Replace(".avi", "").Substring(RmpbObj.nAffixesPos));
              if ( nIdx1 < RmpbObj.SDfName.Length - 26 ) {
                RmpbObj.State |= (uint)StatusRMPB.FileDelete;
                siObj.m.code = C2CMSG.MSG_C2C_SET01E;
                CntObj.set01eCnt = 1;
                siObj.m.cmd = "1";
                SetMSGToCore(siObj.m);
              }
            }
          }
          else {
            // In 01H mode the file is requested by SET01H unless its tail is already listed.
            // Outside that mode a camera search (SET01E) is started instead.
            if ( (RmpbObj.State & (uint)StatusRMPB.Rmpb01HPreFileByTime) == (uint)StatusRMPB.Rmpb01HPreFileByTime ) {
              if ( String.IsNullOrEmpty(RmpbObj.DnTotalH264) ) {
                if ( !String.IsNullOrEmpty(RmpbObj.SDfName) ) CntObj.set01hCnt = 1;
                siObj.m.code = C2CMSG.MSG_C2C_SET01H;
                if ( f.Data.cmd.Contains("/") ) siObj.m.cmd = "/mnt/sdcard/FenvaTor/" + f.Data.cmd + ".avi\0";
                else siObj.m.cmd = f.Data.cmd + ".avi\0";
                SetMSGToCore(siObj.m);
              }
              else if ( !RmpbObj.DnTotalH264.Contains(f.Data.cmd.Substring(f.Data.cmd.Length-26, 26)) ) {
                if ( !String.IsNullOrEmpty(RmpbObj.SDfName) ) CntObj.set01hCnt = 1;
                siObj.m.code = C2CMSG.MSG_C2C_SET01H;
                if ( f.Data.cmd.Contains("/") ) siObj.m.cmd = "/mnt/sdcard/FenvaTor/" + f.Data.cmd + ".avi\0";
                else siObj.m.cmd = f.Data.cmd + ".avi\0";
                SetMSGToCore(siObj.m);
              }
            }
            else {
              RmpbObj.State |= (uint)StatusRMPB.CameraPlaySrhPrefile;
              siObj.m.code = C2CMSG.MSG_C2C_SET01E;
              CntObj.set01eCnt = 1;
              siObj.m.cmd = "1";
              SetMSGToCore(siObj.m);
            }
          }
        }
      }

      // Deletes a local file named by cmd, but only if its resolved path lies inside
      // Talnono.strAppData and the file exists. A failed delete is logged and ignored.
      if ( (int)f.Data.code == (uint)C2CMSG.MSG_C2C_SFL ) {
        if ( IsInsideFolder(Talnono.strAppData, Talnono.strAppData + "\\" +  f.Data.cmd)
            && System.IO.File.Exists(Talnono.strAppData + "\\" +  f.Data.cmd) ) {

          try{
            System.IO.File.Delete(Talnono.strAppData + "\\" +  f.Data.cmd);
          }
          catch {
            OutputDebugString("cbAviFAL delete file error!");
          }
        }
      }

      // Download by file ID: cmd is "name,position", and empty entries are dropped by the split.
      // "abc,12" gives DnNowPos 12 and strWantToMovefName "abc.avi". A cmd without a comma leaves
      // strArr with one entry, and strArr[1] throws.
      if ( (int)f.Data.code == (uint)C2CMSG.MSG_C2C_SSP ) {
        if ( (syObj.State & (uint)StatusSYS.FtpFALing) == (uint)StatusSYS.FtpFALing ) { return;}
        if ( (RmpbObj.State & (uint)StatusRMPB.CameraDnLoad) == (uint)StatusRMPB.CameraDnLoad ) { return;}
        OutputDebugString("DnLoadByfileID => " + f.Data.cmd);
        String[] cmdarr = new String[]{","};
        String[] strArr = f.Data.cmd.Split(cmdarr, StringSplitOptions.RemoveEmptyEntries);

        if ( (RmpbObj.State & (uint)StatusRMPB.ItemDnLoad) != (uint)StatusRMPB.ItemDnLoad ) {
          RmpbObj.DnNowPos = Convert.ToUInt32(strArr[1]);
          // The percentage display updates only once the current position has moved past
          // DnStartPos. That check runs later on the UI thread.
          this.Dispatcher.BeginInvoke(new Action(() => {
          if ( RmpbObj.DnNowPos > RmpbObj.DnStartPos ) RmDnload.UiPercentageUpdate(RmpbObj);
          }));

          strWantToMovefName = strArr[0] + ".avi";

          if ( !String.IsNullOrEmpty(RmpbObj.SDfName) ) CntObj.set01hCnt = 1;
          siObj.m.code = C2CMSG.MSG_C2C_SET01H;
          if ( strArr[0].Contains("/") ) siObj.m.cmd = "/mnt/sdcard/FenvaTor/" + strWantToMovefName + "\0";
          else siObj.m.cmd = strWantToMovefName + "\0";
          SetMSGToCore(siObj.m);
        }
        cmdarr = null;
        strArr = null;
      }

      // SDfName is read as fixed-width records, each nAffixesPos prefix characters followed by a
      // 26-character name. With nAffixesPos 4 and DnStartPos 3, the name starts at 3*30+4 = 94 and
      // covers characters 94 to 119. DnEndPos and wH264NowPos are reset first.
      if ( (int)f.Data.code == (uint)C2CMSG.MSG_C2C_SH5 ) {
        RmpbObj.DnEndPos = 0;
        RmpbObj.wH264NowPos = 0;
        RmpbObj.DnStartPos = Convert.ToUInt32(f.Data.cmd);
        Main2NetCopyData("DnCalcStartPos;" + siObj.f.Affiexs + ";" + RmpbObj.SDfName.Substring((int)(RmpbObj.DnStartPos) * (26 + RmpbObj.nAffixesPos) + RmpbObj.nAffixesPos, 26));
      }

      // The end position uses the same record offset. When a site number is set, the save folder
      // is strVideoSavePath\siteNo_camName, created if it is missing. That path also stays in
      // siObj.f.cmd.
      if ( (int)f.Data.code == (uint)C2CMSG.MSG_C2C_CAL_END) {
        RmpbObj.DnEndPos = Convert.ToUInt32(f.Data.cmd);
        if ( !String.IsNullOrEmpty(StructVendor.G1.cmd6.siteNo) ) {
          if ( ! Directory.Exists(strVideoSavePath + "\\" + StructVendor.G1.cmd6.siteNo + "_" + StructVendor.G1.cmd6.camName) )
            Directory.CreateDirectory(strVideoSavePath + "\\" + StructVendor.G1.cmd6.siteNo + "_" + StructVendor.G1.cmd6.camName);
          siObj.f.cmd = strVideoSavePath + "\\" + StructVendor.G1.cmd6.siteNo + "_" + StructVendor.G1.cmd6.camName;
        }
        else siObj.f.cmd = strVideoSavePath;

        Main2NetCopyData("DnCalcEndPos;" + siObj.f.cmd + ";" + RmpbObj.SDfName.Substring((int)(RmpbObj.DnEndPos) * (26 + RmpbObj.nAffixesPos) + RmpbObj.nAffixesPos, 26));
      }
    }
    
    /// <summary>
    /// Returns true only when path resolves to somewhere under baseDir, compared without case. If
    /// C:\A is the base, C:\A\..\B\f resolves to C:\B\f and returns false. Any exception from path
    /// resolution also returns false.
    /// </summary>
    private static bool IsInsideFolder(string baseDir, string path) {
      try {
        // TrimEnd followed by one appended backslash leaves exactly one separator, so a base of
        // C:\data does not match C:\data2\x by prefix.
        string baseFull = Path.GetFullPath(baseDir + "\\").TrimEnd('\\', '/') + "\\";
        string full = Path.GetFullPath(path);
        return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
      }
      catch {
        return false;
      }
    }

    /// <summary>
    /// Handles AES-layer events with the same if-per-code pattern. It expects an AesEventArgs and
    /// reads f.Data.code and f.Data.strWord.
    /// </summary>
    protected internal void ReceivedAesData(object sender, EventArgs e) {
      AesEventArgs f = e as AesEventArgs;

      if ( (int)f.Data.code == (uint)C2CMSG.MSG_C2C_REM1 ) {
        // Every REM1 word is appended to the known-tails list that the Contains checks in
        // ReceivedFtpData search.
        RmpbObj.DnTotalH264 += f.Data.strWord;
        // In download mode the word goes to the network side as "WdH264File;word". Otherwise
        // playback starts when the word equals the wanted file's 26-character tail and nothing is
        // playing yet.
        if ( (RmpbObj.State & (uint)StatusRMPB.FileDnLoad) == (uint)StatusRMPB.FileDnLoad ) Main2NetCopyData("WdH264File;" + f.Data.strWord);
        else  if ( !String.IsNullOrEmpty(RmpbObj.WantPlayfName) ) {
          if ( String.Compare(RmpbObj.WantPlayfName.Substring(RmpbObj.WantPlayfName.Length-26, 26), f.Data.strWord) == 0 
              && (RmpbObj.State & (uint)StatusRMPB.RmpbPlayNow) != (uint)StatusRMPB.RmpbPlayNow ) {
            this.Dispatcher.BeginInvoke(new Action(() => {
              if ( !String.IsNullOrEmpty(RmpbObj.GpsInfo) ) {
                GpsViewLab.Visibility = System.Windows.Visibility.Visible;
                GpsViewLab.Content = RmpbObj.GpsInfo;
              }
              RemotePlay(0);
              // On the live tab, playback also sends REM2 to the core and checks the pause toggle.
              if ( LiveTab.IsSelected ) {
                siObj.m.code = C2CMSG.MSG_C2C_REM2;
                siObj.m.cmd = "";
                SetMSGToCore(siObj.m);
                rpPlayPause.IsChecked = true;
              }
            }));
          }
          OutputDebugString("          cbRunH264End:     " + f.Data.strWord);
        }
      }

      if ( (int)f.Data.code == (uint)C2CMSG.MSG_C2C_REM3 ) {
        // ecmd is used only to log the code. The retry password dialog opens on the UI thread
        // after the flash view is hidden.
        AES_CMD_INFO ecmd = f.Data;
        OutputDebugString(ecmd.code.ToString());
        this.Dispatcher.BeginInvoke(new Action(() => {
        RmFlashDraw.Visibility = System.Windows.Visibility.Hidden;
        RmRetryVideoPwd.ShowDialog(RmpbObj);
        }));
      }

      if ( (int)f.Data.code == (uint)C2CMSG.MSG_C2C_REM4 ) {
        this.Dispatcher.BeginInvoke(new Action(() => {
          // The password prompt opens only on tab index 1 while StopPasswd is clear. Otherwise
          // RmpbPasswd is set to record the request; that flag is changed on the UI thread.
          if ( TabCtrl.SelectedIndex == 1 && (RmpbObj.State & (uint)StatusRMPB.StopPasswd) != (uint)StatusRMPB.StopPasswd ) {
            RmKeyInViedoPwd.Visibility = System.Windows.Visibility.Visible;
            RmFlashDraw.Visibility = System.Windows.Visibility.Hidden;
            RmDnload.Visibility = System.Windows.Visibility.Hidden;
            RmKeyInViedoPwd.ShowDialog(RmpbObj);
          }
          else {
              RmpbObj.State |= (uint)StatusRMPB.RmpbPasswd;
          }

        }));
      }

      if ( (int)f.Data.code == (uint)C2CMSG.MSG_C2C_REM5 ) {
        this.Dispatcher.BeginInvoke(new Action(() => {
          if ( TabCtrl.SelectedIndex == 1 ) {
            if ( (RmpbObj.State & (uint)StatusRMPB.FileDnLoad) == (uint)StatusRMPB.FileDnLoad ) RmDnload.Visibility = System.Windows.Visibility.Visible;
            else RmFlashDraw.Visibility = System.Windows.Visibility.Visible;
            // Test-then-XOR only ever clears RmpbPasswd and StopPasswd here; it never sets them.
            if ( (RmpbObj.State & (uint)StatusRMPB.RmpbPasswd) == (uint)StatusRMPB.RmpbPasswd ) RmpbObj.State ^= (uint)StatusRMPB.RmpbPasswd;
            if ( (RmpbObj.State & (uint)StatusRMPB.StopPasswd) == (uint)StatusRMPB.StopPasswd ) RmpbObj.State ^= (uint)StatusRMPB.StopPasswd;
          }

        }));
      }

      if ( (int)f.Data.code == (uint)C2CMSG.MSG_C2C_REM6 ) {
        // The AES word is passed on to the core unchanged as a DTM command.
        siObj.m.code = C2CMSG.MSG_C2C_DTM;
        siObj.m.cmd = f.Data.strWord;
        SetMSGToCore(siObj.m);
        OutputDebugString("AesEncrytText: " + f.Data.strWord + " \r\n");
      }

      if ( (int)f.Data.code == (uint)C2CMSG.MSG_C2C_REM7 ) {
        // Wi-Fi reboot states are exact string matches, and any other word is ignored. The "ING"
        // state sends MOV "2" unless falObj.State equals SpngDnLoad exactly (a plain equality
        // test, not a bit test).
        if ( String.Compare(f.Data.strWord, "wifi-reboot-ING") == 0 ) {
          if ( falObj.State != (uint)StatusSET_FAL.SpngDnLoad ) {
            siObj.m.code = C2CMSG.MSG_C2C_MOV;
            siObj.m.cmd = "2";
            SetMSGToCore(siObj.m);
          }
        } else if ( String.Compare(f.Data.strWord, "wifi-reboot-END") == 0 ) {
          CntObj.WiReConnEndCnt = 1;
        } else if ( String.Compare(f.Data.strWord, "wifi-reboot-FAL") == 0 ) {
          siObj.m.code = C2CMSG.MSG_C2C_MOV;
          siObj.m.cmd = "0";
          SetMSGToCore(siObj.m);
        }
      }

      if ( (int)f.Data.code == (uint)C2CMSG.MSG_C2C_REM8 ) {
        // Sets the camera-search flag, which sends the next prefile count message in
        // ReceivedFtpData down the SET01E branch, and then sends SET00 "0".
        RmpbObj.State |= (uint)StatusRMPB.PlaySrhPrefileByTime;
        siObj.m.code = C2CMSG.MSG_C2C_SET00;
        siObj.m.cmd = "0";
        SetMSGToCore(siObj.m);
      }

      if ( f.Data.code == (StatusAES)C2CMSG.MSG_C2C_REM9 ) {
        bLive = true;
        siObj.m.code = C2CMSG.MSG_C2C_MSM;
        siObj.m.cmd = "0";
        SetMSGToCore(siObj.m);
      }

      if ( (int)f.Data.code == (uint)C2CMSG.MSG_C2C_REM10 ) {
        RmpbObj.SDfName.Replace(f.Data.strWord, "");
        // The pending-file counter goes down by one but never below zero.
        if ( RmpbObj.DnfileCnt > 0 ) RmpbObj.DnfileCnt--;

        // Only in file-download mode is the local copy "<word>.avi" deleted and the SD list
        // updated.
        if ( (RmpbObj.State & (uint)StatusRMPB.FileDnLoad) == (uint)StatusRMPB.FileDnLoad ) {
          if ( IsInsideFolder(Talnono.strAppData, Talnono.strAppData + "\\" + f.Data.strWord + ".avi")
              && System.IO.File.Exists(Talnono.strAppData + "\\" + f.Data.strWord + ".avi") ) {
            try {
              System.IO.File.Delete(Talnono.strAppData + "\\" + f.Data.strWord + ".avi");
              int m = RmpbObj.SDfName.IndexOf(f.Data.strWord);
              if ( m >= 0 ) {
                // The network side is told about the deletion with "DeleteFile;word;" plus the 26
                // characters found at m.
                Main2NetCopyData("DeleteFile;" + f.Data.strWord
                                 + ";" + RmpbObj.SDfName.Substring(m, 26));

                // Removes the whole record, prefix included. With nAffixesPos 4 and m 34,
                // characters 30 to 59 are cut, and Replace removes every occurrence of that text.
                String wantRm = RmpbObj.SDfName.Substring(m - RmpbObj.nAffixesPos, 26 + RmpbObj.nAffixesPos);
                RmpbObj.SDfName = RmpbObj.SDfName.Replace(wantRm, "");
              }
              // The shortened list goes back through the FTP library as a count-folder request.
              // Any exception skips the remaining steps silently, so a failed delete leaves
              // SDfName unchanged.
              siObj.f.code = TalveNia.ftpTL.mode.sftpCountFol;
              siObj.f.cmd = RmpbObj.SDfName;
              this.ProcessFtpLIB(siObj.f);
            } catch { }
          }
        }
      }

      if ( (int)f.Data.code == (uint)C2CMSG.MSG_C2C_REM11 ) {
        // All of this runs on the UI thread. It turns live mode on, sends MSM, and then reconnects
        // or queries the server.
        this.Dispatcher.BeginInvoke(new Action(() => {
          bLive = true;
          siObj.m.code = C2CMSG.MSG_C2C_MSM;
          siObj.m.cmd = "\0";
          SetMSGToCore(siObj.m);

          // A null socket is tested first, so the next branch reads Connected only when the socket
          // exists. When no IP address is known, both connect branches are skipped and only the
          // info request is sent.
          if ( ! String.IsNullOrEmpty(StreeObj.strIPAddr) && StreeObj.s == null) {
            StreeObj.Status |= (int)SFLAGS.SF4;
            sock.Tcp5168Client(StreeObj.strIPAddr, StructSocket.SRV_PORT, wndHelper.Handle, out StreeObj.s);
          } else if ( ! String.IsNullOrEmpty(StreeObj.strIPAddr) && ! StreeObj.s.Connected ) {
            StreeObj.Status |= (int)SFLAGS.SF4;
            sock.Tcp5168Client(StreeObj.strIPAddr, StructSocket.SRV_PORT, wndHelper.Handle, out StreeObj.s);
          } else SocketSendGetInfo(StructSocket.SKCMD_GET_REG_INFO);

          // Test-then-XOR clears the AVI-downloading flag only if it is set.
          if ( (RmStatusType & StatusType.AviDnLoading) == StatusType.AviDnLoading ) RmStatusType ^= StatusType.AviDnLoading;
        }));
      }
    }
  }
}
