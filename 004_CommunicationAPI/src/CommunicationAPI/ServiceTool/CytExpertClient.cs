/*
 * Keeps one process-wide client on the local named pipe, keeps it connected in the background, and
 * sends each incoming message to a handler chosen by the message's runtime type. Instance creates
 * the client and registers a handler for Connect messages. Connect starts at most one retry thread
 * at a time. A pipe disconnect reports false through ConnectStateChanged and then calls Connect
 * again, so reconnection continues until Stop disposes the pipe. The handler table is static and
 * shared by all callers.
 */
using CommunicationAPI.ServiceTool.Messages;
using CommunicationAPI.ServiceTool.Pipe;
using System;
using System.Collections.Generic;

namespace CommunicationAPI.ServiceTool
{
    public class CytExpertClient : ICytExpertClient
    {
        private static CytExpertClient _cytExpertClient = null;
        private static object _syncObjectForInstance = new object();
        private IPipeClient _pipeClient;

        /// <summary>
        /// Keyed by message type. Registering the same type again replaces the earlier handler.
        /// </summary>
        private static Dictionary<Type, Action<MessageBase>> _dicMessageHandler = new Dictionary<Type, Action<MessageBase>>();
        public static ICytExpertClient Instance()
        {
            lock (_syncObjectForInstance)
            {
                // Set on every call, even when the instance already exists.
                MessageBase.IsClient = true;
                if (_cytExpertClient == null)
                {
                    _cytExpertClient = new CytExpertClient();
                    // Connect messages that arrive after the handshake has completed need an entry
                    // here, otherwise OnMessageReceived would throw for them.
                    RegisterMessageHandler(new Connect(), (MessageBase p) => { });
                }
                return _cytExpertClient;
            }
        }
        private bool _isConnectThreadRunning = false;
       
        public static void RegisterMessageHandler(MessageBase msg, Action<MessageBase> handler)
        {
            _dicMessageHandler[msg.GetType()] = handler;
        }
        internal ISender Sender
        {
            get { return _pipeClient; }
        }
        public Action<bool> ConnectStateChanged { get; set; }

        private object _syncObject = new object();
        private volatile bool _isConnectted = false;
        /// <summary>
        /// The pipe name must match the one CytExpertServer listens on; "." means the local
        /// machine.
        /// </summary>
        private CytExpertClient()
        {
            _pipeClient = new PipeClient(".", "39C61012-4B6E-4C51-A066-7365762B550B");
            _pipeClient.MessageReceived += OnMessageReceived;
            _pipeClient.PipeDisconnected += OnPipeDisconnected;
        }
        /// <summary>
        /// After disposal, PipeClient.Connect throws ObjectDisposedException. That exception is
        /// what ends the retry loop below.
        /// </summary>
        public void Stop()
        {
            _pipeClient.Dispose();
        }
        public void Connect()
        {
            lock (this)
            {
                // This flag, guarded by lock(this), keeps a second Connect call from starting a
                // parallel retry thread while one is still running.
                if (_isConnectThreadRunning)
                    return;
                _isConnectThreadRunning = true;
            }
            var thConnect = new System.Threading.Thread(() =>
             {
                 while (true)
                 {
                     lock (_syncObject)
                     {
                         try
                         {
                             // Each attempt can block for up to 5000 ms. Timeout, Failed and
                             // Disconnected results all lead to a 500 ms pause and another
                             // attempt.
                             if (_pipeClient.Connect(5000) == ConnectState.Connected)
                             {
                                 _isConnectted = true;

                                 if (ConnectStateChanged != null)
                                 {
                                     ConnectStateChanged(true);
                                 }

                                 break;
                             }
                         }
                         catch (ObjectDisposedException)
                         {
                             break;
                         }
                         System.Threading.Thread.Sleep(500);
                     }

                 }
                 // Clears the flag so that the next disconnect can start a fresh retry thread.
                 lock (this)
                 {
                     _isConnectThreadRunning = false;
                 }
             })
            { IsBackground = true };
            thConnect.Start();
        }
        private void OnMessageReceived(object sender, MessageReceivedEventArgs e)
        {
            MessageBase msg = e.Message;
            // An unregistered type throws on the pipe's read thread. PipeClient.ReadCallback
            // catches that exception and raises PipeDisconnected, which triggers a reconnect.
            if (_dicMessageHandler.ContainsKey(e.Message.GetType()))
            {
                _dicMessageHandler[msg.GetType()](msg);
            }
            else
            {
                throw new NotImplementedException(e.Message.GetType().ToString());
            }
        }

        private void OnPipeDisconnected(object sender, PipeDisconnectedArgs e)
        {
            // ConnectStateChanged(false) is raised only once per connected period, but Connect is
            // called on every disconnect event.
            if (_isConnectted)
            {
                _isConnectted = false;
                if (ConnectStateChanged != null)
                {
                    ConnectStateChanged(false);
                }
            }
            Connect();
        }
    }
}
