namespace LumiSoft.Net.IMAP
{
	/// <summary>
	/// IMAP server capability base class.
	/// </summary>
	public class IMAP_t_Capabilities
	{
	}
}
