/*
 * Turns the outcome of asynchronously executed commands into CmdResult values, logs them, and
 * hands them to the caller's callback. ProcessAsyncResponse is the entry point: it maps a
 * response's transport state to a CmdExecuteResult. ProcessPollingResult then runs translation,
 * logging and the callback, in that order. Errors arrive as ProtocolErrorCode lists and leave as
 * InstrumentError lists with descriptions in CommandDriverFactory.Culture. The owning
 * CommandDriver supplies the log and, optionally, a wrapper that decides how callbacks are
 * invoked.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CommunicationAPI.Errors;
using CommunicationAPI.Log;
using CommunicationAPI.Properties;
using Protocol_CSharp.ProtocolStruct.ErrorCode;
using static Protocol_CSharp.ProtocolStruct.InstrumentProtocol;

namespace CommunicationAPI
{
    internal class CommandPollingCenter
    {
        /// <summary>
        /// _log is read from the owner once, in the constructor, so the owner's Log must already be
        /// set when this object is created.
        /// </summary>
        private readonly CommandDriver _owner;
        private readonly RecordLog _log;

        internal CommandPollingCenter(CommandDriver ownerDriver)
        {
            _owner = ownerDriver;
            _log = _owner.Log;
        }

        /// <summary>
        /// 转换轮询结果为命令返回结果
        /// </summary>
        internal CmdResult TranslationPollingResultToCommandResult(CmdExecuteResult pollingResult)
        {
            // CommandState starts at CmdResult's default, and only an Error execute state sets
            // Failed; Ok and Cancel keep the default. Each error code can then override the state,
            // and the last matching code wins. Example: state Error with codes [Disconnect, X]
            // gives Failed and then Disconnect. The disconnect code itself is not added to Errors,
            // while X is added with its description.
            CmdResult result = new CmdResult();

            if (pollingResult.ExecuteState == CmdExecuteState.Error)
            {
                result.CommandState = CmdState.Failed;
            }

            foreach (var error in pollingResult.ErrorCodeList)
            {
                if (error.FullCode == CytExpertErrors.DisconnectError.FullCode)
                {
                    result.CommandState = CmdState.Disconnect;
                    continue;
                }

                // A timeout is recorded both as the state and as an error entry, using the
                // predefined CommandTimeout error rather than one built from the code.
                if (error.FullCode == CytExpertErrors.CommandTimeout.FullCode)
                {
                    result.CommandState = CmdState.Timeout;
                    result.Errors.Add(CytExpertErrors.CommandTimeout);
                    continue;
                }

                // Any other code is kept with its localized description and its state-transfer
                // flag.
                var errorMsg = new InstrumentError(error.FullCode, error.GetDescription(CommandDriverFactory.Culture), error.IsStateTransferErrorCode);
                result.Errors.Add(errorMsg);

            }

            return result;
        }

        /// <summary>
        /// 记录轮询命令的返回结果
        /// </summary>
        internal void RecordPollingResult(PollingCommand pollingCmd, CmdResult pollingResult)
        {
            // Each result gets one log entry, except CommandFormatError, which logs once per
            // error. States not listed here log nothing.
            switch (pollingResult.CommandState)
            {
                case CmdState.Success:
                    _log.FileLogSuccess(Resources.MESSAGE_COMMANDEXECUTE_SUCCESS, pollingCmd.RequestCommandDescription);
                    break;
                case CmdState.Disconnect:
                    _log.FileLogError(Resources.MESSAGE_COMMANDEXECUTEFAILED_DISCONNECT, pollingCmd.RequestCommandDescription);
                    break;
                case CmdState.Timeout:
                    _log.FileLogError(Resources.MESSAGE_COMMANDEXECUTEFAILED_TIMEOUT, pollingCmd.RequestCommandDescription);
                    break;
                case CmdState.CommandFormatError:
                    // Each error picks its message by code. Codes not matched below fall back to
                    // the generic format-error message.
                    foreach (var error in pollingResult.Errors)
                    {
                        if (error.FullCode == CytExpertErrors.MessageFormatError.FullCode)
                        {
                            _log.FileLogError(Resources.MESSAGE_COMMANDEXECUTEFAILED_CMDFORMATERROR, pollingCmd.RequestCommandDescription, error.DisplayErrorCode);
                        }
                        else if (error.FullCode == CytExpertErrors.MessageFormatBadCRC.FullCode)
                        {
                            _log.FileLogError(Resources.MESSAGE_COMMANDEXECUTEFAILED_CRCERROR, pollingCmd.RequestCommandDescription, error.DisplayErrorCode);
                        }
                        else if (error.FullCode == CytExpertErrors.InvalidClass.FullCode)
                        {
                            _log.FileLogError(Resources.MESSAGE_COMMANDEXECUTEFAILED_INVALIDCLASS, pollingCmd.RequestCommandDescription, error.DisplayErrorCode);
                        }
                        else if (error.FullCode == CytExpertErrors.InvalidInstance.FullCode)
                        {
                            _log.FileLogError(Resources.MESSAGE_COMMANDEXECUTEFAILED_INVALIDINSTANCE, pollingCmd.RequestCommandDescription, error.DisplayErrorCode);
                        }
                        else if (error.FullCode == CytExpertErrors.InvalidMethod.FullCode)
                        {
                            _log.FileLogError(Resources.MESSAGE_COMMANDEXECUTEFAILED_INVALIDMETHOD, pollingCmd.RequestCommandDescription, error.DisplayErrorCode);
                        }
                        else if (error.FullCode == CytExpertErrors.InvalidParametersValueError.FullCode)
                        {
                            _log.FileLogError(Resources.MESSAGE_COMMANDEXECUTEFAILED_INVALIDINSTANCE, pollingCmd.RequestCommandDescription, error.DisplayErrorCode);
                        }
                        else
                        {
                            _log.FileLogError(Resources.MESSAGE_COMMANDEXECUTEFAILED_CMDFORMATERROR, pollingCmd.RequestCommandDescription, error.DisplayErrorCode);
                        }
                    }
                    break;
                case CmdState.Failed:
                    _log.FileLogError(Resources.MESSAGE_COMMANDEXECUTEFAILED, pollingCmd.RequestCommandDescription);
                    // All error lines go into one log entry written after the headline. When there
                    // are no errors, only the headline is written.
                    var strBuilder = new StringBuilder();
                    foreach (var error in pollingResult.Errors)
                    {
                        strBuilder.AppendLine(LogCommon.GenerateErrorLogString(error));
                    }

                    if (strBuilder.Length > 0)
                    {
                        _log.FileLogError(strBuilder.ToString());
                    }
                    break;
            }
        }

        /// <summary>
        /// 封装异步命令执行回调
        /// </summary>
        internal void WrapAsyncCallback(Action<CmdResult> callbackAction, CmdResult result)
        {
            // When the owner provides ExecuteAsyncCmdCallBack, it receives both the callback and
            // the result and decides how to invoke it. Otherwise the callback runs directly on the
            // calling thread.
            if (_owner.ExecuteAsyncCmdCallBack != null)
            {
                _owner.ExecuteAsyncCmdCallBack(callbackAction, result);
            }
            else
            {
                callbackAction(result);
            }
        }

        /// <summary>
        /// 处理异步命令返回
        /// </summary>
        internal void ProcessAsyncResponse(PollingCommand responseCmd)
        {
            // When the transport succeeds, the command's own execution state decides the outcome.
            // Any execute state other than Ok, Error or Cancel ends here with no log and no
            // callback.
            if (responseCmd.ResponseResult.CommandState == CmdState.Success)
            {
                switch (responseCmd.ExecuteResult.ExecuteState)
                {
                    case CmdExecuteState.Ok:
                    case CmdExecuteState.Error:
                    case CmdExecuteState.Cancel:
                        {
                            ProcessPollingResult(responseCmd, responseCmd.ExecuteResult);
                            break;
                        }

                    default:
                        break;
                }
            }
            else
            {
                // For a failed transport, a CmdExecuteResult is built here so that every path goes
                // through ProcessPollingResult. The disconnect and timeout helpers build their
                // own.
                CmdExecuteResult result = new CmdExecuteResult();

                switch (responseCmd.ResponseResult.CommandState)
                {
                    case CmdState.Disconnect:
                        {
                            ProcessPollingCmdIsDisconnect(responseCmd);
                        }
                        break;
                    case CmdState.Timeout:
                        {
                            ProcessPollingCmdIsTimeout(responseCmd);
                        }

                        break;
                    // The response's InstrumentErrors are turned back into protocol codes and
                    // translated again. The final CmdResult is therefore Failed rather than
                    // CommandFormatError, unless a code is the disconnect or timeout code.
                    // Example: errors [MessageFormatBadCRC] give ExecuteState Error, which
                    // translation turns into Failed with one error.
                    case CmdState.CommandFormatError:
                        {
                            result.ExecuteState = CmdExecuteState.Error;

                            if (responseCmd.ResponseResult.Errors != null && responseCmd.ResponseResult.Errors.Count > 0)
                            {
                                foreach (var error in responseCmd.ResponseResult.Errors)
                                {
                                    result.ErrorCodeList.Add(new ProtocolErrorCode(error.FullCode));
                                }
                            }

                            ProcessPollingResult(responseCmd, result);
                        }

                        break;
                    case CmdState.Failed:
                        {
                            result.ExecuteState = CmdExecuteState.Error;

                            foreach (var error in responseCmd.ResponseResult.Errors)
                            {
                                result.ErrorCodeList.Add(new ProtocolErrorCode(error.FullCode));
                            }
                            ProcessPollingResult(responseCmd, result);

                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 处理当前轮询命令超时
        /// </summary>
        private void ProcessPollingCmdIsTimeout(PollingCommand pollingCmd)
        {
            // Builds a result carrying only the timeout code. Translation turns it into the
            // Timeout state with the CommandTimeout error attached.
            var result = new CmdExecuteResult()
            {
                ExecuteState = CmdExecuteState.Error,
                ErrorCodeList = new List<ProtocolErrorCode>()
                {
                    new ProtocolErrorCode(CytExpertErrors.CommandTimeout.FullCode)
                }
            };

            ProcessPollingResult(pollingCmd, result);
        }

        /// <summary>
        /// Works like the timeout case, but translation maps the disconnect code to the Disconnect
        /// state and adds no error entry.
        /// </summary>
        private void ProcessPollingCmdIsDisconnect(PollingCommand pollingCmd)
        {
            var result = new CmdExecuteResult()
            {
                ExecuteState = CmdExecuteState.Error,
                ErrorCodeList = new List<ProtocolErrorCode>()
                {
                    new ProtocolErrorCode(CytExpertErrors.DisconnectError.FullCode)
                }
            };

            ProcessPollingResult(pollingCmd, result);

        }

        /// <summary>
        /// Commands with no AsyncCallbackMethod are neither translated nor logged here. The result
        /// is logged before the callback receives it.
        /// </summary>
        private void ProcessPollingResult(PollingCommand pollingCmd, CmdExecuteResult result)
        {
            if (pollingCmd.AsyncCallbackMethod != null)
            {
                var commandResult = TranslationPollingResultToCommandResult(result);
                RecordPollingResult(pollingCmd, commandResult);
                WrapAsyncCallback(pollingCmd.AsyncCallbackMethod, commandResult);
            }
        }

    }
}
