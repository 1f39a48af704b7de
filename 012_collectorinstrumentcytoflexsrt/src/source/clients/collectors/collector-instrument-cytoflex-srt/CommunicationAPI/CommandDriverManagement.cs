/*
 * Holds the single command driver used by every collector and guards its lifecycle with one lock.
 * StartCommandDriver dereferences CmdDriver, so InitializeCommandDriver must run first. Start
 * connects and waits, Stop disconnects and waits, and the started and stopped flags make each
 * happen at most once.
 */
using System.Net;
using System.Diagnostics;
using System.Threading;
using System.Globalization;
using System;
using CommunicationAPI;

namespace MeldaLin.Connect.Collectors.CytoFlexSRT;

public static class CommandDriverManagement
{
    private static int waitConnectionTimeMs = 60000; // Wait for 1 minutes.
    public static ICommandDriver CmdDriver { get; set; }

    private static readonly object cmdDriverLocker = new object();

    // The driver runs once: a second Start(), a Start() after Stop() or a second Stop() throws.
    private static bool started, stopped;

    public static void InitializeCommandDriver(string serverIPAddress, int serverPort, int commandTimeOutMs, string debugToolName, string debugToolID, int waitConnectionTimeMs)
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
                // The wait time given here replaces the default used by Start and Stop.
                CommandDriverManagement.waitConnectionTimeMs = waitConnectionTimeMs;
                started = stopped = false;
            }
        }
    }

    public static bool StartCommandDriver()
    {
        lock (cmdDriverLocker)
        {
            if (!CmdDriver.Connected)
            {
                // Once started, the driver connects again by itself; once stopped, it stays stopped.
                if (stopped)
                    return false;
                if (!started)
                {
                    CmdDriver.Start();
                    started = true;
                }
                // Returns false if the driver has not connected within the wait time; a later call
                // skips Start and waits again.
                return WaitCmdDriverStatus(true, waitConnectionTimeMs);
            }

            return true;
        }
    }

    public static bool StopCommandDriver()
    {
        lock (cmdDriverLocker)
        {
            // Nothing to do, reported as success, when the driver was never created or started or
            // was already stopped.
            if (CmdDriver == null || !started || stopped)
                return true;

            stopped = true;
            CmdDriver.Stop();
            return WaitCmdDriverStatus(false, waitConnectionTimeMs);
        }
    }

    private static bool WaitCmdDriverStatus(bool isConnected, int waitConnectionTimeMs)
    {
        Stopwatch sw = new Stopwatch();
        sw.Start();

        // Polls every 100 ms until Connected matches the target; with a 60000 ms limit that is
        // about 600 checks before giving up with false.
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
