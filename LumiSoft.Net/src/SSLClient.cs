/*
 * Client-side socket wrapper that can switch a connection from plain text to SSL and stores
 * incoming plaintext in the inherited byte buffer for line reading. The constructor binds
 * SSLConnection callbacks to private methods and starts an asynchronous receive loop at once.
 * SocketReadCallback writes plain chunks straight into the buffer and hands the rest to
 * DecryptData, whose output returns through RecievedDecrypted. StartSSL blocks until
 * HandShakeSuccess signals m_WaitSSL. Outgoing data goes through Send, which writes raw bytes in
 * Plain or StartTLS state and otherwise has SSLConnection encrypt it, the ciphertext leaving
 * through SendEncrypted.
 */
using System;
using System.Threading;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;

namespace LumiSoft.Net
{
	/// <summary>
	/// Summary description for SSLClient.
	/// </summary>
	public class SSLClient : com.welnotia.dcx.SynchronizedByteBuffer
	{
		private Socket	    		m_socket        = null;
		private string			m_sPfxFile      = "";
		private byte[]			m_thumbPrint    = null;
		private string			m_sPassword     = "";
		/// <summary>
		/// Shared by the receive callback, which runs on a pool thread, and by Send; StartSSL and
		/// HandShakeSuccess change it.
		/// </summary>
		SSLState			m_SSLState      = SSLState.Plain;
		SSL.Client.SSLConnection	m_SSLConn       = null;
		/// <summary>
		/// Auto-reset, so each Set by HandShakeSuccess releases one waiting StartSSL call.
		/// </summary>
		private AutoResetEvent		m_WaitSSL       = null;

        public SSLClient(Socket socket,string sPFXFile,string sPassword,byte[] ThumbPrint)
		{
			m_socket     = socket;
			m_sPfxFile   = sPFXFile;
			m_thumbPrint = ThumbPrint;
			m_sPassword  = sPassword;

			m_WaitSSL   = new AutoResetEvent(false);

			m_SSLConn = new SSL.Client.SSLConnection();
			m_SSLConn.DoWrite = new SSL.Client.WriteSSL(this.SendEncrypted);
			m_SSLConn.DoPlainData = new SSL.Client.PlainData(this.RecievedDecrypted);
			m_SSLConn.DoRenegotiate = new SSL.Client.NewCertificate(this.Renegotiate);
			m_SSLConn.DoServerCertVerify = new SSL.Client.VerifyServCert(this.ServerCertVerify);
			m_SSLConn.DoHandShakeSuccess = new SSL.Client.HandShakeSuccess(this.HandShakeSuccess);

			byte[]	buffer = new byte[m_SSLConn.MaxInitialChunkSize];
			// Reading starts before StartSSL, so data arriving while still Plain goes into the
			// buffer unchanged.
			m_socket.BeginReceive(buffer,0,buffer.Length,SocketFlags.None,new AsyncCallback(SocketReadCallback),buffer);
		}

		public void StartSSL(){
			m_SSLState = SSLState.Negotiating;
			// The state is switched before the handshake begins, so server replies caught by the
			// receive loop are routed to DecryptData rather than written as plaintext.
			m_SSLConn.InitiateHandShake(m_socket.RemoteEndPoint.ToString(),m_sPfxFile,m_sPassword,m_thumbPrint,SSL.Common.Misc.SecurityProviderProtocol.PROT_DEFAULT,Guid.Empty);
			// The handshake gets 30 seconds; one that fails or whose socket drops never succeeds.
			if(!m_WaitSSL.WaitOne(30000)){
				throw new Exception("SSL handshake did not complete.");
			}
		}


		private void RecievedDecrypted(byte[] arrData,object state)
		{
			// Decrypted bytes land in the same buffer as plain reads, so ReadLine works the same
			// before and after the handshake.
			this.Write(arrData,0,arrData.Length);
		}

		private bool SendEncrypted(byte[] arrData,object state)
		{
            bool bRet = false;
			if(m_socket.Connected){
                // True only when the socket is connected and Send accepted the whole array.
                bRet = (m_socket.Send(arrData,arrData.Length,SocketFlags.None) == arrData.Length);
            }
			return bRet;
		}

		private void Renegotiate(SSL.Client.SSLConnection conn)
		{
			conn.LoadNewClientCredentials(null);
		}

		private void HandShakeSuccess()
		{
			// The state is set before the event, so once StartSSL returns, Send already encrypts.
			m_SSLState = SSLState.Encrypted;
			m_WaitSSL.Set();
		}

		private void ServerCertVerify(SSL.Common.Misc.CeriticateInfo ServCertInfo)
		{
			byte[] arrCert = ServCertInfo.CertData;
			if(arrCert.Length > 0){
				X509Certificate2 Cert = new X509Certificate2(arrCert);
				// The certificate must chain to a trusted root, be in its validity period and not
				// be revoked; else the handshake is refused.
				if(!Cert.Verify()){
					throw new Exception("Server certificate is not valid.");
				}
			}
		}

		private void SocketReadCallback(IAsyncResult async)
		{
			byte[] buf = (byte[])async.AsyncState;
			if(m_socket.Connected){
				try{
					// A zero-byte read, the remote side closing, starts no further receive and so
					// ends the loop.
					int nCount = m_socket.EndReceive(async);
					if(nCount > 0){
						if(m_SSLState == SSLState.Plain){
							// write data
							this.Write(buf,0,nCount);
						}
						else if(m_SSLState != SSLState.Closing){
							// In the Closing state received bytes are dropped.
							m_SSLConn.DecryptData(buf,nCount,this);
						}

						if(m_socket.Connected){
							//Start Next Read If Renegotiating
							if(m_SSLState == SSLState.Negotiating && buf.Length != m_SSLConn.MaxInitialChunkSize){
								// During negotiation the next read uses a buffer of
								// MaxInitialChunkSize bytes.
								buf = new byte[m_SSLConn.MaxInitialChunkSize];
							}
							m_socket.BeginReceive(buf,0,buf.Length,SocketFlags.None,new AsyncCallback(SocketReadCallback),buf);
						}
					}
				}
				catch(System.Exception){
					// Any failure in receiving or decrypting stops the buffer, and no new receive
					// is started.
					this.Stop();
				}
			}
		}

        public void SendLine(string lineData)
        {
            // Adds the CRLF line terminator, then encodes with Encoding.Default.
            byte[] arrData = System.Text.Encoding.Default.GetBytes(lineData + "\r\n");
            Send(arrData);
        }

		public int Send(byte[] arrData,int nOffset,int nLen)
		{
			// nLen is returned as is unless the plain path reports the socket's own count.
			int nSent = nLen;
			if(m_socket.Connected){
				if(m_SSLState == SSLState.Plain || m_SSLState == SSLState.StartTLS){
					nSent = m_socket.Send(arrData,nOffset,nLen,SocketFlags.None);
				}
				else if(m_SSLState != SSLState.Closing){
					//Need to do this because SSLConnection tells that encrypts only array.Length
					if(nOffset == 0 && nLen == arrData.Length){
						m_SSLConn.EncryptSend(arrData,nLen,this);
					}
					else{
						// For example offset 5 and length 10 of a 100-byte array give a 10-byte
						// copy of bytes 5 to 14.
						byte[] temp = new byte[nLen];
						System.Array.Copy(arrData,nOffset,temp,0,nLen);
						m_SSLConn.EncryptSend(temp,nLen,this);
					}
				}
			}
			return nSent;
		}

		public void Send(byte[] arrData)
		{
			Send(arrData,0,arrData.Length);
		}

		public string ReadLine()
        {
            // Reads one line from this object's own buffer, which the receive loop fills.
            return LumiSoft.Net.Core.BlockingReadLine(this);
		}
	}
}
