/*
 * Contract for taking a synchronous snapshot of system CPU, memory and disk.
 */
namespace MeldaLin.Connect.Common.Monitoring;

public interface ISystemStatusCollector
{
    MonitoringStatus CollectSystemStatus();
}
