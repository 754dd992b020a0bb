using LumiSoft.Net;

namespace LumiSoft.Net.IMAP
{
	/// <summary>
	/// IMAP completion response type.
	/// </summary>
	internal class IMAP_CompletionResponseType
	{
		#region Constructor
		/// <summary>
		/// Takes no arguments and sets no state; the type holds no data.
		/// </summary>
		public IMAP_CompletionResponseType()
		{
		}
		#endregion
	}
}
