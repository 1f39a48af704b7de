namespace MeldaLin.Connect.Common;

/// <summary>
/// Log texts of the notification client's process restart service; {name} placeholders are replaced by the caller.
/// </summary>
public static class StringTable
{
    public const string RestartProcessesServiceStartingRestartCycle = "Starting the process restart cycle.";
    public const string RestartProcessesServiceFailedToRestartProcess = "Failed to restart process ";
    public const string RestartProcessesServiceProcessRestartCycleCompleted = "Process restart cycle completed.";
    public const string RestartProcessesServiceErrorDuringProcessRestartCycle = "Error during the process restart cycle: ";
    public const string RestartProcessesServiceProcessIsNotCurrentlyRunningSkippingRestart = "Process {processName} is not currently running, skipping restart.";
    public const string RestartProcessesServiceErrorClosingProcessProcessid = "Error closing process {processName} ({processId}): ";
    public const string RestartProcessesServiceProcessIsCloseddEtaEtaWillBeRestartedDueToGenerallyTaskScheduler = "Process {processName} is closed; the task scheduler will restart it.";
    public const string RestartProcessesServiceErrorDuringProcessCycle = "Error during the restart cycle of process {processName}: {ex.Message}";
    public const string RestartProcessesServiceClosingProcessProcessidForUpdateprocessnameprocessidProcessName = "Closing process {processName} ({process.Id}) for the update.";
    public const string RestartProcessesServiceGracefulCloseFailedForceClosingProcessProcessname = "Graceful close failed, force closing process ";
    public const string RestartProcessesServiceForUpdates = " for updates.";
    public const string RestartProcessesServiceProcessprocessnameClosedForUpdateForUpdates = "Closed process ";
    public const string RestartProcessesServiceErrorClosingProcessProcessNameEx = "Error closing process {processName}: {ex.Message}";
    public const string RestartProcessesServiceRestartingServiceServicenameForUpdateServiceName = "Restarting service {serviceName} for the update.";
    public const string RestartProcessesServiceStoppingServiceServicenameForUpdatesServiceName = "Stopping service {serviceName} for updates.";
    public const string RestartProcessesServiceStartingServiceServicenameForUpdatesServiceName = "Starting service {serviceName} for updates.";
    public const string RestartProcessesServiceServiceServicenameRestartedSuccessfullyForUpdateServiceName = "Service {serviceName} restarted successfully for the update.";
    public const string RestartProcessesServiceErrorRestartingServiceServiceNameEx = "Error restarting service {serviceName}: {ex.Message}";
}
