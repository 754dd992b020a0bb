using System;

namespace LumiSoft.Net.IMAP.Server
{
	/// <summary>
	/// Provides data to IMAP server "MESSAGES_STATUS" event. For more info see <see cref="IMAP_Server.MessagesStatus"/>.
	/// </summary>
	public class IMAP_e_MessagesStatus : EventArgs
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <param name="folder">Folder name.</param>
		/// <param name="statusItems">Asked folder status data list.</param>
		/// <exception cref="ArgumentNullException">Is raised when <b>folder</b> is null reference.</exception>
		internal IMAP_e_MessagesStatus(string folder,string[] statusItems)
		{
			// Only null is rejected; an empty folder name passes the check and is stored.
			if(folder == null){
				throw new ArgumentNullException("folder");
			}

			// Folder is checked for null, but statusItems is stored as given, so StatusItems may
			// be null and handlers must test it before use.
			Folder = folder;
			// The array is stored directly, so a caller that later changes its elements also
			// changes what StatusItems reports.
			StatusItems = statusItems;
		}

		/// <summary>
		/// Gets folder name.
		/// </summary>
		public string Folder { get; }

		/// <summary>
		/// Gets value indicating what folder status data has been requested.
		/// </summary>
		public string[] StatusItems { get; }

		/// <summary>
		/// Gets number of messages in the mailbox.
		/// </summary>
		public int Exists { get; set; } = -1;

		/// <summary>
		/// Gets number of messages with \Recent flag in the mailbox.
		/// </summary>
		public int Recent { get; set; } = -1;

		/// <summary>
		/// Gets number of unseen messages in the mailbox.
		/// </summary>
		public int Unseen { get; set; } = -1;

		/// <summary>
		/// Gets next UID value that will be assigned to new messages that will be added to folder.
		/// </summary>
		public long UidNext { get; set; } = -1;

		/// <summary>
		/// Gets or sets if one of the requested <b>StatusItems</b> had invalid value.
		/// </summary>
		/// <remarks>For more info see RFC 3501 6.3.10.</remarks>
		public bool HasBadInput { get; set; }

		/// <summary>
		/// Gets or sets if folder has UID support.
		/// </summary>
		public bool HasFolderUidRequest { get; set; }
	}

	#region class IMAP_e_Batch

	/// <summary>
	/// Provides data to IMAP server batch event. Defined IMAP commands: <b>BEGIN</b>, <b>END</b>. 
	/// For more info see IMAP Batch specification.
	/// </summary>
	public class IMAP_e_Batch : EventArgs
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <param name="begin">Specifies if event evenet thrown from BEGIN or END IMAP command processing.</param>
		public IMAP_e_Batch(bool begin)
		{
			// Begin is true for BEGIN and false for END, and its private setter keeps it fixed
			// after construction; only Failed is meant to be set by handlers.
			Begin = begin;
		}

		/// <summary>
		/// Gets if event evenet thrown from BEGIN or END IMAP command processing.
		/// </summary>
		public bool Begin { get; private set; }

		/// <summary>
		/// Gets or sets if batch processing failed.
		/// </summary>
		public bool Failed { get; set; }
	}

	#endregion
}
