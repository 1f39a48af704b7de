/*
 * An instrument keyed by a command class byte; CmdForwardHandler receives raw frames.
 */
using System.Collections.Generic;

namespace Kernel.Interface.Driver
{
    public interface IHandler
    {
        byte Key { get; set; }

        void CmdForwardHandler(List<byte> buffer, uint pkgContext);
    }
}
