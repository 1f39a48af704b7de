/*
 * Carries one request through ProcessCenter: the request, its send time and timeout, the package
 * context that matches the reply, and the outcome as a response or a non-zero error. CommandEvent
 * is set on completion.
 */
using System;
using System.Threading;
using Kernel.Interface.Protocol;

namespace Kernel.CommunicationCenter
{
    public class ProcessHandler
    {
        public DateTime RequestTimeStamp { get; set; }
        public uint TimeoutMS { get; set; }

        public ICmdWrapper Request;

        public ManualResetEvent CommandEvent;
        public ICmdWrapper Response;
        public uint SendCommandError;
        public uint PkgContextID;
        
        public ProcessHandler()
        {
            IsAsyncCmd = false;
        }

        public bool ProcessedHandler
        {
            get { return (Response != null || SendCommandError != 0); }
        }

        public Action<ProcessHandler> AsyncDelegate;
        public bool IsAsyncCmd { get; set; }
        public object AsyncPollingCmd { get; set; }

        public bool IsTimeout()
        {
            // Strict comparison: with TimeoutMS 500, an elapsed 500 ms gives false and 501 ms
            // gives true.
            if ((DateTime.Now - RequestTimeStamp).TotalMilliseconds > TimeoutMS)
            {
                return true;
            }
            
            return false;
        }
    }
}
