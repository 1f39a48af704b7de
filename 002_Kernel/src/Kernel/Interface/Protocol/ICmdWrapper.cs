/*
 * A typed command: CommandName identifies it, Serialize produces the payload the driver encodes,
 * and Deserialization fills it from received bytes.
 */
using System.Collections.Generic;

namespace Kernel.Interface.Protocol
{
    public interface ICmdWrapper
    {
        uint CommandName { get; set; }

        ushort MessageID { get; }

        object GetCmd();
        bool Serialize(ref List<byte> output);
        bool Deserialization(List<byte> input);
        void Clear();
        bool Equals(ICmdWrapper cmdWrapper);
    }
}
