/*
 * Shares one replaceable reporter across consumers, since AddMonitoring registers this as a
 * singleton.
 */
namespace MeldaLin.Connect.Common.Monitoring;

public class MonitoringStatusReporterProvider : IMonitoringStatusReporterProvider
{
    private IMonitoringStatusReporter reporter;

    public IMonitoringStatusReporter Reporter
    {
        get
        {
            // Null until SetMonitoringStatusReporter is first called.
            return reporter;
        }
    }

    public void SetMonitoringStatusReporter(IMonitoringStatusReporter reporter)
    {
        this.reporter = reporter;
    }
}
