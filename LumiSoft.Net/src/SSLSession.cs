/*
 * Server-side base for a connection that may run plain or through SSLServer. It holds the socket,
 * session Guid, SSL state and logger; subclasses supply RecievedDecrypted. Send chooses plain or
 * encrypted output from State, which SynchronizedSocketReader also reads to route received data.
 */
using System;
using System.Net.Sockets;
using com.welnotia.dcx;

namespace LumiSoft.Net
{
	internal enum SSLState
	{
		Plain       = 0,
		StartTLS    = 1,
		Negotiating = 2,
		Encrypted   = 3,
		Closing     = 4
	}

	/// <summary>
	/// SSL session.
	/// </summary>
    public abstract class SSLSession
	{
		private Socket		   m_socket    = null;
		private SSLState	   m_SSLState  = SSLState.Plain;
		private Guid		   m_guid      = Guid.Empty;    
		private SSL.Server.SSLServer   m_sslServer = null;
		private Logger		   m_log       = null;

		internal abstract void RecievedDecrypted(byte[] arrData);

		internal SSLSession(Guid guid,Socket socket,SSL.Server.SSLServer sslServer,Logger log)
		{
			m_guid      = guid;
			m_socket    = socket;
			m_sslServer = sslServer;
			m_log       = log;
		}

		internal void Send(byte[] arrData)
		{
			// Nothing is sent when the socket is disconnected.
			if(m_socket.Connected){
				// Write data directly, if SSL is disbabled.
				if(m_SSLState == SSLState.Plain || m_SSLState == SSLState.StartTLS){
					try{
						// Errors are logged, not thrown, so callers never learn that a plain send
						// failed.
						this.IPSocket.Send(arrData,arrData.Length,SocketFlags.None);
					}
					catch(System.Exception x){
						m_log.Log(Logger.LogType.Error,x.ToString());	
					}
				}
				// Encrypt data
				else if(m_SSLState != SSLState.Closing){
					// SSLServer encrypts the data for this session's Guid; in the Closing state
					// the data is dropped.
					m_sslServer.EncryptSend(arrData,arrData.Length,m_guid,this);
				}
			}
		}

		internal void SendEncrypted(byte[] arrData)
		{
			try{
				if(this.IPSocket.Connected){
					this.IPSocket.Send(arrData,arrData.Length,SocketFlags.None);
				}
			}
			catch(System.Exception x){
				m_log.Log(Logger.LogType.Error,x.ToString());	
			}
		}

		internal SSLState State
		{
			get{ return m_SSLState; }
			set{ m_SSLState = value; }
		}

		internal Guid SessionID
		{
			get{ return m_guid; }
		}

		internal Socket IPSocket
		{
			get{ return m_socket; }
		}

		internal Logger Log
		{
			get{ return m_log; }
		}
	}
}
