using System.Net;
using System.Diagnostics;
using System.Threading;
using System.Globalization;
using System;
using CommunicationAPI;

namespace MeldaLin.Connect.Collectors.CytoFlexSRT;

public static class CommandDriverManagement
{
    private static readonly int waitConnectionTimeMs = 60000; // Wait for 1 minutes.
    public static ICommandDriver CmdDriver { get; set; }

    private static readonly object cmdDriverLocker = new object();

    public static void InitializeCommandDriver(string serverIPAddress, int serverPort, int commandTimeOutMs, string debugToolName, string debugToolID)
    {
        lock (cmdDriverLocker)
        {
            // Real program should NOT reconstruct.
            if (CmdDriver == null)
            {
                Guid debugToolGuid = new Guid(debugToolID);

                CmdDriver = CommandDriverFactory.CreateCommandDriver(IPAddress.Parse(serverIPAddress), serverPort,
                    commandTimeOutMs, debugToolGuid, debugToolName,
                    CultureInfo.CurrentUICulture, true, 3);

                CmdDriver.EnableClearCmdCytometerDown(true);
            }
        }
    }

    public static bool StartCommandDriver()
    {
        lock (cmdDriverLocker)
        {
            if (!CmdDriver.Connected)
            {
                CmdDriver.Start();
                return WaitCmdDriverStatus(true, waitConnectionTimeMs);
            }

            return true;
        }
    }

    public static bool StopCommandDriver()
    {
        lock (cmdDriverLocker)
        {
            if (CmdDriver == null)
                return true;

            CmdDriver.Stop();
            return WaitCmdDriverStatus(false, waitConnectionTimeMs);
        }
    }

    private static bool WaitCmdDriverStatus(bool isConnected, int waitConnectionTimeMs)
    {
        Stopwatch sw = new Stopwatch();
        sw.Start();

        while (CmdDriver.Connected != isConnected)
        {
            Thread.Sleep(100);

            if (sw.ElapsedMilliseconds > waitConnectionTimeMs)
            {
                sw.Stop();
                return false;
            }
        }

        sw.Stop();
        return true;
    }
}
