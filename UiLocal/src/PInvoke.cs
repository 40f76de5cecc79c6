using System.Runtime.InteropServices;

namespace UiLocal
{
	/// <summary>
	/// Each member is one bit of Main's state; set with |= and cleared with ^= after a test.
	/// </summary>
	[System.Flags]
	public enum LoStatus : uint
	{
		SuspendThread = 1,
		Brw1stFile = 2,
		Stop = 4,
		Next = 8,
		Prev = 0x10,
		NotfoundH264 = 0x20,
		Capture = 0x40,
		EndSDLInit = 0x80
	};

	/// <summary>
	/// The message PlayerSDK.dll takes in SetMSG and hands to the CbMSG callback.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct LoMSG
	{
		[MarshalAs(UnmanagedType.U4)]
		public uint code;
		[MarshalAs(UnmanagedType.U2)]
		public ushort state;
		/// <summary>
		/// Fixed inline buffer of 64 UTF-16 characters; longer strings are cut to leave room for
		/// the terminator.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
		public string cmd;
	};

	/// <summary>
	/// speed is the fast-forward ratio (1, 2, 4 ... 32), next_prev_file the files still to verify
	/// in a chain, fwOver the fast-forward clock's ticks.
	/// </summary>
	public struct COUNTER_OBJECT
	{
		public byte speed;
		public int next_prev_file;
		public int fwOver;
	};
}
