namespace LumiSoft.Net
{
	/// <summary>
	/// SMTP option TLS.
	/// </summary>
	public enum SMTPOptionTLS
	{
		/// <summary>
		/// No SSL/TLS is enabled.
		/// </summary>
		None = 0,
		
		/// <summary>
		/// SSL/TLS is optional.
		/// </summary>
		Optional = 1,

		/// <summary>
		/// SSL/TLS is required or connect will fail.
		/// </summary>
		Required = 2
	}
}
