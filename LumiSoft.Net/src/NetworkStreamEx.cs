using System;
using System.Net.Sockets;

namespace LumiSoft.Net
{
    /// <summary>
    /// This class extends <b>NetworkStream</b> class to support CanTimeout. 
    /// To enable timeouts, set <b>NetworkStreamEx.Socket.SendTimeout</b> and <b>NetworkStreamEx.Socket.ReceiveTimeout</b> properties.
    /// </summary>
    public class NetworkStreamEx : NetworkStream
    {
        /// <summary>
        /// Initializes a new instance of the Networkstream class for the specified Socket.
        /// </summary>
        /// <param name="socket">The Socket that the NetworkStream will use.</param>
        /// <exception cref="ArgumentNullException"><b>socket</b> is null.</exception>
        /// <exception cref="IOException">The Socket returned is not a stream Socket.-or-The Socket is non-blocking.-or-The Socket is not connected.</exception>
        public NetworkStreamEx(Socket socket) : base(socket)
        {
        }

        /// <summary>
        /// Initializes a new instance of the Networkstream class for the specified Socket with the specified Socket ownership.
        /// </summary>
        /// <param name="socket">The Socket that the NetworkStream will use.</param>
        /// <param name="ownsSocket">true if the NetworkStream object owns the Socket; otherwise, false.</param>
        /// <exception cref="ArgumentNullException"><b>socket</b> is null.</exception>
        /// <exception cref="IOException">The Socket returned is not a stream Socket.-or-The Socket is non-blocking.-or-The Socket is not connected.</exception>
        public NetworkStreamEx(Socket socket,bool ownsSocket) : base(socket,ownsSocket)
        {
        }

        #region Properties implementation

        /// <summary>
        /// Gets a value that indicates whether the NetworkStream supports time-outs.
        /// </summary>
        public override bool CanTimeout
        {
            // Always true, whatever the socket's state. The actual limits come from
            // Socket.SendTimeout and Socket.ReceiveTimeout, which keep the socket's own values
            // until a caller sets them.
            get{ return true; }
        }

        /// <summary>
        /// Gets System.Net.Sockets.Socket of the stream.
        /// </summary>
        public new Socket Socket
        {
            // NetworkStream.Socket is protected; this hides it with a public getter that returns
            // the same instance, so callers can set timeouts or read endpoints on the socket this
            // stream wraps.
            get{ return base.Socket; }
        }

        #endregion
    }
}
