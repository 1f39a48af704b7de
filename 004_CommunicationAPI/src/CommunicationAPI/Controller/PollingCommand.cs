/*
 * Carries one polled request: its description, the callback to invoke, and the parsed and
 * execution results.
 */
using System;
using Protocol_CSharp.ProtocolStruct;

namespace CommunicationAPI
{
    class PollingCommand
    {
        internal Action<CmdResult> AsyncCallbackMethod { get; set; }
        internal string RequestCommandDescription { get; set; }
        internal CmdResult ResponseResult { get; set; }
        internal InstrumentProtocol.CmdExecuteResult ExecuteResult { get; set; }
    }
}
