namespace LumiSoft.Net.SMTP.Client
{
	/// <summary>
	/// Kind of error that a SendException carries.
	/// </summary>
	public enum SMTP_ErrorType
	{
		/// <summary>
		/// The error is of no known kind.
		/// </summary>
		Unkown = 0
	}
}
