/*
 * Carries one deserialized MessageBase to MessageReceived subscribers.
 */
using System;
using CommunicationAPI.ServiceTool.Messages;

namespace CommunicationAPI.ServiceTool.Pipe
{
    public class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(MessageBase message)
        {
            Message = message;
        }

        public MessageBase Message { get; private set; }
    }
}
