/*
 * Declares 16-bit codes, 32-bit bit flags and sequential structs laid out for marshalling. The
 * structs hold numbers and fixed-length character buffers, so each one's size is set at compile
 * time. PAGE_CMD_INFO carries a State code in its first field.
 */
using System.Windows;
using System.Runtime.InteropServices;

namespace UiRemote
{
	public enum State:ushort
	{
		idle,
		cbInitialize,
		cbCursorPoint,
		cbCalendarConfirm,
		cbCalendarExit,
		cbPwdConfirm,
		cbPwdCancel,
		cbPwdRetry,
		cbPmtOkay,
		cbDnOkay,
		cbDnCancel,
		cbDnPmtYes,
		cbDnPmtNo,

		/// <summary>
		/// This value sits at 0x1000, far above the sequential codes 0 through 12, so it cannot
		/// overlap them and still fits in a ushort.
		/// </summary>
		rmfirstTime=0x1000
	};

	/// <summary>
	/// Each member is a distinct single bit from 1 up to 0x80000000, so they combine with bitwise
	/// OR; the top bit needs the unsigned base type.
	/// </summary>
	public enum bState:uint
	{
		rmfirstTime=1,
		rmWaitNxtH264=2,
		rmSnapShot=4,

		rmPwdCancelEvt=8,
		rmDnPwdEvt=0x10,
		rmFtpMode=0x20,
		rmPwdNeedKeyIn=0x40,
		rmClickChk=0x80,
		set035=0x100,

		rmDnSEdtNothFile=0x200,
		rmDn2Fld=0x400,
		rmClrAFiles=0x800,
		rmDnPwdEvt2=0x1000,
		rmDn2FldAutoPlay=0x2000,

		rmWait5MinDnFld=0x4000,
		set01m=0x8000,
		inOwRang=0x10000,
		isInOwRangCal=0x20000,
		inOwRangRunDnAvi=0x40000,

		inOwRangDnAviFAL=0x80000,
		rmDnSEdtNotaFile=0x100000,
		rmDontDn2Fld=0x200000,
		ffmgProc=0x400000,
		rmS016Dn2Fld=0x800000,

		rmSelectFilesEvt=0x1000000,
		rmDnEdtEndnotScs=0x2000000,
		rmUiDnEnd=0x4000000,
		rmTagClkSafeRot=0x8000000,
		rmOwMode=0x10000000,

		rmSBarUpdate=0x20000000,
		rmDnRotFAL=0x40000000,
		rmTabClkAviLck=0x80000000
	};

	[StructLayout(LayoutKind.Sequential,CharSet=CharSet.Unicode)]
	public struct RmMSG
	{
		[MarshalAs(UnmanagedType.U4)]
		public uint	code;
		[MarshalAs(UnmanagedType.U2)]
		public ushort state;
		/// <summary>
		/// ByValTStr embeds 64 characters inline; a longer string is cut short, with one slot kept
		/// for the terminating null.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=64)]
		public string cmd;
	};

	[StructLayout(LayoutKind.Sequential,CharSet=CharSet.Auto)]
	public struct FILE_OBJECT
	{
		[MarshalAs(UnmanagedType.R8)]
		public double fps;
		
		[MarshalAs(UnmanagedType.U2)]
		public ushort duration;
		
		[MarshalAs(UnmanagedType.U1)]
		public byte hfile;
		
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=26)]
		public string AvifName;
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=10)]
		public string Resolution;
	};
	[StructLayout(LayoutKind.Sequential,CharSet=CharSet.Auto)]
	public struct PAGE_CMD_INFO
	{
		/// <summary>
		/// State is ushort-based, so U2 marshalling matches its size.
		/// </summary>
		[MarshalAs(UnmanagedType.U2)]
		public State code;
		[MarshalAs(UnmanagedType.ByValTStr,SizeConst=32)]
		public string data;
	};
}
