/*
 * Holds one monitoring status reporter that can be replaced at run time.
 */
namespace MeldaLin.Connect.Common.Monitoring;

public interface IMonitoringStatusReporterProvider
{
    IMonitoringStatusReporter Reporter { get; }

    void SetMonitoringStatusReporter(IMonitoringStatusReporter reporter);
}
