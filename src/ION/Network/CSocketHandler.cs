/*
 * Runs one TCP client connection. Open connects synchronously and starts asynchronous reads.
 * OnReceive turns the byte stream into CEventReader frames on a locked reader queue. EnqueueWriter
 * and OnSend keep one BeginSend outstanding at a time and queue the rest as CEventWriter items.
 * Each frame starts with a 2-byte total size that counts the header itself; the header is read
 * first, then the body is read into the same buffer. OnReceive and OnSend are given the callback
 * to pass to their next Begin call, so each completion starts the next step of its chain. The
 * socket object is the lock for connection and chain state, and each queue also has its own
 * SyncRoot lock. Close resets all shared state and reports the disconnect to NetworkComponent
 * unless a forced disconnect was flagged.
 */
using System.Net.Sockets;
using System.Net;
using System.Collections.Generic;
using ION.Rule;
using ION.Engine;

namespace ION.Network
{
    public class CSocketHandler : CNetworkHandler
    {
        /// <summary>
        /// Null when no connection is held; Close sets it back to null, and IsExistHandler,
        /// IsEnableHandler and OnReceive test for that.
        /// </summary>
        private Socket m_rPeer;
        private IPEndPoint m_rEndPoint;
        /// <summary>
        /// Frame being filled. Null means the next bytes are the 2-byte size header; non-null means
        /// they belong to this frame's body.
        /// </summary>
        private CEventReader m_rReader;
        private DAEMON_TYPE m_eDaemonType;
        /// <summary>
        /// Bytes received so far in the current phase, header or body. It restarts at 0 when the
        /// phase changes, because the body is read into the buffer from offset 0.
        /// </summary>
        private int m_nRead;
        /// <summary>
        /// Bytes of the body still missing after the last short read; it only feeds the next
        /// BeginReceive length and the error message.
        /// </summary>
        private int m_nNeed;

        public CSocketHandler( DAEMON_TYPE eDaemonType )
        {
            m_eDaemonType = eDaemonType;
        }

        public IPEndPoint EndPoint 
        { 
            get { return m_rEndPoint; } 
            set { m_rEndPoint = value; } 
        }

        public bool IsExistHandler { get { return m_rPeer == null ? false : true; } }
        /// <summary>
        /// Exists only says a socket object is held. Enabled also needs Socket.Connected, which
        /// reflects the last I/O operation, so it can stay true until a send or receive fails.
        /// </summary>
        public bool IsEnableHandler { get { return m_rPeer == null ? false : m_rPeer.Connected; } }
        public bool IsReserveReconnect { get { return m_bReserveReconnect; } set { m_bReserveReconnect = value; } }
        public bool IsReserveDisconnect { get { return m_bReserveDisconnect; } set { m_bReserveDisconnect = value; } }
        protected bool IsForcedDisconnect { get { return m_bForcedDisconnect; } set { m_bForcedDisconnect = value; } }
        /// <summary>
        /// True while a BeginSend is outstanding; EnqueueWriter and OnSend set and clear it.
        /// </summary>
        protected bool IsEnableEnqueue 
        { 
            get { return m_bEnableEnqueue; } 
            set 
            { 
                lock( this ) 
                { 
                    m_bEnableEnqueue = value; 
                }
            } 
        }

        private bool m_bReserveReconnect;
        private bool m_bReserveDisconnect;
        private bool m_bForcedDisconnect;
        private bool m_bEnableEnqueue;

        /// <summary>
        /// Shared by header and body reads. A body may be at most 1028 bytes, so the largest
        /// accepted size header is 1030.
        /// </summary>
        private byte[] m_aBuffer = new byte[1028];
        /// <summary>
        /// Completed frames from OnReceive wait here for a consumer that uses IsEmptyReader and
        /// DequeueReader.
        /// </summary>
        private Queue<CEventReader> m_queReader = new Queue<CEventReader>();
        /// <summary>
        /// Messages that arrived while a send was outstanding; OnSend takes them one at a time.
        /// </summary>
        private Queue<CEventWriter> m_queWriter = new Queue<CEventWriter>();

        /// <summary>
        /// Connects synchronously, so the calling thread blocks until Connect completes or throws.
        /// The first read is then posted for the 2-byte header. It returns false, through
        /// ErrorReturn, only when the socket reports not connected right after Connect.
        /// </summary>
        public bool Open( CClientNetworkComponent rNetworkComponent, IPEndPoint rEndPoint )
        {
            CDebugRule.Assert( rNetworkComponent != null );
            NetworkComponent = rNetworkComponent;

            CDebugRule.Assert( rEndPoint != null );
            EndPoint = rEndPoint;

            try
            {
                m_rPeer = new Socket(System.Net.Sockets.AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                CDebugRule.Assert( m_rPeer != null );
                // A completion that fires inside BeginReceive cannot enter OnReceive's locked
                // section, which locks this same object, until Open leaves this block.
                lock( m_rPeer )
                {
                    m_rPeer.Connect( rEndPoint );
                    if( !IsEnableHandler )
                        return CDebugRule.ErrorReturn<bool>( false );

                    CDebugRule.Log( LOG_TYPE.INFORMATION, string.Format( "CSocketHandler::Open({0}, {1}) call", m_eDaemonType, rEndPoint.ToString() ) );

                    // Starts in the header phase, so leftovers from an earlier connection on this
                    // handler are not mixed into the first frame.
                    m_nRead = 0;
                    m_nNeed = 0;
                    m_rReader = null;

                    // Completions go to NetworkComponent's SocketManager, with this handler passed
                    // as the async state.
                    System.AsyncCallback rCallback = new System.AsyncCallback(NetworkComponent.SocketManager.ReceiveComplete);
                    CDebugRule.Assert( rCallback != null );

                    // Requests exactly 2 bytes, the size header, into the start of m_aBuffer.
                    m_rPeer.BeginReceive( m_aBuffer, 0, 2, 0, rCallback, this );
                }
            }
            catch( SocketException rException )
            {
                // Set before any branch, so the Close in the refused case consumes the flag
                // instead of raising OnClientDisconnect. In the timeout and default branches the
                // flag stays set until a later Close consumes it.
                IsForcedDisconnect = true;
                SocketError eErrorCode = rException.SocketErrorCode;
                switch ( eErrorCode )
                {
                    case SocketError.ConnectionRefused:
                        lock( m_rPeer ) { Close(); } 
                        break;

                    case SocketError.TimedOut:
                        {
                            string strMessage = string.Format( "CSocketHandler::Open({0} : {1}, {2})", m_eDaemonType, eErrorCode, rException.Message );
                            NetworkComponent.OnClientDisconnect( m_eDaemonType, SYSTEM_PROCESS_TYPE.RECONFIRM, SYSTEM_MESSAGE_TYPE.SERVER_DELAY, strMessage );
                        }
                        break;

                    default:
                        {
                            string strMessage = string.Format( "CSocketHandler::Open({0} : {1}, {2})", m_eDaemonType, eErrorCode, rException.Message );
                            NetworkComponent.OnClientExcept( m_eDaemonType, SYSTEM_PROCESS_TYPE.RECONFIRM, SYSTEM_MESSAGE_TYPE.SERVER_DELAY, strMessage );
                        }
                        break;
                }
            }

            ClearPingTime();

            return true;
        }

        /// <summary>
        /// Can be called with no socket held. The queue and receive-state reset below runs either
        /// way; the socket close and the notification run only for an existing socket.
        /// </summary>
        public override void Close()
        {
            if( IsExistHandler )
            {
                try
                {
                    m_rPeer.Close();
                    m_rPeer = null;
                }
                catch ( SocketException rException ) 
                {
                    SocketError eErrorCode = rException.SocketErrorCode;
                    string strMessage = string.Format( "CSocketHandler::Close({0} : {1}) warning", eErrorCode, rException.Message );
                    NetworkComponent.OnClientExcept( m_eDaemonType, SYSTEM_PROCESS_TYPE.RECONFIRM, SYSTEM_MESSAGE_TYPE.SERVER_EXCEPT, strMessage );
                }
                finally
                {
                    // IsForcedDisconnect is one-shot: a forced close consumes it silently, and any
                    // other close reports OnClientDisconnect.
                    if( IsForcedDisconnect == false )
                        NetworkComponent.OnClientDisconnect( m_eDaemonType, SYSTEM_PROCESS_TYPE.RECONFIRM, SYSTEM_MESSAGE_TYPE.SERVER_DISCONNECT, "CSocketHandler::Close()" );
                    else
                        IsForcedDisconnect = false;

                    ClearPingTime();
                }

                IsReserveDisconnect = false;
            }
            // Drops queued frames and unsent messages of the old connection. Clearing
            // IsEnableEnqueue lets the first EnqueueWriter after a reopen send at once, instead of
            // queuing behind a chain that no longer exists.
            m_queReader.Clear();
            m_queWriter.Clear();
            IsEnableEnqueue = false;
            m_rReader = null;

            m_nRead = 0;
            m_nNeed = 0;
        }

        /// <summary>
        /// Acts only when a disconnect was reserved. It closes just the sending direction, so reads
        /// continue. When the peer then closes, the zero-byte receive makes OnReceive call Close,
        /// which stays silent because IsForcedDisconnect is set here.
        /// </summary>
        public void Shutdown()
        {
            if( IsReserveDisconnect == false )
                return;

            if( IsExistHandler )
            {
                IsForcedDisconnect = true;
                try
                {
                    CDebugRule.Log( LOG_TYPE.INFORMATION, string.Format( "CSocketHandler::Shutdown({0}, {1}) call", m_eDaemonType, m_rPeer.RemoteEndPoint.ToString() ) );
                    m_rPeer.Shutdown( SocketShutdown.Send );
                }
                catch( SocketException rException ) 
                {
                    SocketError eErrorCode = rException.SocketErrorCode;
                    switch( eErrorCode )
                    {
                        // A socket that is no longer connected needs no shutdown, so this error is
                        // not reported.
                        case SocketError.NotConnected:
                            break;

                        default:
                            {
                                string strMessage = string.Format( "CSocketHandler::Shutdown({0} : {1}) warning", eErrorCode, rException.Message );
                                NetworkComponent.OnClientExcept( m_eDaemonType, SYSTEM_PROCESS_TYPE.RECONFIRM, SYSTEM_MESSAGE_TYPE.SERVER_EXCEPT, strMessage );
                            }
                            break;
                    }
                }
            }
            // Both reservations are cleared even when no socket exists or the shutdown failed.
            IsReserveConnect = false;
            IsReserveDisconnect = false;
        }

        /// <summary>
        /// Called from OnReceive on the completion thread; the SyncRoot lock lets a consumer on
        /// another thread dequeue at the same time.
        /// </summary>
        public void EnqueueReader( CEventReader rInstruction )
        {
            lock( ((System.Collections.ICollection)m_queReader).SyncRoot ) 
            {
                m_queReader.Enqueue( rInstruction );
            }
        }

        /// <summary>
        /// Queue.Dequeue throws InvalidOperationException on an empty queue, so callers test
        /// IsEmptyReader first.
        /// </summary>
        public CEventReader DequeueReader()
        {
            lock( ((System.Collections.ICollection)m_queReader).SyncRoot ) 
            {
                return m_queReader.Dequeue();
            }
        }

        public bool IsEmptyReader()
        {
            lock( ((System.Collections.ICollection)m_queReader).SyncRoot ) 
            {
                return m_queReader.Count > 0 ? false : true;
            }
        }

        /// <summary>
        /// Sends at once when no send is outstanding and otherwise queues the message behind it.
        /// With no socket, the message is dropped without notice.
        /// </summary>
        public void EnqueueWriter( CEventWriter rInstruction, System.AsyncCallback rCallback )
        {
            if( IsExistHandler ) 
            {
                // The socket lock serializes this with OnSend. The flag check and enqueue cannot
                // fall between OnSend finding the queue empty and clearing the flag, which would
                // leave a message queued with no send to pick it up.
                lock( m_rPeer )
                {
                    // True while a send is pending. This message waits in the queue behind
                    // earlier ones until OnSend sends it.
                    if( IsEnableEnqueue )
                    {
                        lock( ((System.Collections.ICollection)m_queWriter).SyncRoot ) 
                        {
                            m_queWriter.Enqueue( rInstruction );
                        }
                    }
                    else
                    {
                        // Marks a send as pending so later messages go through the queue until
                        // OnSend finds it empty. It is set first, as OnSend may run inside BeginSend.
                        IsEnableEnqueue = true;
                        try                        
                        {
                            m_rPeer.BeginSend( rInstruction.Buffer, 0, rInstruction.Size, 0, rCallback, this );
                        }
                        catch( SocketException rSocketException ) 
                        {
                            SocketError eErrorCode = rSocketException.SocketErrorCode;
                            string strMessage = string.Format( "CSocketHandler::EnqueueWriter({0} : {1}, {2})", m_eDaemonType, eErrorCode, rSocketException.Message );
                            CDebugRule.Log( LOG_TYPE.WARNING, strMessage );
                            switch( eErrorCode )
                            {
                                // A timeout is reported as a delayed-server disconnect without
                                // closing the socket here; every other error closes it.
                                case SocketError.TimedOut:
                                    NetworkComponent.OnClientDisconnect( m_eDaemonType, SYSTEM_PROCESS_TYPE.RECONFIRM, SYSTEM_MESSAGE_TYPE.SERVER_DELAY, strMessage );
                                    break;

                                default:
                                    CDebugRule.Log( LOG_TYPE.WARNING, strMessage );
                                    lock( m_rPeer ) { Close(); }
                                    break;
                            }
                            // Cleared so the next EnqueueWriter tries a direct send again, rather
                            // than queuing behind a send that never started.
                            IsEnableEnqueue = false;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// OnSend calls this after IsEmptyWriter returned false, both under the socket lock, so
        /// EnqueueWriter cannot change the chain state between them.
        /// </summary>
        public CEventWriter DequeueWriter()
        {
            lock( ((System.Collections.ICollection)m_queWriter).SyncRoot ) 
            {
                return m_queWriter.Dequeue();
            }
        }

        public bool IsEmptyWriter()
        {
            lock( ((System.Collections.ICollection)m_queWriter).SyncRoot ) 
            {
                return m_queWriter.Count > 0 ? false : true;
            }
        }

        /// <summary>
        /// Completes one read and posts the next. The header phase collects 2 bytes and the body
        /// phase collects size minus 2 bytes; a finished frame is then queued and the header phase
        /// restarts. A socket error or a zero count closes the connection.
        /// </summary>
        public void OnReceive( System.IAsyncResult rResult, System.AsyncCallback rCallback )
        {
            try
            {
                // Copies the field so the lock target cannot be null. The second null check under
                // the lock catches a Close that ran between the copy and the lock.
                Socket rPeer = m_rPeer;
                if( rPeer == null )
                    return;
                lock( rPeer )
                {
                    if( m_rPeer == null )
                        return;
                    SocketError eError;
                    int nCount = m_rPeer.EndReceive( rResult, out eError );
                    if( eError != SocketError.Success ) 
                    {
                        Close();
                        return; 
                    }

                    if( nCount <= 0 ) 
                    {
                        Close();
                        return; 
                    }

                    m_nRead += nCount;

                    // The header phase runs while no reader is pending. A short header read asks
                    // for the rest of the 2 bytes.
                    if( m_rReader == null )
                    {
                        if( m_nRead < 2 )
                        {
                            m_rPeer.BeginReceive( m_aBuffer, m_nRead, 2 - m_nRead, 0, rCallback, this );
                            return;
                        }

                        // The header holds the total frame size including its own 2 bytes, in the
                        // machine's byte order as BitConverter reads it. For a header of 10 the
                        // body is 8 bytes: a reader sized 10 is created and 8 bytes are requested
                        // at offset 0.
                        short shSize = System.BitConverter.ToInt16( m_aBuffer, 0 );
                        int nSize = shSize - 2;
                        // Rejects sizes below 2, which includes headers read as negative shorts,
                        // and bodies larger than m_aBuffer. The error is reported and no further
                        // read is posted.
                        if( nSize < 0 || nSize > m_aBuffer.Length )
                        {
                            string strMessage = string.Format( "CSocketHandler::OnReceive({0}, {1}, {2})", shSize, m_aBuffer.Length, nCount );
                            NetworkComponent.OnClientError( m_eDaemonType, SYSTEM_PROCESS_TYPE.RECONNECT, SYSTEM_MESSAGE_TYPE.SERVER_EXCEPT, strMessage );
                            return;
                        }

                        m_rReader = new CEventReader( shSize );
                        CDebugRule.Assert( m_rReader != null );

                        // Body bytes are counted from 0 and overwrite the header, which the reader
                        // already carries as its size.
                        m_nRead = 0;

                        m_rPeer.BeginReceive( m_aBuffer, 0, nSize, 0, rCallback, this );
                    }
                    else
                    {
                        CDebugRule.Assert( m_rReader != null );

                        // Example: for a 10-byte frame nSize is 8. If 5 bytes arrived, m_nNeed is
                        // 3 and the read resumes at offset 5; once m_nRead reaches 8, the payload
                        // is copied into the reader and queued.
                        int nSize = m_rReader.Size - 2;
                        if( m_nRead == nSize )
                        {
                            m_rReader.SetPayload( m_aBuffer, nSize );
                            EnqueueReader( m_rReader );
                            m_rReader = null;

                            m_nRead = 0;
                            m_nNeed = 0;

                            // Each completed frame is followed by a fresh 2-byte header request,
                            // which keeps the read chain going.
                            m_rPeer.BeginReceive( m_aBuffer, 0, 2, 0, rCallback, this );
                        }
                        else if( m_nRead < nSize )
                        {
                            m_nNeed = nSize - m_nRead;
                            m_rPeer.BeginReceive( m_aBuffer, m_nRead, m_nNeed, 0, rCallback, this );
                        }
                        else
                        {
                            string strMessage = string.Format( "CSocketHandler::OnReceive({0} > {1}, {2}, {3})", m_nRead, nSize, nCount, m_nNeed );
                            NetworkComponent.OnClientError( m_eDaemonType, SYSTEM_PROCESS_TYPE.RECONNECT, SYSTEM_MESSAGE_TYPE.SERVER_EXCEPT, strMessage );
                        }
                    }
                }
            }
            catch( SocketException rSocketException ) 
            {
                SocketError eErrorCode = rSocketException.SocketErrorCode;
                string strMessage = string.Format( "CSocketHandler::OnReceive({0} : {1}, {2})", m_eDaemonType, eErrorCode, rSocketException.Message );
                // A timeout only notifies; a reset or any other error closes the socket.
                switch( eErrorCode )
                {
                    case SocketError.TimedOut:
                        NetworkComponent.OnClientDisconnect( m_eDaemonType, SYSTEM_PROCESS_TYPE.RECONFIRM, SYSTEM_MESSAGE_TYPE.SERVER_DELAY, strMessage );
                        break;

                    case SocketError.ConnectionReset:
                        lock( m_rPeer ) { Close(); }
                        break;

                    default:
                        CDebugRule.Log( LOG_TYPE.WARNING, strMessage );
                        lock( m_rPeer ) { Close(); }
                        break;
                }
            }
        }

        /// <summary>
        /// Completes one send, then either starts the next queued message or clears IsEnableEnqueue
        /// when the queue is empty. The chain started by EnqueueWriter therefore continues until
        /// the queue drains.
        /// </summary>
        public void OnSend( System.IAsyncResult rResult, System.AsyncCallback rCallback )
        {
            try
            {
                lock( m_rPeer )
                {
                    SocketError eError;
                    int nCount = m_rPeer.EndSend( rResult, out eError );
                    if( eError != SocketError.Success ) 
                    {
                        Close();
                        return; 
                    }

                    if( nCount <= 0 ) 
                    {
                        Close();
                        return; 
                    }

                    if( IsEmptyWriter() == false )
                    {
                        CEventWriter rWriter = DequeueWriter();
                        CDebugRule.Assert( rWriter != null );

                        // Stays true while the chain runs, and is cleared only when the queue
                        // drains. It is set first, as the next OnSend may run inside BeginSend.
                        IsEnableEnqueue = true;
                        m_rPeer.BeginSend( rWriter.Buffer, 0, rWriter.Size, 0, rCallback, this );
                    }
                    else
                    {
                        IsEnableEnqueue = false;
                    }
                }
            }
            catch ( SocketException rSocketException )
            {
                SocketError eErrorCode = rSocketException.SocketErrorCode;
                string strMessage = string.Format( "CSocketHandler::OnSend({0} : {1}, {2})", m_eDaemonType, eErrorCode, rSocketException.Message );
                switch( eErrorCode )
                {
                    case SocketError.TimedOut:
                        NetworkComponent.OnClientDisconnect( m_eDaemonType, SYSTEM_PROCESS_TYPE.RECONFIRM, SYSTEM_MESSAGE_TYPE.SERVER_DELAY, strMessage );
                        break;

                    case SocketError.ConnectionReset:
                        lock( m_rPeer ) { Close(); }
                        break;

                    default:
                        CDebugRule.Log( LOG_TYPE.WARNING, strMessage );
                        lock( m_rPeer ) { Close(); }
                        break;
                }
            }
        }
    }
}
