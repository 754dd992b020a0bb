using System;

namespace LumiSoft.Net.IO
{
	/// <summary>
	/// This exception is thrown when IO operation is canceled.
	/// </summary>
	public class IOCancelException : Exception
	{
		#region Constructors

		/// <summary>
		/// Default consructor.
		/// </summary>
		public IOCancelException()
		{
		}

		/// <summary>
		/// Default consructor.
		/// </summary>
		public IOCancelException(string msg) : base(msg)
		{
		}

		#endregion
	}
}
