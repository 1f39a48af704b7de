/*
 * Sink that ProtocolDriver reports sent and received frames to, with their direction and package
 * context.
 */
using System.Collections.Generic;

namespace Kernel.Interface.Driver
{
    public enum MsgDirect
    {
        MsgDirectSend = 0,
        MsgDirectRecv = 1
    }

    public interface IEngineLog
    {
        void MessageLog(MsgDirect msgDir, uint pkgContext, List<byte> buff);
        void ErrorLog(MsgDirect msgDir, uint ulErrorCode);
    }
}
