using System;

namespace LumiSoft.Net.IO
{
	/// <summary>
	/// IOProcess event data.
	/// </summary>
	public class IOProcessEventArgs : System.EventArgs
	{
		#region Members

		private bool mCancel   = false;
		private long mHandledBytes = 0;
		private long mTotalBytes   = 0;

		#endregion
		
		#region Properties Implementation

		/// <summary>
		/// Gets or set value indicating if current IO processing should be canceled.
		/// </summary>
		public bool Cancel
		{
			// Only Cancel is writable; the byte counts are fixed at construction.
			get{ return mCancel; }

			set{ mCancel = value; }
		}
		
		/// <summary>
		/// Gets amount of processed bytes.
		/// </summary>
		public long HandledBytes
		{
			get{ return mHandledBytes; }
		}

		/// <summary>
		/// Gets total processing bytes.
		/// </summary>
		public long TotalBytes
		{
			get{ return mTotalBytes; }
		}

		#endregion


		#region Constructor
		
		/// <summary>
		/// Default consturctor.
		/// </summary>
		/// <param name="totalBytes">Amount of bytes to process.</param>
		/// <param name="handled">Amount of processed bytes.</param>
		public IOProcessEventArgs(long totalBytes,long handled)
		{			
			// Note the argument order: total comes first, then handled. Both are stored as given
			// without checks, so handled may exceed total or be negative.
			mHandledBytes = handled;
			mTotalBytes   = totalBytes;
		}

		#endregion
	}
}
