using System;

namespace LumiSoft.Net.FTP.Client
{
	/// <summary>
	/// Provides data for ProgressChanged event.
	/// </summary>
	public class FTPProgressChangedEventArgs : EventArgs
	{
		#region Members

		/// <summary>
		/// Constructors that take no percentage leave this at 0, not at -1, so 0 does not prove
		/// that progress is known.
		/// </summary>
		private long   progress   = 0;
		private string m_GreetingText = "";
		/// <summary>
		/// Starts as an empty string rather than null, so UserState is non-null unless a caller
		/// passes null.
		/// </summary>
		private object state      = "";

		#endregion


		#region Constructors

		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <param name="progressPercentage"></param>
		public FTPProgressChangedEventArgs(long progressPercentage)
		{
			this.progress = progressPercentage;
		}


		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <param name="userState"></param>
		public FTPProgressChangedEventArgs(object userState)
		{
			// A string argument binds to the string overload instead, so string user data lands in
			// GreetingText; a bare null literal also picks the string overload.
			this.state = userState;
		}


		/// <summary>
		/// Default coinstructor.
		/// </summary>
		/// <param name="greeting_text"></param>
		public FTPProgressChangedEventArgs(string greeting_text)
		{
			m_GreetingText = greeting_text;
		}


		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <param name="progressPercentage"></param>
		/// <param name="userState"></param>
		public FTPProgressChangedEventArgs(long progressPercentage,object userState)
		{
			this.progress = progressPercentage;
			this.state    = userState;
		}

		#endregion


		#region Properties

		/// <summary>
		/// Gets transaction percentage done (-1 if not known).
		/// </summary>
		public long ProgressPercentage
		{
			// Holds whatever the caller passed, with no range check.
			get{ return this.progress; }
		}


		/// <summary>
		/// Gets user data.
		/// </summary>
		public object UserState
		{
			get{ return this.state; }
		}


		/// <summary>
		/// Gets greeting text what server sent.
		/// </summary>
		public string GreetingText
		{
			get{ return m_GreetingText; }
		}

		#endregion

	}
}
