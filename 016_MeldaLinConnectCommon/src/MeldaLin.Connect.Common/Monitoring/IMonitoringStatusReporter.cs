using System.Threading.Tasks;

namespace MeldaLin.Connect.Common.Monitoring;

/// <summary>
/// Receives a collected MonitoringStatus for reporting.
/// </summary>
public interface IMonitoringStatusReporter
{
    /// <summary>
    /// Reports the monitoring status to cloud.
    /// </summary>
    /// <param name="monitoringStatus"></param>
    /// <returns></returns>
    Task ReportMonitoringStatusAsync(MonitoringStatus monitoringStatus);
}
