/*
 * Decode yields one payload and its package context or a missing-byte count; Encode frames a
 * payload with its context.
 */
using System.Collections.Generic;

namespace Kernel.Interface.Protocol
{
    public interface ICmdCoder
    {
        bool Decode(List<byte> input, ref List<byte> output, ref int leftLen, out uint pkgContext);
        bool Encode(List<byte> input, uint pkgContext, out byte[] output, Direct dDir = Direct.REQUEST);
    }
}
