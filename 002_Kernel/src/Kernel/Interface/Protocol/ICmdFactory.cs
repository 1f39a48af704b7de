/*
 * Builds command wrappers from names or raw payloads and reads a payload's command name; GetKey
 * maps a name to the class key that selects an instrument.
 */
using System.Collections.Generic;

namespace Kernel.Interface.Protocol
{
    public interface ICmdFactory
    {
        ICmdWrapper BuildCmdWrapper(uint name, Direct dDir = Direct.REQUEST);
        ICmdWrapper BuildCmdWrapper(List<byte> buffer, Direct dDir = Direct.RESPONSE);
        ICmdWrapper BuildCmdWrapper(List<byte> buffer, uint name, Direct dDir = Direct.RESPONSE);
        
        uint GetCmdName(List<byte> buffer);
        byte GetKey(uint cmdName);
    }
}
