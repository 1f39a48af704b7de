/*
 * Runs requests against the driver on a background sender thread and matches replies back to them
 * by package context. SendRequest queues a handler and signals the queue event. The sender thread
 * dequeues it, stamps its send time, records it as pending and calls the driver.
 * HandleReceivedMessage completes the pending entry for an incoming context, and a second thread
 * expires pending entries whose timeout has passed. ResponseAllMessages completes everything still
 * queued or pending with one response. Open must run before SendRequest, because Open creates the
 * queue and event that SendRequest uses.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Kernel.Interface.Driver;
using Kernel.Interface.Protocol;
using System.Diagnostics;

namespace Kernel.CommunicationCenter
{
    // ReSharper disable once InconsistentNaming
    public class ProcessCenter : IProcessCenter
    {
        /// <summary>
        /// Throws on a null handler or a null request. Enqueue and signal run under the same lock
        /// the sender thread holds while dequeuing, so the event cannot be reset between them.
        /// </summary>
        public void SendRequest(ProcessHandler handler)
        {
            if (handler == null)
            {
                throw new Exception("command handler is empty!");
            }

            if (handler.Request == null)
            {
                throw new Exception("request command is empty!");
            }
            
            lock (this)
            {
                _commandSendQueue.Enqueue(handler);
                _queueEvent?.Set();
            }
        }
        
        #region Construct & Destruct

        /// <summary>
        /// The pending map and the checker's stop event are created once and reused across
        /// Open/Close cycles; the send queue and queue event are recreated by each Open.
        /// </summary>
        public ProcessCenter(IDriver ownerDriver)
        {
            _driver = ownerDriver;
            _pendingProcessHandlers = new ConcurrentDictionary<uint, ProcessHandler>();
            _killTimeoutCheckEvent = new AutoResetEvent(false);
        }

        #endregion

        #region IProcessCenter Interface

        public string DeviceName { get; set; }
        
        public void Open()
        {
            _sendCommandThread = new Thread(SendCommandMain) {Name = "SendCommandMain", IsBackground = true};
            _responseTimeoutCheckerThread =
                new Thread(ResponseTimeoutChecker) {Name = "ResponseTimeoutChecker", IsBackground = true};

            // Clears the manual-reset stop signal left by a previous Close, so the new sender
            // thread does not exit at once.
            _killThreadEvent.Reset();
            
            _queueEvent = new ManualResetEvent(false);
            _commandSendQueue = new ConcurrentQueue<ProcessHandler>();

            _sendCommandThread.Start();
            _responseTimeoutCheckerThread.Start();
            _pendingProcessHandlers.Clear();
        }

        public void Start()
        {
            _driver.StartRun();
        }

        public void Stop()
        {

        }

        /// <summary>
        /// Stops the timeout checker first and then the sender thread, each with a bounded join
        /// that throws TimeoutException when exceeded. Only after both have stopped are the queue
        /// drained, the pending map cleared and the device stopped.
        /// </summary>
        public void Close()
        {
            _killTimeoutCheckEvent.Set();
            if (!_responseTimeoutCheckerThread.Join(100))
            {
                throw new TimeoutException();
            }

            _killThreadEvent.Set();
            if (!_sendCommandThread.Join(5000))
            {
                throw new TimeoutException();
            }
            
            while (_commandSendQueue.Count > 0)
            {
                ProcessHandler tmp;
                _commandSendQueue.TryDequeue(out tmp);
            }
            _pendingProcessHandlers.Clear();
            _sendCommandThread = null;
            _queueEvent.Close();
            _queueEvent = null;
            
            _driver.EndRun();
        }

        public ResponseReceivedHandler OnResponseReceived { get; set; }

        /// <summary>
        /// Gathers the pending handlers and everything still queued, empties both, and completes
        /// each with the same response. All of this runs under the lock, so the sender thread
        /// cannot dequeue or register a handler partway through.
        /// </summary>
        public void ResponseAllMessages(ICmdWrapper response)
        {
            var processHandlers = new List<ProcessHandler>();
            lock (this)
            {
                _queueEvent?.Reset();
                processHandlers.AddRange(_pendingProcessHandlers.Values);
                while (_commandSendQueue.Count > 0)
                {
                    ProcessHandler tmp;
                    var bresult = _commandSendQueue.TryDequeue(out tmp);
                    if (bresult)
                    {
                        processHandlers.Add(tmp);
                    }
                    else
                    {
                        break;
                    }
                }
                _pendingProcessHandlers.Clear();
                foreach (var item in processHandlers)
                {
                    EndProcessHandler(item, response);
                }
            }
        }

        /// <summary>
        /// Context 0 marks a message tied to no request: it is wrapped in a fresh handler and
        /// passed straight to OnResponseReceived, or dropped when no callback is set. Any other
        /// context completes the matching pending handler; an unknown or already expired context is
        /// ignored.
        /// </summary>
        public void HandleReceivedMessage(uint cmdName, ICmdWrapper cmd, List<byte> buffer, uint pkgcontext)
        {
            if (pkgcontext == 0)
            {
                if (OnResponseReceived != null)
                {
                    var responseHandler = new ProcessHandler
                    {
                        Response = cmd,
                        PkgContextID = pkgcontext
                    };
                    OnResponseReceived(responseHandler);
                }
                return;
            }
            
            ProcessHandler processHandler;
            
            // TryRemove lets only one path complete a handler, even if the timeout checker or a
            // send failure tries to remove the same context at the same moment.
            if (_pendingProcessHandlers.TryRemove(pkgcontext, out processHandler))
            {
                EndProcessHandler(processHandler, cmd);
            }
        }

        #endregion

        #region Function

        /// <summary>
        /// Polls every 10 ms until Close signals the stop event. Each pass snapshots the pending
        /// handlers and completes any whose IsTimeout is true with Driver_TimeOut. That code is the
        /// bare enum value, without the module ID that ProtocolDriver puts in the upper 16 bits.
        /// </summary>
        private void ResponseTimeoutChecker()
        {
            var pendingHandler = new List<ProcessHandler>();
            while (true)
            {
                var isSignalled = _killTimeoutCheckEvent.WaitOne(10);
                if (!isSignalled)
                {
                    pendingHandler.Clear();
                    pendingHandler.AddRange(_pendingProcessHandlers.Values);
                    foreach (var item in pendingHandler)
                    {
                        if (item.IsTimeout())
                        {
                            ProcessHandler tmp;
                            if (_pendingProcessHandlers.TryRemove(item.PkgContextID, out tmp))
                            {
                                EndProcessHandler(tmp, (uint)DriverError.Driver_TimeOut);
                            }
                        }
                    }
                }
                else
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Records the error code, wakes any waiter on CommandEvent, and, for async handlers only,
        /// calls AsyncDelegate and then OnResponseReceived.
        /// </summary>
        private void EndProcessHandler(ProcessHandler handler, uint sendCommandError)
        {
            handler.SendCommandError = sendCommandError;
            handler.CommandEvent.Set();
            if (handler.IsAsyncCmd)
            {
                handler.AsyncDelegate(handler);
                
                if (OnResponseReceived != null)
                {
                    OnResponseReceived(handler);
                }
            }
        }

        /// <summary>
        /// Same completion path as the error overload, but stores the response. ProcessedHandler
        /// becomes true only if that response is non-null.
        /// </summary>
        private void EndProcessHandler(ProcessHandler handler, ICmdWrapper responseWrapper)
        {           
            handler.Response = responseWrapper;
            handler.CommandEvent.Set();
            if (handler.IsAsyncCmd)
            {
                handler.AsyncDelegate(handler);
                if (OnResponseReceived != null)
                {
                    OnResponseReceived(handler);
                }
            }
        }

        /// <summary>
        /// Resets the queue event once the queue is empty, so the sender thread blocks instead of
        /// spinning. Returns null if the queue was already empty.
        /// </summary>
        private ProcessHandler DequeueRequest()
        {
            ProcessHandler tmp;
            _commandSendQueue.TryDequeue(out tmp);
            if (_commandSendQueue.Count == 0)
            {
                _queueEvent.Reset();
            }
            return tmp;
        }

        /// <summary>
        /// Waits up to 250 ms on the stop event and the queue event. WaitAny reports the lowest
        /// signalled index, so a stop request wins over queued work.
        /// </summary>
        private void SendCommandMain()
        {
            try
            {
                while (true)
                {
                    var waitHandles = new WaitHandle[] {_killThreadEvent, _queueEvent};
                    var nIndex = WaitHandle.WaitAny(waitHandles, 250, false);
                    if (nIndex == WaitHandle.WaitTimeout)
                    {
                        continue;
                    }

                    if (nIndex == 0)
                    {
                        break;
                    }

                    ProcessHandler handler;
                    ICmdWrapper cmd = null;
                    lock (this)
                    {
                        handler = DequeueRequest();
                        if (handler == null)
                        {
                            continue;
                        }

                        Debug.Assert(handler != null);
                        handler.RequestTimeStamp = DateTime.Now;
                        cmd = handler.Request;
                        // Registered as pending before the driver call, so a reply that arrives
                        // while SendCommand is still running finds its handler.
                        _pendingProcessHandlers.TryAdd(handler.PkgContextID, handler);
                    }	
                    
                    uint nResult = _driver.SendCommand(cmd, handler.PkgContextID);
                    // A non-zero result is a driver error code, with the module ID in the high 16
                    // bits and DriverError in the low 16. The handler is completed with it unless
                    // a reply or ResponseAllMessages removed it first.
                    if (nResult != 0)
                    {
                        if (_pendingProcessHandlers.TryRemove(handler.PkgContextID, out handler))
                        {
                            EndProcessHandler(handler, nResult);
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #region Attribute

        private Thread _sendCommandThread;
        private ConcurrentQueue<ProcessHandler> _commandSendQueue;
        private ManualResetEvent _queueEvent;

        private Thread _responseTimeoutCheckerThread;
        private AutoResetEvent _killTimeoutCheckEvent;
        private readonly EventWaitHandle _killThreadEvent = new ManualResetEvent(false);

        /// <summary>
        /// Sent requests awaiting a reply, keyed by package context, so each in-flight request
        /// needs a distinct context.
        /// </summary>
        private ConcurrentDictionary<uint, ProcessHandler> _pendingProcessHandlers;
        protected IDriver _driver;
        #endregion
    }
}
