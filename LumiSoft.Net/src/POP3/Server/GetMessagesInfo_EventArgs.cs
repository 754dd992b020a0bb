using System;
using System.Collections;

namespace LumiSoft.Net.POP3.Server
{
	/// <summary>
	/// Collects the messages that a session hands back to its caller.
	/// </summary>
	public class GetMessagesInfo_EventArgs : EventArgs
	{
		private POP3_Messages m_pMessages = new POP3_Messages();

		/// <summary>
		/// Gets the messages handed back.
		/// </summary>
		public POP3_Messages Messages
		{
			get{ return m_pMessages; }
		}
	}

	/// <summary>
	/// Messages handed back, in the order they were added.
	/// </summary>
	public class POP3_Messages
	{
		private ArrayList m_pMessages = new ArrayList();

		/// <summary>
		/// Adds a message that stays on the POP3 server; id is its message number there.
		/// </summary>
		public void AddMessage(string id,long size)
		{
			AddMessage(id,size,null);
		}

		/// <summary>
		/// Adds a message; a folder path says that the message is the file id in that folder.
		/// </summary>
		public void AddMessage(string id,long size,string path)
		{
			m_pMessages.Add(new POP3_Message(id,size,path));
		}

		public int Count
		{
			get{ return m_pMessages.Count; }
		}

		public POP3_Message this[int index]
		{
			get{ return (POP3_Message)m_pMessages[index]; }
		}
	}

	/// <summary>
	/// A message handed back: its id, size and, for a local file, the folder that holds it.
	/// </summary>
	public class POP3_Message
	{
		private string m_ID   = "";
		private long   m_Size = 0;
		private string m_Path = null;

		internal POP3_Message(string id,long size,string path)
		{
			m_ID   = id;
			m_Size = size;
			m_Path = path;
		}

		public string ID
		{
			get{ return m_ID; }
		}

		public long Size
		{
			get{ return m_Size; }
		}

		public string Path
		{
			get{ return m_Path; }
		}
	}
}
