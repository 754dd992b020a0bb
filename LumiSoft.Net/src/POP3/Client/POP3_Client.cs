using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace LumiSoft.Net.POP3.Client
{
	/// <summary>
	/// POP3 client (RFC 1939) over TCP: Connect, Authenticate (USER and PASS), GetMessagesInfo
	/// (LIST), GetTopOfMessage (TOP), DeleteMessage (DELE) and Disconnect (QUIT, which commits the
	/// deletions). A server that answers -ERR raises an exception carrying its reply.
	/// </summary>
	public class POP3_Client
	{
		private Socket          m_pSocket = null;
		private NetworkStreamEx m_pStream = null;
		private int             m_Timeout = 30000;

		/// <summary>
		/// Connects to the server and reads its greeting.
		/// </summary>
		public void Connect(string host,int port)
		{
			m_pSocket = new Socket(AddressFamily.InterNetwork,SocketType.Stream,ProtocolType.Tcp);
			m_pSocket.SendTimeout    = m_Timeout;
			m_pSocket.ReceiveTimeout = m_Timeout;
			m_pSocket.Connect(host,port);
			m_pStream = new NetworkStreamEx(m_pSocket,true);
			ReadResponse();
		}

		public void Authenticate(string userName,string password)
		{
			SendCommand("USER " + userName);
			SendCommand("PASS " + password);
		}

		/// <summary>
		/// Lists the waiting messages with their numbers and sizes.
		/// </summary>
		public POP3_MessagesInfo GetMessagesInfo()
		{
			POP3_MessagesInfo messages = new POP3_MessagesInfo();
			SendCommand("LIST");
			foreach(string line in ReadMultiLine().Split(new string[]{"\r\n"},StringSplitOptions.RemoveEmptyEntries)){
				string[] nrSize = line.Split(' ');
				messages.Add(Convert.ToInt32(nrSize[0]),Convert.ToInt64(nrSize[1]));
			}
			return messages;
		}

		/// <summary>
		/// Gets the header of message nr and the first lines of its body, each line ending in CRLF.
		/// </summary>
		public byte[] GetTopOfMessage(int nr,int lines)
		{
			SendCommand("TOP " + nr + " " + lines);
			return Encoding.GetEncoding("iso-8859-1").GetBytes(ReadMultiLine());
		}

		/// <summary>
		/// Marks message nr deleted; the server removes it when the session ends with QUIT.
		/// </summary>
		public void DeleteMessage(int nr)
		{
			SendCommand("DELE " + nr);
		}

		/// <summary>
		/// Ends the session with QUIT and closes the connection.
		/// </summary>
		public void Disconnect()
		{
			try{
				SendCommand("QUIT");
			}
			finally{
				m_pStream.Close();
			}
		}

		private string SendCommand(string command)
		{
			byte[] data = Encoding.ASCII.GetBytes(command + "\r\n");
			m_pStream.Write(data,0,data.Length);
			return ReadResponse();
		}

		/// <summary>
		/// Reads a one-line reply; anything but +OK raises an exception.
		/// </summary>
		private string ReadResponse()
		{
			string line = ReadLine();
			if(!line.StartsWith("+OK")){
				throw new Exception("POP3 server returned: " + line);
			}
			return line;
		}

		/// <summary>
		/// Reads the lines of a multi-line reply up to the closing ".", undoing the dot-stuffing.
		/// </summary>
		private string ReadMultiLine()
		{
			StringBuilder text = new StringBuilder();
			for(string line = ReadLine(); line != "."; line = ReadLine()){
				text.Append(line.StartsWith(".") ? line.Substring(1) : line).Append("\r\n");
			}
			return text.ToString();
		}

		private string ReadLine()
		{
			MemoryStream line = new MemoryStream();
			int b;
			while((b = m_pStream.ReadByte()) != '\n'){
				if(b == -1){
					throw new IOException("POP3 server closed the connection.");
				}
				line.WriteByte((byte)b);
			}
			return Encoding.GetEncoding("iso-8859-1").GetString(line.ToArray()).TrimEnd('\r');
		}
	}
}
