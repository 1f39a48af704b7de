/*
 * Carries the error text of a pipe disconnect; it is empty for a normal close.
 */
using System;

namespace CommunicationAPI.ServiceTool.Pipe
{
    public class PipeDisconnectedArgs : EventArgs
    {
        public PipeDisconnectedArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }
}
