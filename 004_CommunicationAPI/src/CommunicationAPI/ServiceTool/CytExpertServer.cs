/*
 * Hosts the named-pipe endpoint that CytExpertClient connects to, and sends incoming messages to
 * handlers keyed by runtime type. Instance creates the server once, which starts the pipe, then
 * registers the handshake handler and a Test echo handler. When the pipe breaks, the server
 * disposes it and starts a new one so that another client can connect. Dispatch and restart run
 * under the same lock, so they never overlap.
 */
using CommunicationAPI.ServiceTool.Messages;
using CommunicationAPI.ServiceTool.Pipe;
using System;
using System.Collections.Generic;
using System.IO.Pipes;

namespace CommunicationAPI.ServiceTool
{
    public class CytExpertServer
    {
        private static CytExpertServer _cytExpertServer = null;
        private static object _syncObjectForInstance = new object();
        private IPipeServer _namedPipedServer;
        /// <summary>
        /// Static and keyed by message type; a later registration for a type overwrites the earlier
        /// one.
        /// </summary>
        private static Dictionary<Type,Action<MessageBase>> _dicMessageHandler=new Dictionary<Type, Action<MessageBase>>();
        public static CytExpertServer Instance()
        {
            lock (_syncObjectForInstance)
            {
                MessageBase.IsClient = false;
                if (_cytExpertServer == null)
                {
                    _cytExpertServer = new CytExpertServer();
                    RegisterMessageHandler(new Connect(), (MessageBase msg) =>
                    {
                        Connect connect =msg as Connect;
                        // A reply is sent only when the GUID matches. A client sending a
                        // mismatched Connect gets no answer, and its PipeClient.Connect waits
                        // until its timeout runs out.
                        msg.IsSuccess = false;
                        var guid = new Guid(Connect.HANDSHAKEGUID);
                        if (guid == connect.HandshakeGUID)
                        {
                            // This static flag is set here and is not reset anywhere in this
                            // class.
                            CommunicationAPI.ServiceTool.Pipe.PipeServer.IsConnectServiceToolSuccess = true;
                            msg.IsSuccess = true;
                            msg.Send();
                        }
                    });

                    RegisterMessageHandler(new Test(), (MessageBase m) => {
                        Test t = (m as Test);
                        // Replies to every Test message with the fixed text "123".
                        t.Message = "123";
                        t.Send();
                    });
                }
                return _cytExpertServer;
            }
        }
        public static void Stop()
        {
            try
            {
                // Calling Instance() here creates and starts a server if none exists. Any
                // exception during stop or dispose is ignored.
                IPipeServer pipe = Instance().Sender as IPipeServer;
                pipe.Stop();
                pipe.Dispose();
            }
            catch (Exception){}
           
        }
        public static void RegisterMessageHandler(MessageBase msg,Action<MessageBase> handler)
        {
            _dicMessageHandler[msg.GetType()] = handler;
        }
        internal ISender Sender
        {
            get { return _namedPipedServer; }
        }
        private CytExpertServer()
        {
            Start();
        }
        private void Start()
        {
            try
            {
                // Uses the same pipe name as the one CytExpertClient opens.
                _namedPipedServer = new PipeServer("39C61012-4B6E-4C51-A066-7365762B550B", PipeDirection.InOut);
                _namedPipedServer.MessageReceived += RequestRecieved;
                _namedPipedServer.PipeDisconnected += ConnectionBroken;
                _namedPipedServer.Start();
            }
            catch (Exception )
            {
            }
        }
        /// <summary>
        /// Runs when the client goes away: the old pipe is discarded and a new one is started to
        /// accept the next client.
        /// </summary>
        private void ConnectionBroken(object sender, PipeDisconnectedArgs pipeDisconnectedArgs)
        {
            lock (this)
            {
                _namedPipedServer.Dispose();
                Start();
            }
        }
        private void RequestRecieved(object sender, MessageReceivedEventArgs e)
        {
            lock (this)
            {
                MessageBase msg = e.Message;
                if (_dicMessageHandler.ContainsKey(e.Message.GetType()))
                {
                    _dicMessageHandler[msg.GetType()](msg);
                }
                else
                {
                    // Unregistered message types throw here, while the lock is held.
                    throw new NotImplementedException(e.Message.GetType().ToString());
                }
            }
        }
    }
}
