/*
 * Carries a server IP address and port as public fields for an event handler.
 */
using System;

namespace CommunicationAPI
{
    public class SetDataSeverEventArgs : EventArgs
    {
        public string ServerIPAddress;
        public int ServerPort;
        public SetDataSeverEventArgs(string ip, int port)
        {
            ServerIPAddress = ip;
            ServerPort = port;
        }
    }
}
