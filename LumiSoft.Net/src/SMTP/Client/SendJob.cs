/*
 * Holds one send request: recipients, sender, message stream and an opaque user object, all set by
 * the internal constructor and read-only after that. SendJobEvent copies the recipients and user
 * data from it.
 */
using System.IO;

namespace LumiSoft.Net.SMTP.Client
{
	/// <summary>
	/// Summary description for SMTPJob.
	/// </summary>
	public class SendJob
	{
		private string[] m_arrTo      = null;
		private string   m_sFrom      = "";
		private Stream   m_Message    = null;
		private object   m_usrData    = null;

		internal SendJob(string[] arrTo,string sFrom,Stream sMsg,object objUsrData)
		{
			m_arrTo      = arrTo;
			m_sFrom      = sFrom;
			m_Message    = sMsg;
			m_usrData    = objUsrData;
		}

		internal string[] To
		{
			get{ return m_arrTo; }
		}
		
		internal string From
		{
			get{ return m_sFrom; }
		}

		internal System.IO.Stream Message
		{
			get{ return m_Message; }
		}

		internal object UserData
		{
			get{ return m_usrData; }
		}
	}
}
