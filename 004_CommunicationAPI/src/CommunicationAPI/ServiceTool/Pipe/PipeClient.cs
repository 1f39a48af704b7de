/*
 * Connects to a named pipe in message mode and exchanges BinaryFormatter-serialized MessageBase
 * objects asynchronously. Connect opens the stream, starts the read loop, sends a Connect
 * handshake, then waits on _connectEvent until the first reply or a disconnect settles
 * _connectState. Send is request/response: it records the outgoing message, and the read loop
 * swaps in the reply that has the same UID and signals _sendEvent. Other incoming messages go to
 * MessageReceived. Any read, write or connection failure raises PipeDisconnected after releasing
 * both kinds of waiter.
 */
using System;
using System.IO.Pipes;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using CommunicationAPI.ServiceTool.Messages;

namespace CommunicationAPI.ServiceTool.Pipe
{
    internal sealed class PipeClient : IPipeClient
    {
        private bool _disposed;
        private string _serverName;
        private string _pipeName;
        /// <summary>
        /// Holds the pending request, then the matching reply. It is null when no Send is waiting
        /// or when the wait failed.
        /// </summary>
        private MessageBase _sendingMessage;
        private NamedPipeClientStream _clientStream;
        /// <summary>
        /// This is non-null only while Connect is waiting for the handshake reply. Whichever path
        /// sets it to null under lock(this) first decides the connect outcome.
        /// </summary>
        private EventWaitHandle _connectEvent;
        private ConnectState _connectState;
        private IFormatter _formatter = new BinaryFormatter();
        private EventWaitHandle _sendEvent = new AutoResetEvent(false);
        /// <summary>
        /// Each Connect call overwrites this, so later Send waits use the last connect timeout.
        /// </summary>
        private int _sendTimeout = 5000;

        public PipeClient(string serverName, string pipeName)
        {
            this._serverName = serverName;
            this._pipeName = pipeName;
        }

        public event EventHandler<MessageReceivedEventArgs> MessageReceived;

        public event EventHandler<PipeDisconnectedArgs> PipeDisconnected;

        public ConnectState Connect(int timeout = 5000)
        {
            if (_disposed)
                throw new ObjectDisposedException(typeof(PipeClient).Name);

            if (timeout < 0)
                throw new ArgumentOutOfRangeException();

            _sendTimeout = timeout;

            // Replaces any earlier stream, so repeated Connect calls from the retry loop do not
            // leave old streams open.
            if (_clientStream != null)
            {
                _clientStream.Close();
                _clientStream.Dispose();
            }

            // 建立客户端连接
            _clientStream = new NamedPipeClientStream(_serverName, _pipeName, PipeDirection.InOut, PipeOptions.Asynchronous);

            // 建立事件句柄
            EventWaitHandle waitHandle;
            lock (this)
            {
                _connectEvent = new ManualResetEvent(false);
                waitHandle = _connectEvent;
                // Failed is the default result if the event is set without a state being chosen.
                _connectState = ConnectState.Failed;
            }

            int t1 = Environment.TickCount;

            // 连接服务端并等待服务端返回连接消息
            try
            {
                _clientStream.Connect(timeout);
            }
            catch (Exception)
            {
                // Any failure to open the pipe within the timeout is reported as Timeout.
                return ConnectState.Timeout;
            }

            _clientStream.ReadMode = PipeTransmissionMode.Message;// 设置为消息传输模式

            // 建立消息接受者状态并启动接受
            var pcs = new PipeClientState(_clientStream);
            // Reading starts before the handshake is sent, so the server's reply cannot arrive
            // unobserved.
            _clientStream.BeginRead(pcs.Buffer, 0, pcs.Buffer.Length, this.ReadCallback, pcs);
                    

            SendConnect(new Connect());

            // 等待服务端返回结果
            int t = Environment.TickCount - t1;
            // Only the time left is spent waiting. For example, with timeout 5000 and an open that
            // took 1200 ms, the wait is 3800 ms; if nothing is left, it does not wait at all.
            int w = timeout - t;
            if (w <= 0 || !waitHandle.WaitOne(w))
            {
                lock (this)
                {
                    // The read callback may have settled the handshake at the same moment. Timeout
                    // applies only if it has not.
                    if (_connectEvent != null)
                    {
                        _connectState = ConnectState.Timeout;
                        _connectEvent = null;
                    }
                }
            }

            waitHandle.Dispose();

            return _connectState;
        }

        /// <summary>
        /// Fire-and-forget: it does not wait for a reply. It returns obj, or null if serialization
        /// or starting the write throws.
        /// </summary>
        public MessageBase SendConnect(MessageBase obj)
        {
            try
            {
                byte[] buffer = MessageBase.ToBuffer(obj);

                InternalSend(buffer);
                return obj;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private object _sendMsgLocker = new object();
        /// <summary>
        /// Calls are serialized by _sendMsgLocker, so only one request waits at a time. Returns the
        /// reply with the same UID, or null on timeout, disconnect or exception.
        /// </summary>
        public MessageBase Send(MessageBase obj)
        {
            lock (_sendMsgLocker)
            {
                try
                {
                    lock (this)
                    {
                       
                        _sendingMessage = obj;
                    }
                   byte[] buffer = MessageBase.ToBuffer(obj);

                    InternalSend(buffer);

                    // On timeout the pending message is cleared, so a late reply no longer matches
                    // and goes to MessageReceived instead.
                    if (!_sendEvent.WaitOne(_sendTimeout))
                    {
                        lock (this)
                        {
                            _sendingMessage = null;
                        }
                    }

                    lock (this)
                    {
                        // Return the message, if it is success 
                        // Or, it will return null
                        MessageBase msg = _sendingMessage;
                        _sendingMessage = null;
                        return msg;
                    }
                }
                catch (Exception e)
                {
                    RaisePipeDisconnectedEvent(new PipeDisconnectedArgs(e.Message));
                    return null;
                }

            }
        }

        /// <summary>
        /// Starts an asynchronous write, and SendCallback completes it. An empty buffer is skipped
        /// without notice. A closed pipe raises PipeDisconnected, which releases a waiting Send
        /// with null.
        /// </summary>
        private void InternalSend(byte[] buffer)
        {
            if (_disposed)
                throw new ObjectDisposedException(typeof(PipeClient).Name);

            if (_clientStream.IsConnected)
            {
                if (buffer.Length != 0
                    && _clientStream.CanWrite)
                {
                    // Send message
                    _clientStream.BeginWrite(buffer, 0, buffer.Length, SendCallback, _clientStream);
                }
            }
            else
            {
                // PipeServer has closed
                RaisePipeDisconnectedEvent(new PipeDisconnectedArgs(string.Empty));
            }
        }


        private void SendCallback(IAsyncResult iar)
        {
            NamedPipeClientStream clientStream = (NamedPipeClientStream)iar.AsyncState;

            // The callback returns without calling EndWrite when the stream is no longer writable.
            if (!clientStream.CanWrite)
                return;

            try
            {
                clientStream.EndWrite(iar);
            }
            catch (Exception e)
            {
                RaisePipeDisconnectedEvent(new PipeDisconnectedArgs(e.Message));
            }
        }

        /// <summary>
        /// Appends each read chunk to pcs.Message until the pipe reports the message is complete.
        /// For example, a 20000-byte message arrives as 8192 + 8192 + 3616 bytes and is
        /// deserialized once.
        /// </summary>
        private void ReadCallback(IAsyncResult ar)
        {
            try
            {
                var pcs = (PipeClientState)ar.AsyncState;
                // A zero-byte read means the server closed the pipe.
                int count = pcs.PipeClientStream.EndRead(ar);

                // PipeServer has disconnected
                if (count == 0)
                {
                    RaisePipeDisconnectedEvent(new PipeDisconnectedArgs(string.Empty));
                    return;
                }

                pcs.Message.Write(pcs.Buffer, 0, count);

                // Message received
                if (pcs.PipeClientStream.IsMessageComplete)
                {
                    // Rewinds the accumulated stream before deserializing and empties it
                    // afterwards, so the next message starts from an empty buffer.
                    pcs.Message.Position = 0;
                    RaiseMessageReceivedEvent(new MessageReceivedEventArgs((MessageBase)_formatter.Deserialize(pcs.Message)));
                    pcs.Message.SetLength(0);
                }

                // Reissues the read to keep the loop going; once the pipe is closed or unreadable,
                // it reports a disconnect instead.
                if (pcs.PipeClientStream.IsConnected
                    && pcs.PipeClientStream.CanRead)
                {

                    // Begin Next Read
                    pcs.PipeClientStream.BeginRead(pcs.Buffer, 0, PipeClientState.BufferSize, ReadCallback, pcs);
                }
                else
                {
                    // PipeServer has closed
                    RaisePipeDisconnectedEvent(new PipeDisconnectedArgs(string.Empty));
                }
            }
            catch (Exception e)
            {
                // This also catches deserialization errors and exceptions thrown by
                // MessageReceived handlers, and turns them into a disconnect.
                RaisePipeDisconnectedEvent(new PipeDisconnectedArgs(e.Message));
            }

        }

        private void RaiseMessageReceivedEvent(MessageReceivedEventArgs e)
        {
            lock (this)
            {
                // While a handshake is pending, the first incoming message only settles it. The
                // result is Failed only for a Connect message that failed or carries the wrong
                // GUID; any other message counts as Connected.
                if (_connectEvent != null)
                {
                    if (e.Message is CommunicationAPI.ServiceTool.Messages.Connect && (e.Message.IsSuccess == false || new Guid(CommunicationAPI.ServiceTool.Messages.Connect.HANDSHAKEGUID) != (e.Message as Connect).HandshakeGUID))
                    {
                        _connectState = ConnectState.Failed;
                    }
                    else
                    {
                        _connectState = ConnectState.Connected;
                    }
                    _connectEvent.Set();
                    _connectEvent = null;
                    return;
                }
            }

            // 主动发送消息
            EventHandler<MessageReceivedEventArgs> handler = MessageReceived;
            // A reply whose UID matches the pending request replaces it and wakes Send. Every
            // other message goes to subscribers.
            if (_sendingMessage != null && _sendingMessage.UID == e.Message.UID)
            {
                lock (this)
                {
                    _sendingMessage = e.Message;
                }
                this._sendEvent.Set();
            }
            else if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Wakes a waiting Send only if a request is pending; that Send then returns null.
        /// </summary>
        private void SendMessageFailed()
        {
            bool bl = false;
            lock (this)
            {
                if (_sendingMessage != null)
                {
                    _sendingMessage = null;
                    bl = true;
                }
            }

            if (bl)
            {
                this._sendEvent.Set();
            }
        }

        /// <summary>
        /// The order matters: a pending Connect ends as Disconnected, a pending Send is released,
        /// and only then are subscribers notified, so handlers that reconnect do not race the old
        /// waiters.
        /// </summary>
        private void RaisePipeDisconnectedEvent(PipeDisconnectedArgs e)
        {
            lock (this)
            {
                if (this._connectEvent != null)
                {
                    this._connectState = ConnectState.Disconnected;
                    _connectEvent.Set();
                    _connectEvent = null;
                }
            }
            this.SendMessageFailed();

            EventHandler<PipeDisconnectedArgs> handler = PipeDisconnected;
            if (handler != null)
                handler(this, e);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Runs only once. Later Connect or InternalSend calls throw ObjectDisposedException.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing && _clientStream != null)
                    _clientStream.Dispose();

                _disposed = true;
            }
        }
    }
}
