/*
 * Connection and timing settings for the shared command driver: address, port, debug tool
 * identity, connection wait and command timeout, plus the separate per-query TimeoutMs that
 * collectors pass to their device queries.
 */
using MeldaLin.Connect.Collectors.Common;

namespace MeldaLin.Connect.Collectors.CytoFlexSRT;

public class SrtCollectorConfiguration : TimedCollectorConfiguration
{
    public string ServerIPAddress { get; set; } = "127.0.0.1";
    public string DebugToolGuid { get; set; } = "D9B700F3-A0D0-4CFF-A783-A8F08B67D5AD";
    public string DebugToolName { get; set; } = "Debug Tool";
    public int ServerPort { get; set; } = 1500;
    public int WaitConnectionTimeMs { get; set; } = 60000;
    public int CommandTimeOutMs { get; set; } = 60000;
    public uint TimeoutMs { get; set; } = 600000; 
}
