/*
 * Event arguments that carry one connected flag, set at construction.
 */
using System;

namespace CommunicationAPI
{
    public class ConnectEventArgs : EventArgs
    {
        public bool IsConnectd;

        public ConnectEventArgs(bool isConnectd)
        {
            IsConnectd = isConnectd;
        }
    }
}
