using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Kernel.Interface.Device;
using NetSocket = System.Net.Sockets.Socket;

namespace Socket.TCP
{
    public class TCPConnectionArg : EventArgs
    {
        public TCPConnectionArg(IPEndPoint remoteEndPoint)
        {
            RemoteEndPoint = remoteEndPoint;
        }

        public IPEndPoint RemoteEndPoint { get; private set; }
    }

    /// <summary>
    /// TCP client of the instrument control service. StartConnect connects in the background (and, with autoReconnect,
    /// again after each loss); ClientConnected / ClientDisconnected follow the connection; TcpConn is the IDevice
    /// that the ProtocolDriver reads and writes.
    /// </summary>
    public class TCPClient
    {
        private const int RECONNECT_INTERVAL_MS = 1000;
        private readonly IPEndPoint _serverEndPoint;
        private readonly bool _autoReconnect;
        private readonly TcpConnection _connection;
        private readonly ManualResetEvent _stopEvent = new ManualResetEvent(false);
        private Thread _connectThread;
        private int _connectTimeoutMs = 5000;

        public TCPClient(IPAddress serverAddress, int serverPort, bool autoReconnect)
        {
            _serverEndPoint = new IPEndPoint(serverAddress, serverPort);
            _autoReconnect = autoReconnect;
            _connection = new TcpConnection();
        }

        public event EventHandler<TCPConnectionArg> ClientConnected;
        public event EventHandler<TCPConnectionArg> ClientDisconnected;

        public IDevice TcpConn
        {
            get { return _connection; }
        }

        /// <summary>
        /// Told whether an attempt to reach the service succeeded, so that the host can start the service when it did not.
        /// </summary>
        public Action<bool> PrepareService { private get; set; }

        public void SetTimeout(int milliSecond)
        {
            _connectTimeoutMs = milliSecond;
            _connection.SetTransTimeout((uint)milliSecond);
        }

        public void StartConnect()
        {
            _stopEvent.Reset();
            _connectThread = new Thread(ConnectMain) { Name = "TCPClient", IsBackground = true };
            _connectThread.Start();
        }

        /// <summary>
        /// Ends the connection; ClientDisconnected is raised if it was up.
        /// </summary>
        public void StopConnect()
        {
            _stopEvent.Set();
            _connection.Detach();
            var thread = _connectThread;
            if (thread != null && thread != Thread.CurrentThread)
            {
                thread.Join(_connectTimeoutMs + RECONNECT_INTERVAL_MS);
            }
        }

        private void ConnectMain()
        {
            while (!_stopEvent.WaitOne(0))
            {
                var socket = new NetSocket(_serverEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };
                bool connected;
                try
                {
                    connected = socket.ConnectAsync(_serverEndPoint).Wait(_connectTimeoutMs) && socket.Connected;
                }
                catch (AggregateException)
                {
                    connected = false;
                }

                PrepareService?.Invoke(connected);
                if (connected)
                {
                    var lost = _connection.Attach(socket);
                    ClientConnected?.Invoke(this, new TCPConnectionArg(_serverEndPoint));
                    WaitHandle.WaitAny(new WaitHandle[] { lost, _stopEvent });
                    _connection.Detach();
                    ClientDisconnected?.Invoke(this, new TCPConnectionArg(_serverEndPoint));
                }
                else
                {
                    socket.Close();
                }

                if (!_autoReconnect || _stopEvent.WaitOne(RECONNECT_INTERVAL_MS))
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// The IDevice over one TCP connection at a time. Run starts a reader that hands the driver the 5-byte frame header,
    /// then exactly the count the driver asks for with AsyncRead, and so on, one frame at a time.
    /// </summary>
    internal class TcpConnection : IDevice
    {
        private const int FRAME_HEADER_LENGTH = 5;
        private readonly object _sendLocker = new object();
        private NetSocket _socket;
        private ManualResetEvent _lost;
        private Thread _readThread;
        private int _nextReadLength = FRAME_HEADER_LENGTH;
        private int _lastError;

        public IDriverContext Context { get; set; }

        internal WaitHandle Attach(NetSocket socket)
        {
            lock (this)
            {
                _socket = socket;
                _lost = new ManualResetEvent(false);
                _readThread = null;
                return _lost;
            }
        }

        internal void Detach()
        {
            lock (this)
            {
                _socket?.Close();
                _socket = null;
                _lost?.Set();
            }
        }

        public bool Open()
        {
            return true;
        }

        public bool Close()
        {
            Detach();
            return true;
        }

        public bool Run()
        {
            lock (this)
            {
                if (_socket == null || _readThread != null)
                {
                    return false;
                }
                _nextReadLength = FRAME_HEADER_LENGTH;
                var socket = _socket;
                var lost = _lost;
                _readThread = new Thread(() => ReadMain(socket, lost)) { Name = "TcpConnection", IsBackground = true };
                _readThread.Start();
                return true;
            }
        }

        public bool Stop()
        {
            return true;
        }

        public bool SyncWrite(byte[] buffer)
        {
            var socket = _socket;
            var lost = _lost;
            if (socket == null)
            {
                return false;
            }
            try
            {
                lock (_sendLocker)
                {
                    var sent = 0;
                    while (sent < buffer.Length)
                    {
                        sent += socket.Send(buffer, sent, buffer.Length - sent, SocketFlags.None);
                    }
                }
                return true;
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
                // a connection that cannot be written to is lost, even before its reader runs
                _lastError = (e as SocketException)?.ErrorCode ?? -1;
                lost?.Set();
                return false;
            }
        }

        /// <summary>
        /// Called by the driver while it decodes: the next read takes exactly this many bytes.
        /// </summary>
        public bool AsyncRead(int length)
        {
            _nextReadLength = length;
            return true;
        }

        public bool SyncRead(int length)
        {
            return false;
        }

        public void SetTransTimeout(uint ulMilliSecond)
        {
            var socket = _socket;
            if (socket != null)
            {
                socket.SendTimeout = (int)ulMilliSecond;
            }
        }

        public bool IsNormal()
        {
            return _socket != null;
        }

        public int GetLastError()
        {
            return _lastError;
        }

        private void ReadMain(NetSocket socket, ManualResetEvent lost)
        {
            try
            {
                while (true)
                {
                    var buffer = new byte[_nextReadLength];
                    _nextReadLength = FRAME_HEADER_LENGTH;
                    var read = 0;
                    while (read < buffer.Length)
                    {
                        var count = socket.Receive(buffer, read, buffer.Length - read, SocketFlags.None);
                        if (count == 0)
                        {
                            return;
                        }
                        read += count;
                    }
                    _lastError = (int)Context.MessageReceived(buffer);
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
                _lastError = (e as SocketException)?.ErrorCode ?? -1;
            }
            finally
            {
                lost.Set();
            }
        }
    }
}
