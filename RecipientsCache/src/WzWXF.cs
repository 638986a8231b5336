namespace WzWXF
{
	/// <summary>
	/// The views the recipients cache can be read through.
	/// </summary>
	public enum WzRecipientViews
	{
		wzrvAll,
		wzrvEmail,
		wzrvSMS,
		wzrvAllNoOutlookCompanySource,
	}

	/// <summary>
	/// Service provider ids, numbered as WzSDK.ProfileID; SPID_NULL names no provider.
	/// </summary>
	public enum WzSvcProviderIDs
	{
		SPID_NULL = 0,
	}

	/// <summary>
	/// The host's native abort/progress link, handed to the cache by pointer through
	/// RegisterCallback: two functions of the host. IsAborted returns nonzero to stop the running
	/// job; SpinMainMsgLoop lets the host run its message loop between items.
	/// </summary>
	public struct WzWxfCloudCallback
	{
		public System.IntPtr IsAborted;
		public System.IntPtr SpinMainMsgLoop;
	}

	[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.StdCall)]
	public delegate int WzIsAbortedCallback();

	[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.StdCall)]
	public delegate void WzSpinMainMsgLoopCallback();
}
