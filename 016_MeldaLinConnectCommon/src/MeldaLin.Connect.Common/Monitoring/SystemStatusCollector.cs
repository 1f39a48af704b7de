/*
 * Builds a MonitoringStatus snapshot on Linux from three sources: /proc/meminfo, two samples of
 * /proc/stat taken half a second apart, and the free space of the root drive. On Windows it
 * returns an empty status. CollectSystemStatus drives the whole path and formats each figure as a
 * string. File reads go through TryReadFileLines, which turns any read failure into an empty
 * array, so missing files yield zeros rather than exceptions. Each call blocks the caller for
 * about 500 ms while the CPU sample waits.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace MeldaLin.Connect.Common.Monitoring;

public class SystemStatusCollector : ISystemStatusCollector
{
    public class MemoryStatus
    {
        public UInt64 TotalPhysical { get; set; }
        public UInt64 AvailablePhysical { get; set; }

        public UInt64 TotalPageFile { get; set; }
        public UInt64 AvailablePageFile { get; set; }

        public UInt64 TotalVirtual { get; set; }
        public UInt64 AvailableVirtual { get; set; }

        public UInt64 AvailableExtendedVirtual { get; set; }

        /// <summary>
        /// The page file fields and AvailableExtendedVirtual are not set by GetMemoryStatus, so
        /// they print as 0 here.
        /// </summary>
        public override string ToString()
        {
            return "TotalPhysical: " + TotalPhysical + Environment.NewLine +
                   "AvailablePhysical: " + AvailablePhysical + Environment.NewLine +
                   "TotalPageFile: " + TotalPageFile + Environment.NewLine +
                   "AvailablePageFile: " + AvailablePageFile + Environment.NewLine +
                   "TotalVirtual: " + TotalVirtual + Environment.NewLine +
                   "AvailableVirtual: " + AvailableVirtual + Environment.NewLine +
                   "AvailableExtendedVirtual: " + AvailableExtendedVirtual + Environment.NewLine;
        }
    }

    /// <summary>
    /// Gets the available Bytes from the current line which starts with provided token.
    /// </summary>
    /// <param name="meminfo"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    private static ulong GetBytesFromLine(string[] meminfo, string token)
    {
        // Only a line that both starts with the token and ends in "kB" counts, and the number is
        // returned in that kB unit; for example "MemTotal:  16384 kB" yields 16384.
        var line = meminfo.FirstOrDefault(line => line.StartsWith(token) && line.EndsWith("kB"));
        if (line != null && ulong.TryParse(line.Replace(token, string.Empty).Replace("kB", string.Empty).Trim(), out ulong bytes))
        {
            return bytes;
        }

        // A missing line or an unparsable number gives 0.
        return 0;
    }

    /// <summary>
    /// Gets the CPU usage from /proc/stat for Linux platform.
    /// </summary>
    /// <returns></returns>
    private static ulong GetCpuUsage()
    {
        // Get the Cpu usage
        var cpuStatLast = TryReadFileLines("/proc/stat");
        // Blocks the calling thread, so the two samples bracket a 500 ms window.
        Task.Delay(500).Wait();
        var cpuStatNow = TryReadFileLines("/proc/stat");

        if (!cpuStatLast.Any() || !cpuStatNow.Any())
        {
            return 0;
        }

        // Only the first line is compared, which on Linux is the aggregate "cpu" line.
        return GetCpuPercentage(cpuStatLast.First(), cpuStatNow.First());
    }

    private static ulong GetCpuPercentage(string cpuStatLast, string cpuStatNow)
    {
        char[] spaceChar = { ' ' };
        var cpuInfoNow = cpuStatNow.Split(spaceChar, StringSplitOptions.RemoveEmptyEntries).ToList();
        // Drops the "cpu" label so only the tick counters are summed.
        cpuInfoNow.RemoveAt(0);

        var cpuInfoLast = cpuStatLast.Split(spaceChar, StringSplitOptions.RemoveEmptyEntries).ToList();
        cpuInfoLast.RemoveAt(0);

        ulong cpuSum = 0;
        cpuInfoNow.ForEach(s => cpuSum = cpuSum + Convert.ToUInt64(s));
        ulong cpuLastSum = 0;
        cpuInfoLast.ForEach(s => cpuLastSum = cpuLastSum + Convert.ToUInt64(s));

        var sumJump = cpuSum - cpuLastSum;
        // Index 3, after the label is removed, is the idle counter. Example: last "cpu 100 0 50
        // 800" and now "cpu 160 0 70 870" give sums 950 and 1100, so the jump is 150, idle is 70
        // and usage is 80; 100*80/150 is 53 with integer division.
        var idleTime = Convert.ToUInt64(cpuInfoNow[3]) - Convert.ToUInt64(cpuInfoLast[3]);
        var cpuUsage = (sumJump - idleTime);

        return 100 * cpuUsage / sumJump;
    }

    /// <summary>
    /// Gets the available free space for the Linux platform.
    /// </summary>
    /// <returns></returns>
    private static long GetAvailableFreeSpace()
    {
        var freeSpace = new DriveInfo("/").AvailableFreeSpace;

        // AvailableFreeSpace is in bytes, so the result is in units of 1024 bytes.
        return freeSpace / 1024;
    }

    /// <summary>
    /// Reads lines from a file.
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    internal static string[] TryReadFileLines(string path)
    {
        try
        {
            return File.ReadAllLines(path);
        }
        catch
        {
            return Array.Empty<string>();
        }
    }

    public static MemoryStatus GetMemoryStatus()
    {
        // Gets the memory information from file
        var memInfoLines = TryReadFileLines("/proc/meminfo");

        // TotalVirtual and AvailableVirtual are filled from the swap lines, not from virtual
        // address space.
        var memStatus = new MemoryStatus()
        {
            TotalPhysical = GetBytesFromLine(memInfoLines, "MemTotal:"),
            AvailablePhysical = GetBytesFromLine(memInfoLines, "MemAvailable:"),

            TotalVirtual = GetBytesFromLine(memInfoLines, "SwapTotal:"),
            AvailableVirtual = GetBytesFromLine(memInfoLines, "SwapFree:")
        };

        return memStatus;
    }

    public MonitoringStatus CollectSystemStatus()
    {
        var monitoringStatus = new MonitoringStatus();

        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            // Temporarily skip the Windows platform to avoid any exception.
            return monitoringStatus;
        }

        var memoryStatus = GetMemoryStatus();
        monitoringStatus.Memory =
            $"TP: {memoryStatus.TotalPhysical}, AP: {memoryStatus.AvailablePhysical}, TV: {memoryStatus.TotalVirtual}, AV: {memoryStatus.AvailableVirtual}";
        monitoringStatus.CPU = $"{GetCpuUsage()}";
        monitoringStatus.Disk = $"{GetAvailableFreeSpace()}";

        return monitoringStatus;
    }
}
