/*
 * Asynchronous receive loop for a server session that fills the inherited byte buffer. Each chunk
 * is routed by the session's current State: Plain data is written directly, and other states
 * except Closing go to SSLServer.DecryptData with the session's ID.
 */
using System;
using System.Net.Sockets;
using com.welnotia.dcx;

namespace LumiSoft.Net
{
    public class SynchronizedSocketReader : SynchronizedByteBuffer

    {

		Socket			m_Socket;
		SSL.Server.SSLServer	m_sslServer;
		SSLSession		m_sslSession;
		bool			m_bStarted;

        internal SynchronizedSocketReader(Socket skt, SSL.Server.SSLServer sslServer, SSLSession session)
        {
			m_Socket    = skt;
			m_sslServer = sslServer;
			m_sslSession = session;
		}

		internal void StartReading(){
			// m_bStarted ensures that repeated calls start only one receive loop.
			if(!m_bStarted){
				byte[] arrBuf = new byte[m_sslServer.MaxInitialChunkSize];
				m_Socket.BeginReceive(arrBuf,0,arrBuf.Length,SocketFlags.None,new AsyncCallback(SocketReadCallback),arrBuf);
				m_bStarted = true;
			}
		}

        private void SocketReadCallback(IAsyncResult async)
        {
			byte[] arrBuf = (byte[])async.AsyncState;

			// Once the buffer is Stopping or the socket drops, no further receive is started.
			if(m_Socket.Connected && !this.Stopping){
				try{
					int nCount = m_Socket.EndReceive(async);
					if(nCount > 0){
						// The state is read per chunk, so a switch to SSL takes effect from the
						// next received chunk.
						SSLState state = m_sslSession.State;

						// Only Plain bypasses decryption; StartTLS and Negotiating chunks also go
						// to DecryptData.
						if(state == SSLState.Plain){
							// write data
							this.Write(arrBuf,0,nCount);
						}
						else if(state != SSLState.Closing){
							m_sslServer.DecryptData(arrBuf,nCount,m_sslSession.SessionID,m_sslSession);
						}
						
						if(m_Socket.Connected){
							// The same buffer is reused for every read.
							m_Socket.BeginReceive(arrBuf,0,arrBuf.Length,SocketFlags.None,new AsyncCallback(SocketReadCallback),arrBuf);
						}
					}
				}
				catch(System.Exception x){
					m_sslSession.Log.Log(Logger.LogType.Error,"Error recieving, client shutdown early ?" + x.Message);
					this.Stop();
				}
			}
        }



	}
}
