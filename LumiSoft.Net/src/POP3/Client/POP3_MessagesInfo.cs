using System.Collections;

namespace LumiSoft.Net.POP3.Client
{
	/// <summary>
	/// The messages waiting in a POP3 mailbox, as LIST reports them.
	/// </summary>
	public class POP3_MessagesInfo
	{
		private ArrayList m_pMessages = new ArrayList();

		internal void Add(int messageNr,long messageSize)
		{
			m_pMessages.Add(new POP3_MessageInfo(messageNr,messageSize));
		}

		/// <summary>
		/// Gets number of messages.
		/// </summary>
		public int Count
		{
			get{ return m_pMessages.Count; }
		}

		/// <summary>
		/// Gets the messages in the server's order.
		/// </summary>
		public POP3_MessageInfo[] Messages
		{
			get{ return (POP3_MessageInfo[])m_pMessages.ToArray(typeof(POP3_MessageInfo)); }
		}
	}

	/// <summary>
	/// One waiting message: its number on the server and its size in bytes.
	/// </summary>
	public class POP3_MessageInfo
	{
		private int  m_MessageNr   = 0;
		private long m_MessageSize = 0;

		internal POP3_MessageInfo(int messageNr,long messageSize)
		{
			m_MessageNr   = messageNr;
			m_MessageSize = messageSize;
		}

		public int MessageNr
		{
			get{ return m_MessageNr; }
		}

		public long MessageSize
		{
			get{ return m_MessageSize; }
		}
	}
}
