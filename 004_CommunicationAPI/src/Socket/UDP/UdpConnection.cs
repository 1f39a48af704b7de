using System;
using System.Net;
using System.Net.Sockets;
using Kernel.Interface.Device;
using NetSocket = System.Net.Sockets.Socket;

namespace Socket.UDP
{
    /// <summary>
    /// The IDevice of the camera image channel: one datagram is one frame. Open binds the first free local port of the
    /// range; SyncRead waits for one datagram and hands it to the driver, whose result GetLastError then returns.
    /// </summary>
    public class UdpConnection : IDevice
    {
        private readonly int _localPortFrom;
        private readonly int _localPortTo;
        private readonly IPEndPoint _serverEndPoint;
        private int _sendTimeoutMs;
        private int _receiveTimeoutMs;
        private NetSocket _socket;
        private int _lastError;

        public UdpConnection(int localPortFrom, int localPortTo, int sendTimeoutMs, int receiveTimeoutMs, IPAddress serverAddress, int serverPort)
        {
            _localPortFrom = localPortFrom;
            _localPortTo = localPortTo;
            _sendTimeoutMs = sendTimeoutMs;
            _receiveTimeoutMs = receiveTimeoutMs;
            _serverEndPoint = new IPEndPoint(serverAddress, serverPort);
        }

        public IDriverContext Context { get; set; }

        public bool Open()
        {
            for (var port = _localPortFrom; port < _localPortTo; port++)
            {
                var socket = new NetSocket(_serverEndPoint.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
                try
                {
                    socket.Bind(new IPEndPoint(IPAddress.Any, port));
                    socket.SendTimeout = _sendTimeoutMs;
                    socket.ReceiveTimeout = _receiveTimeoutMs;
                    _socket = socket;
                    return true;
                }
                catch (SocketException)
                {
                    socket.Close();
                }
            }
            return false;
        }

        public bool Close()
        {
            _socket?.Close();
            _socket = null;
            return true;
        }

        public bool Run()
        {
            return _socket != null || Open();
        }

        public bool Stop()
        {
            return true;
        }

        public bool SyncWrite(byte[] buffer)
        {
            try
            {
                return _socket != null && _socket.SendTo(buffer, _serverEndPoint) == buffer.Length;
            }
            catch (SocketException e)
            {
                _lastError = e.ErrorCode;
                return false;
            }
        }

        public bool AsyncRead(int length)
        {
            return true;
        }

        public bool SyncRead(int length)
        {
            if (_socket == null)
            {
                return false;
            }
            var buffer = new byte[65536];
            EndPoint remote = new IPEndPoint(IPAddress.Any, 0);
            try
            {
                var count = _socket.ReceiveFrom(buffer, ref remote);
                Array.Resize(ref buffer, count);
            }
            catch (SocketException e)
            {
                _lastError = e.ErrorCode;
                return false;
            }
            _lastError = (int)Context.MessageReceived(buffer);
            return true;
        }

        public void SetTransTimeout(uint ulMilliSecond)
        {
            _sendTimeoutMs = _receiveTimeoutMs = (int)ulMilliSecond;
            if (_socket != null)
            {
                _socket.SendTimeout = _socket.ReceiveTimeout = _sendTimeoutMs;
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
    }
}
