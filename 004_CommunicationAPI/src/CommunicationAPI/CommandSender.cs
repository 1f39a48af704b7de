/*
 * Sends protocol commands to the instrument through a process center built on the protocol driver,
 * either blocking the caller until a reply or timeout (SyncSendCmd) or returning at once and
 * finishing later (AsyncSendCmd). Each send takes a ManualResetEvent from a pool of ten and a
 * fresh package context made by raising a shared sequence number under a lock, then hands a
 * ProcessHandler to the process center. When the exchange ends, FigureoutCmdResult turns the
 * handler's send error, missing reply or reply command name into a CmdResult, using two handler
 * tables filled in the constructor. Async completions go through ProcessAsyncResponse, which
 * returns the event to the pool and fills the PollingCommand. The process center is opened by
 * Initializing and started by Start, and Terminate stops it, closes it and then disposes the event
 * pool.
 */
#region NameSpaceReference

using Protocol_CSharp;
using Protocol_CSharp.ProtocolStruct;
using static Protocol_CSharp.ProtocolStruct.InstrumentProtocol;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Threading;
using CommunicationAPI.Errors;
using CommunicationAPI.Log;
using CommunicationAPI.Properties;
using Kernel;
using Kernel.CommunicationCenter;
using Kernel.Device;
using Kernel.Driver;
using Kernel.Interface;
using Kernel.Interface.Driver;
using Kernel.Interface.Protocol;
using static Protocol_CSharp.ProtocolStruct.DiagnosticsProtocol;
using Protocol_CSharp.ProtocolStruct.ErrorCode;
using static Protocol_CSharp.ProtocolStruct.ExceptionCommand;

#endregion

namespace CommunicationAPI
{
    //发送命令对象，负责组织命令并发送，
    //其中有同步发送和异步发送两种方式
    //在同步发送中，CommandSender各方法返回的时间没有明确定义，可能因为通讯出错而超时才返回，因此会阻塞发出命令的线程
    //建议App实现时多使用线程的方式，避免阻塞界面线程
    internal class CommandSender
    {
        public const byte SYNCMESSAGEID = 0;
        /// <summary>
        /// Size of the event pool; when all ten events are out, GetSyncEvent polls every 100 ms
        /// until one is returned.
        /// </summary>
        private const uint SYNCEVENTCOUNT = 10;
        // 消息中心
        private readonly IProcessCenter _messageCenter;

        // 命令工厂
        private readonly ICmdFactory _sortCmdFactory;

        private readonly RecordLog _log;
        // 消息中心中的消息ID，因命令是排队发送的，所以分配一个此ID就行
        private PackageContext _pkgContext;
        /// <summary>
        /// Pooled events shared by sync and async sends: a sync send returns its event after
        /// WaitOne, an async send returns it in ProcessAsyncResponse.
        /// </summary>
        private readonly SyncEventManage _resetEventManage = new SyncEventManage(SYNCEVENTCOUNT);

        /// <summary>
        /// Guards the increment and read in GetPackageContext so concurrent senders never read the
        /// same sequence number twice.
        /// </summary>
        private object _contextGenerateLocker = new object();
        // 错误码到处理函数的集合
        private Dictionary<DriverError, Action<CmdResult,string>> _responseErrorHandlers = new Dictionary< DriverError, Action<CmdResult,string>>();

        // Exception类型到处理函数的集合
        private Dictionary<uint, Action<CmdResult, string,object>> _exceptionResponseHandlers = new Dictionary< uint, Action<CmdResult, string, object>>();

        #region 构造函数

        /// <summary>
        /// Order matters here: _messageCenter must be assigned before RegisterDevices, because each
        /// InstrumentDevice captures it, and received responses are forwarded to the owner driver's
        /// EnqueueResponse.
        /// </summary>
        public CommandSender(ProtocolDriver protocolDriver, CommandDriver ownerDriver, byte moduleID)
        {
            // Default async wait is 15000 ms and sync wait is 2000 ms; a non-null timeOut argument
            // overrides either one per call.
            AsynWaitTimeout = 15000;
            _log = ownerDriver.Log;
            _messageCenter = new ProcessCenter(protocolDriver);
            _messageCenter.OnResponseReceived = ownerDriver.EnqueueResponse;

            // Must run after _messageCenter is set, since every registered device is handed this
            // instance.
            RegisterDevices(protocolDriver);

            _sortCmdFactory = protocolDriver.CommandFactory;

            // The ModuleID stays fixed; only SequenceNum changes per send, so each request gets
            // its own context value.
            _pkgContext = new PackageContext()
            {
                ModuleID = moduleID //消息头能过给每一个消息指定一个上下文ID，即SequenceNum，采集客户端的ModuleId为0x00
            };

            SynWaitTimeout = 2000;

            //错误码
            _responseErrorHandlers.Add(DriverError.Driver_CRCError, CommandError_CRCError);
            // Send errors not found in this table fall through to the socket-error log in
            // FigureoutCmdResult and keep the Timeout state.
            _responseErrorHandlers.Add(DriverError.Driver_CommandFormatError, CommandError_CommandFormatError);
            _responseErrorHandlers.Add(DriverError.Driver_Disconnect, CommandError_Disconnect);
            _responseErrorHandlers.Add(DriverError.Driver_TimeOut, CommandError_TimeOut);

            //99模块命令返回码   
            _exceptionResponseHandlers.Add(ExceptionCommand.CMDException_1_CytometerDown, ExceptionResp_CytometerDown); //实例1 0 方法1	仪器掉电
            // Keyed by the reply's command name; FigureoutCmdResult looks here only when the reply
            // name matches none of the success conditions.
            _exceptionResponseHandlers.Add(ExceptionCommand.CMDException_1_InternalError, ExceptionResp_InternalError); //实例1 1	方法0 下位机内部错误
            _exceptionResponseHandlers.Add(ExceptionCommand.CMDException_2_InternalError, ExceptionResp_Instance2_InternalError); //实例2  1	方法0 下位机内部错误
            _exceptionResponseHandlers.Add(ExceptionCommand.CMDException_1_InvalidCRC, ExceptionResp_InvalidCRC); //实例1 2	方法1	不支持的协议（CRC校验错误）
            _exceptionResponseHandlers.Add(ExceptionCommand.CMDException_1_InvalidMethod, ExceptionResp_InvalidMethod); //实例1 2	方法2	不支持的方法
            _exceptionResponseHandlers.Add(ExceptionCommand.CMDException_1_InvalidParameters, ExceptionResp_InvalidParameters); //实例1 2	方法3	不支持的参数
            _exceptionResponseHandlers.Add(ExceptionCommand.CMDException_1_InvalidClass, ExceptionResp_InvalidClass); //实例1 2 方法4  不支持的类ID
            _exceptionResponseHandlers.Add(ExceptionCommand.CMDException_1_InvalidInstance, ExceptionResp_InvalidInstance); //实例1 2 方法5  不支持的实例Id

        }

        #endregion

        #region 对外属性

        /// <summary>
        /// Milliseconds used by AsyncSendCmd when its timeOut argument is null.
        /// </summary>
        internal int AsynWaitTimeout { get; set; }

        /// <summary>
        /// Milliseconds used by SyncSendCmd when its timeOut argument is null.
        /// </summary>
        internal int SynWaitTimeout { get; set; }

        #endregion

        #region 命令发送相关

        /// <summary>
        /// Blocks the calling thread until the process center sets the event, then reads Response,
        /// which is null when no reply came, and builds the result from the handler.
        /// </summary>
        internal CmdResult SyncSendCmd(ICmdWrapper command, out ICmdWrapper  reply, uint? timeOut = null)
        {
            var resetEvent = GetSyncEvent();
            var pkgContextID = GetPackageContext();

            // Example: timeOut null with SynWaitTimeout 2000 gives 2000 ms; timeOut 500 gives 500
            // ms.
            var timeoutMS = timeOut ?? (uint)SynWaitTimeout;

            var processHandler = new ProcessHandler()
            {
                Request = command,
                CommandEvent = resetEvent,
                PkgContextID = pkgContextID,
                TimeoutMS = timeoutMS
            };

            _messageCenter.SendRequest(processHandler);

            // The wait has no limit of its own; it ends only when the process center sets the
            // event, which it is given the timeout to do.
            resetEvent.WaitOne();//等待返回或超时

            // The event goes back to the pool before the result is built, and the handler's
            // reference is cleared so it no longer holds a pooled event.
            _resetEventManage.ReturnResetEvent(resetEvent);

            processHandler.CommandEvent = null;

            reply = processHandler.Response;

            var result = FigureoutCmdResult(processHandler);

            return result;
        }

        /// <summary>
        /// Raises the shared sequence number and reads the combined context in one locked step, so
        /// the value returned belongs to this call alone.
        /// </summary>
        private uint GetPackageContext()
        {
            uint pkgContextID = 0;

            lock (_contextGenerateLocker)
            {
                _pkgContext.SequenceNum++;
                pkgContextID = _pkgContext.PkgContext;
            }
          
            return pkgContextID;
        }

        /// <summary>
        /// Returns right after queueing; the pooled event is returned later in
        /// ProcessAsyncResponse, and the caller's callback travels on the PollingCommand.
        /// </summary>
        internal void AsyncSendCmd(ICmdWrapper command, Action<CmdResult> asyncCallback, uint? timeOut = null)
        {
            var resetEvent = GetSyncEvent();
            var pkgContextID = GetPackageContext();
            // Example: timeOut null with AsynWaitTimeout 15000 gives a 15000 ms limit.
            var timeoutMs = timeOut ?? (uint)AsynWaitTimeout;

            var processHandler = new ProcessHandler()
            {
                Request = command,
                CommandEvent = resetEvent,
                PkgContextID = pkgContextID,
                IsAsyncCmd = true,
                TimeoutMS = timeoutMs,
                AsyncDelegate = ProcessAsyncResponse//异步回调的实现函数
            };

            //这里是启动数据线程周期性查询cmd命令的对象
            PollingCommand pollingCmd = new PollingCommand()
            {
                AsyncCallbackMethod = asyncCallback,
                RequestCommandDescription = command.GetCmd().GetType().FullName
            };

            // The command's public Header field is read by reflection; when it holds a MsgHeader,
            // the description becomes zero-padded class, instance, then zero-padded method, e.g.
            // Class 5, Instance 1, Method 2 gives "0051002".
            var cmd = command.GetCmd();
            var header = cmd.GetType().GetField("Header").GetValue(cmd) as MsgHeader;
            if (header != null)
            {
                var msgName = header.Name;
                pollingCmd.RequestCommandDescription = string.Format("{0}{1}{2}",
                    msgName.Class.ToString("D3"),
                    msgName.Instance, msgName.Method.ToString("D3"));
            }
            // Attached to the handler so ProcessAsyncResponse can reach it when the reply or
            // timeout arrives.
            processHandler.AsyncPollingCmd = pollingCmd;
            _messageCenter.SendRequest(processHandler);
        }
        #endregion

        #region 消息中心维护

        internal void Initializing()
        {
            // Opens the process center; Start is called after this.
            _messageCenter.Open();
        }

        internal void Start()
        {
            _messageCenter.Start();
        }

        internal void Stop()
        {
            _messageCenter.Stop();
        }

        internal void Terminate()
        {
            // Stops before closing, then disposes the pooled events last.
            _messageCenter.Stop();
            _messageCenter.Close();
            _resetEventManage.Dispose();
        }

        #endregion

        #region 为配合消息中心自动检测仪器断开

        //回复所有的异步和同步消息，用于印通知所有消息仪器已经断开
        //在异步回调中会触发Polling Data 界面将Polling定时器关闭
        //在同步消息中会触发对应的Event
        //在两种回调中都会触发系统的Log打印出Log
        //统一返回超时错误
        internal void ServerDisconnected()
        {
            // Pending messages are answered with a CytometerDown exception command; when that
            // arrives as the response, its name differs from the request, so FigureoutCmdResult
            // maps it through the exception table to Disconnect state with DisconnectError.
            ICmdWrapper responseCmd = _sortCmdFactory.BuildCmdWrapper(ExceptionCommand.CMDException_1_CytometerDown,Direct.REQUEST);
            _messageCenter.ResponseAllMessages(responseCmd);
        }
        #endregion
        #region 为了方便，存在只传入命令的发送方式

        /// <summary>
        /// Same as the other overload but drops the reply and keeps only the result.
        /// </summary>
        internal CmdResult SyncSendCmd(ICmdWrapper command, uint? timeOut = null)
        {
            ICmdWrapper reply;
            var result = SyncSendCmd(command, out reply, timeOut);

            return result;
        }


        #endregion


        #region 生成同步发送获取回同步事件
        /// <summary>
        /// Tries the pool once, then retries every 100 ms with no limit, so the caller waits while
        /// all ten events are in use.
        /// </summary>
        private ManualResetEvent GetSyncEvent()
        {
            ManualResetEvent commandEvent = _resetEventManage.GetResetEvent();

            while (commandEvent == null)
            {
                commandEvent = _resetEventManage.GetResetEvent();
                if (commandEvent != null)
                {
                    break;
                }
                Thread.Sleep(100);
            }

            // Reset so an event set by an earlier command cannot release WaitOne at once.
            commandEvent.Reset();

            return commandEvent;
        }
        #endregion

        #region Protocol返回的异常code信息转换
        #region 通信类异常
        /// <summary>
        /// 返回crc error 异常时的转换
        /// </summary>
        private void CommandError_CRCError(CmdResult result, string cmdDescription)
        {
            // The state stays Timeout, as set by FigureoutCmdResult before calling this handler.
            result.Errors.Add(CytExpertErrors.MessageFormatBadCRC);
            _log.FileLogError(Resources.MESSAGE_COMMANDEXECUTEFAILED_CRCERROR, cmdDescription, CytExpertErrors.MessageFormatBadCRC.DisplayErrorCode);
        }
        /// <summary>
        /// 返回格式不对的异常
        /// </summary>
        private void CommandError_CommandFormatError(CmdResult result, string cmdDescription)
        {
            // Adds the format error but leaves the state at the Timeout set by the caller.
            result.Errors.Add(CytExpertErrors.MessageFormatError);
            _log.FileLogError(Resources.MESSAGE_COMMANDEXECUTEFAILED_CMDFORMATERROR, cmdDescription, CytExpertErrors.MessageFormatError.DisplayErrorCode);

        }
        /// <summary>
        /// 由于仪器断开连接导致的异常
        /// </summary>
        private void CommandError_Disconnect(CmdResult result, string cmdDescription)
        {
            // Overrides the Timeout state preset by FigureoutCmdResult.
            result.CommandState = CmdState.Disconnect;
            result.Errors.Add(CytExpertErrors.DisconnectError);
            _log.FileLogError(Resources.MESSAGE_COMMANDEXECUTEFAILED_DISCONNECT, cmdDescription);

        }
        /// <summary>
        /// 上位机等待超时异常
        /// </summary>
        private void CommandError_TimeOut(CmdResult result, string cmdDescription)
        {
            // The state stays at the Timeout preset by the caller.
            result.Errors.Add(CytExpertErrors.CommandTimeout);
            _log.FileLogError(Resources.MESSAGE_COMMANDEXECUTEFAILED_TIMEOUT, cmdDescription);
        }
        #endregion
        #region 99模块返回的异常信息类
        /// <summary>
        /// 99_3    仪器掉电
        /// </summary>
        private void ExceptionResp_CytometerDown(CmdResult result, string cmdDescription, object response)
        {
            // Same outcome as a driver disconnect, so a server disconnect and an instrument
            // power-down look alike to callers.
            result.CommandState = CmdState.Disconnect;
            result.Errors.Add(CytExpertErrors.DisconnectError);
            _log.FileLogError(Resources.MESSAGE_COMMANDEXECUTEFAILED_DISCONNECT, cmdDescription);
        }
        /// <summary>
        /// 99_1   99_2   宇宙第一级命令返回信息无实例二 部分流程  下位机内部错误   
        /// 99_1_0   99_2
        /// </summary>
        private void ExceptionResp_InternalError(CmdResult result, string cmdDescription, object response)
        {
            // If the payload is not this type, the result is left as constructed, with no errors
            // added.
            var responseException = response as Exception_1_InternalError;
            if (responseException != null)
            {
                result.CommandState = CmdState.Failed;
                var errorBuilder = new StringBuilder(); //log信息
                var errorDisplayCodeBuilder = new StringBuilder();//系统log信息
                // Every protocol error code becomes one instrument error in the result and one
                // line in each log, so two codes give two errors and two lines.
                foreach (var errorCode in responseException.ErrorList)
                {
                    var instrumentError = ErrorCodeCommon.GetInstrumentErrorByProtocolError(errorCode);
                    result.Errors.Add(instrumentError);
                    errorBuilder.AppendLine(LogCommon.GenerateErrorLogString(instrumentError));
                    errorDisplayCodeBuilder.AppendLine(instrumentError.DisplayErrorCode);
                }
                _log.SystemLogError(Resources.MESSAGE_COMMANDEXECUTEFAILED_INTERNALLERROR, cmdDescription,
                   errorDisplayCodeBuilder);
                _log.FileLogError(Resources.MESSAGE_COMMANDEXECUTEFAILED_INTERNALLERROR, cmdDescription,
                   errorBuilder.ToString());
            }

        }

        /// <summary>
        /// 99_1_1  正式OEM特有,第一级命令返回信息对应实例二，部分流程下位机内部错误
        /// 99_2_1
        /// </summary>
        private void ExceptionResp_Instance2_InternalError(CmdResult result, string cmdDescription, object response)
        {
            // Same mapping as the instance 1 handler, but for the instance 2 payload type.
            var responseException = response as Exception_2_InternalError;
            if (responseException != null)
            {
                result.CommandState = CmdState.Failed;
                var errorBuilder = new StringBuilder(); //log信息
                var errorDisplayCodeBuilder = new StringBuilder();//系统log信息
                foreach (var errorCode in responseException.ErrorList)
                {
                    var instrumentError = ErrorCodeCommon.GetInstrumentErrorByProtocolError(errorCode);
                    result.Errors.Add(instrumentError);
                    errorBuilder.AppendLine(LogCommon.GenerateErrorLogString(instrumentError));
                    errorDisplayCodeBuilder.AppendLine(instrumentError.DisplayErrorCode);
                }
                _log.SystemLogError(Resources.MESSAGE_COMMANDEXECUTEFAILED_INTERNALLERROR, cmdDescription,
                    errorDisplayCodeBuilder.ToString());
                _log.FileLogError(Resources.MESSAGE_COMMANDEXECUTEFAILED_INTERNALLERROR, cmdDescription,
                    errorBuilder.ToString());
            }
        }
        /// <summary>
        /// 99_1_2    crc 效验异常
        /// </summary>
        private void ExceptionResp_InvalidCRC(CmdResult result, string cmdDescription ,object response)
        {
            // Reply-level CRC failures mark the command as a format error, unlike the driver-side
            // CRC error, which stays Timeout.
            result.CommandState = CmdState.CommandFormatError;
            result.Errors.Add(CytExpertErrors.UnsupportedProtocolBadCRC);

            var errorString = LogCommon.GenerateErrorSystemLogString(CytExpertErrors.UnsupportedProtocolBadCRC);
            _log.FileLogError(Resources.MESSAGE_COMMANDEXECUTEFAILED_CRCERROR, cmdDescription,
                errorString);
            _log.SystemLogError(Resources.MESSAGE_COMMANDEXECUTEFAILED_CRCERROR, cmdDescription,
                CytExpertErrors.UnsupportedProtocolBadCRC.DisplayErrorCode);
        }
        /// <summary>
        /// 99_1_2    不支持的方法
        /// </summary>
        private void ExceptionResp_InvalidMethod(CmdResult result, string cmdDescription,object response)
        {
            // Marks the command as a format error and adds UnsupportedMethod.
            result.CommandState = CmdState.CommandFormatError;
            result.Errors.Add(CytExpertErrors.UnsupportedMethod);

            var errorString = LogCommon.GenerateErrorSystemLogString(CytExpertErrors.UnsupportedMethod);
            _log.FileLogError(Resources.MESSAGE_COMMANDEXECUTEFAILED_INVALIDMETHOD, cmdDescription,
                errorString);
            _log.SystemLogError(Resources.MESSAGE_COMMANDEXECUTEFAILED_INVALIDMETHOD, cmdDescription,
                CytExpertErrors.UnsupportedMethod.DisplayErrorCode);
        }
        /// <summary>
        /// 99_1_3  不支持的参数
        /// </summary>
        private void ExceptionResp_InvalidParameters(CmdResult result, string cmdDescription, object response)
        {
            // Marks the command as a format error and adds UnsupportedParameters.
            result.CommandState = CmdState.CommandFormatError;
            result.Errors.Add(CytExpertErrors.UnsupportedParameters);

            var errorString = LogCommon.GenerateErrorSystemLogString(CytExpertErrors.UnsupportedParameters);
            _log.FileLogError(Resources.MESSAGE_COMMANDEXECUTEFAILED_INVALIDPARAMETERS, cmdDescription,
                errorString);
            _log.SystemLogError(Resources.MESSAGE_COMMANDEXECUTEFAILED_INVALIDPARAMETERS, cmdDescription,
                CytExpertErrors.UnsupportedParameters.DisplayErrorCode);
        }
        /// <summary>
        /// 99_1_4	不支持的类ID异常
        /// </summary>
        private void ExceptionResp_InvalidClass(CmdResult result, string cmdDescription, object response)
        {
            // Marks the command as a format error and adds UnsupportedClass.
            result.CommandState = CmdState.CommandFormatError;
            result.Errors.Add(CytExpertErrors.UnsupportedClass);

            var errorString = LogCommon.GenerateErrorSystemLogString(CytExpertErrors.UnsupportedClass);
            _log.FileLogError(Resources.MESSAGE_COMMANDEXECUTEFAILED_INVALIDCLASS, cmdDescription,
                errorString);
            _log.SystemLogError(Resources.MESSAGE_COMMANDEXECUTEFAILED_INVALIDCLASS, cmdDescription,
                CytExpertErrors.UnsupportedClass.DisplayErrorCode);
        }
        /// <summary>
        /// 99_1_5	不支持的实例ID异常
        /// </summary>
        private void ExceptionResp_InvalidInstance(CmdResult result, string cmdDescription, object response)
        {
            // Marks the command as a format error and adds UnsupportedInstance.
            result.CommandState = CmdState.CommandFormatError;
            result.Errors.Add(CytExpertErrors.UnsupportedInstance);

            var errorString = LogCommon.GenerateErrorSystemLogString(CytExpertErrors.UnsupportedInstance);
            _log.FileLogError(Resources.MESSAGE_COMMANDEXECUTEFAILED_INVALIDINSTANCE, cmdDescription,
                errorString);
            _log.SystemLogError(Resources.MESSAGE_COMMANDFAILED_COMMUNICATEERROR, cmdDescription,
                CytExpertErrors.UnsupportedInstance.DisplayErrorCode );
        }
        #endregion
        #endregion
        /// <summary>
        /// 根据Process返回的信息判断指令执行结果
        /// </summary>
        /// <param name="processHandler"></param>
        /// <returns></returns>
        private CmdResult FigureoutCmdResult(ProcessHandler processHandler)
        {
            // Checks three cases in order: a send error, then a missing reply (timeout), then the
            // reply name, which is either success or an exception reply.
            var commandExecuteResult = new CmdResult();
            //获取指令的字符串
            var cmdDescription = processHandler.Request.GetCmd().GetType().FullName;
            var cmd = processHandler.Request.GetCmd();
            var header = processHandler.Request.GetCmd().GetType().GetField("Header").GetValue(cmd) as MsgHeader;
            if (header != null)
            {
                var msgName = header.Name;
                cmdDescription = string.Format("{0}{1}{2}",
                    msgName.Class.ToString("D3"),
                    msgName.Instance, msgName.Method.ToString("D3"));
            }
          
            // A send error presets Timeout, lets a handler from the table add errors or change the
            // state, and then logs the first error's display code, or an unknown-error text when
            // none was added.
            if (processHandler.SendCommandError != 0)//这里指客户端发送命令时的异常
            {
                commandExecuteResult.CommandState = CmdState.Timeout;

                Action<CmdResult, string> responseAction = null;

                _responseErrorHandlers.TryGetValue((DriverError)processHandler.SendCommandError, out responseAction);
                if (responseAction != null)
                {
                    responseAction(commandExecuteResult, cmdDescription);//处理异常
                }
                else
                {
                    //命令执行错误,返回超时
                    _log.FileLogError(Resources.MESSAGE_COMMANDEXECUTEFAILED_SOCKETERROR, cmdDescription);
                }

                //Log错误码

                var displayErrorCode = commandExecuteResult.Errors.Count > 0
                    ? commandExecuteResult.Errors[0].DisplayErrorCode
                    : Resources.MESSAGE_UNKNOWNERROR;
                // This system log runs for every send error, whether or not a handler was found.
                _log.SystemLogError(Resources.MESSAGE_COMMANDFAILED_COMMUNICATEERROR, cmdDescription,
                    displayErrorCode);

                return commandExecuteResult;
            }


            // With no send error, success needs equal reply and request names, a polling reply, or
            // both names with upper 16 bits equal to 11, e.g. 0x000B0003 >> 16 is 11.
            if (processHandler.Response == null) //判定命令无返回值
            {
                commandExecuteResult.CommandState = CmdState.Timeout;//设置指令为超时
                commandExecuteResult.Errors.Add(CytExpertErrors.CommandTimeout);
                //打印相关log
                var errorString = LogCommon.GenerateErrorSystemLogString(CytExpertErrors.CommandTimeout);
                _log.FileLogError(Resources.MESSAGE_COMMANDFAILED_COMMUNICATEERROR, cmdDescription, errorString);
                _log.SystemLogError(Resources.MESSAGE_COMMANDFAILED_COMMUNICATEERROR, cmdDescription,
                    CytExpertErrors.CommandTimeout.DisplayErrorCode);
            }
            else if (processHandler.Response.CommandName == processHandler.Request.CommandName  //如果请求命令的ID和返回的一致
                     || processHandler.Response.CommandName == InstrumentProtocol.CMDInstrument_1_PollingCmd  //如果返回为Polling命令
                     || processHandler.Response.CommandName >> 16 == 11 && processHandler.Request.CommandName >> 16 == 11) //如果请求返回高16位都为11，应该返回成功//接受情况，这里发送非polling命令，但是返回为polling命令，仍然算成功

            {
                //上下文一致即视为正常返回
                //Log General端的操作流程名称

                commandExecuteResult.CommandState = CmdState.Success;

                //打印LOG
                _log.FileLogSuccess(Resources.MESSAGE_COMMANDEXECUTE_SUCCESS, cmdDescription);
            }
            else
            {
                // Any other reply name is looked up in the exception table, and the handler gets
                // the reply's command object; an unknown name gives Failed with no errors added.
                Action<CmdResult, string,object> responseAction = null;

                _exceptionResponseHandlers.TryGetValue(processHandler.Response.CommandName, out responseAction);//是否是Exception异常信息
                if (responseAction != null)
                {
                    responseAction(commandExecuteResult, cmdDescription, processHandler.Response.GetCmd());
                }
                else
                {
                    //应该获取不到此种情况,Log错误信息
                    commandExecuteResult.CommandState = CmdState.Failed;
                    _log.FileLogError(Resources.MESSAGE_COMMANDFAILED_COMMUNICATEERROR, cmdDescription,
                        Resources.MESSAGE_UNKNOWNERROR);
                    _log.SystemLogError(Resources.MESSAGE_COMMANDFAILED_COMMUNICATEERROR, cmdDescription,
                      Resources.MESSAGE_UNKNOWNERROR);
                }

            }
            return commandExecuteResult;
        }

        #region 异步命令执行返回统一处理函数

        /// <summary>
        /// Returns the pooled event first, then stores the computed result; ExecuteResult is null
        /// on failure, the polling reply's Result for polling replies, or Ok for a matching name,
        /// and stays unset when success came only from the class-11 rule.
        /// </summary>
        private void ProcessAsyncResponse(ProcessHandler processHandler)
        {
            _resetEventManage.ReturnResetEvent(processHandler.CommandEvent);

            //获取回调方法，因为在Process中无法获取PollingCommand，因此在这里构造回调方法

            var asyncPollingCmd = processHandler.AsyncPollingCmd as PollingCommand;
            // AsyncSendCmd always attaches a PollingCommand, so this cast finds one for handlers
            // made there.
            asyncPollingCmd.ResponseResult = FigureoutCmdResult(processHandler);

            if (asyncPollingCmd.ResponseResult.CommandState != CmdState.Success)
            {
                //当命令返回结果不是Success，传入null值，业务层通过判断异常杠对应异常
                asyncPollingCmd.ExecuteResult = null;
            }
            else
            {
                //如果为Polling命令,通过Polling命令自带的ExecuteResult回调
                if (processHandler.Response.GetCmd() is Instrument_1_PollingCmd_Response responseCmd)
                {
                    // A polling reply carries its own execution result, which is passed on as is.
                    asyncPollingCmd.ExecuteResult = responseCmd.Result;
                }
                else if (processHandler.Response.CommandName == processHandler.Request.CommandName)
                {
                    //命令执行成功，构造result，返回度  
                    var result = new CmdExecuteResult()
                    {
                        ExecuteState = CmdExecuteState.Ok
                    };
                    // A plain matching reply has no result payload, so an Ok result is built for
                    // it.
                    asyncPollingCmd.ExecuteResult = result;
                }
            }
        }
        #endregion

        #region 向消息分发中心注册事件


        /// <summary>
        /// 对应类型的设备操作
        /// </summary>
        public class InstrumentDevice: InstrumentHandler
        {
            /// <summary>
            /// Receives every message for its class ID and passes it to the process center.
            /// </summary>
            private readonly IProcessCenter _processCenter;

            public InstrumentDevice(IDriver ownerDriver, byte classID, IProcessCenter processCenter)
                : base(ownerDriver, classID)
            {
                _processCenter = processCenter;
            }

            public override void CmdForwardHandler(List<byte> buffer, uint pkgcontext)
            {
            }

            /// <summary>
            /// Returns true for every command name, so this device accepts all commands of its
            /// class.
            /// </summary>
            public override bool IsCmdRegist(uint cmdName)
            {
                return true;
            }

            public override void ExecuteHandler(uint cmdName, ICmdWrapper cmd, List<byte> buffer, uint pkgcontext)
            {
                // Passes the command name, decoded command, raw bytes and package context to the
                // process center.
                _processCenter.HandleReceivedMessage(cmdName, cmd, buffer, pkgcontext);

            }
        }

        /// <summary>
        /// Creates one InstrumentDevice per Protocol_ClassID value cast to a byte; the instance is
        /// not stored here and is only handed to the base constructor with the driver.
        /// </summary>
        private void RegisterDevices(ProtocolDriver drive)
        {
            foreach (var idsType in Enum.GetValues(typeof(Protocol_ClassID)))
            {
                
                new InstrumentDevice(drive,(byte) idsType, _messageCenter); 
            }
        }
        #endregion
    }
}
