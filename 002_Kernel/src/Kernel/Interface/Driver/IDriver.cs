/*
 * Driver operations used by the process center and instruments: start or stop the device, send a
 * command with its package context, register instruments.
 */
using Kernel.Interface.Protocol;
using System.Collections.Generic;
using Kernel.Device;

namespace Kernel.Interface.Driver
{
    public interface IDriver
    {
        bool StartRun();
        bool EndRun();

        uint SendCommand(ICmdWrapper cmd, uint pkgContext);
        uint SendCommand(List<byte> buff, uint pkgContext);

        void RegisterHandler(InstrumentHandler instrument);
    }
}
