namespace MeldaLin.Connect.Common;

/// <summary>
/// Log texts of the notification client's process restart service; {name} placeholders are replaced by the caller.
/// </summary>
public static class StringTable
{
    public const string RestartProcessesServiceStartingRestartCycle = "Starting the process restart cycle.";
    /// <summary>
    /// This ends with a space, so it is a prefix and the caller appends the rest of the text.
    /// </summary>
    public const string RestartProcessesServiceFailedToRestartProcess = "Failed to restart process ";
    public const string RestartProcessesServiceProcessRestartCycleCompleted = "Process restart cycle completed.";
    public const string RestartProcessesServiceErrorDuringProcessRestartCycle = "Error during the process restart cycle: ";
    public const string RestartProcessesServiceProcessIsNotCurrentlyRunningSkippingRestart = "Process {processName} is not currently running, skipping restart.";
    /// <summary>
    /// The id placeholder is {processId} here, but {process.Id} in the closing text below; a
    /// replace must use each token exactly as written.
    /// </summary>
    public const string RestartProcessesServiceErrorClosingProcessWithId = "Error closing process {processName} ({processId}): ";
    public const string RestartProcessesServiceProcessClosedTaskSchedulerRestartsIt = "Process {processName} is closed; the task scheduler will restart it.";
    /// <summary>
    /// {ex.Message} is literal text, not interpolation, because the constant has no $, so the
    /// caller must replace it.
    /// </summary>
    public const string RestartProcessesServiceErrorDuringProcessCycle = "Error during the restart cycle of process {processName}: {ex.Message}";
    public const string RestartProcessesServiceClosingProcessForUpdate = "Closing process {processName} ({process.Id}) for the update.";
    /// <summary>
    /// This ends with a space and RestartProcessesServiceForUpdates starts with one, so text placed
    /// between them stays spaced.
    /// </summary>
    public const string RestartProcessesServiceGracefulCloseFailedForceClosingProcess = "Graceful close failed, force closing process ";
    public const string RestartProcessesServiceForUpdates = " for updates.";
    public const string RestartProcessesServiceClosedProcess = "Closed process ";
    public const string RestartProcessesServiceErrorClosingProcess = "Error closing process {processName}: {ex.Message}";
    public const string RestartProcessesServiceRestartingServiceForUpdate = "Restarting service {serviceName} for the update.";
    public const string RestartProcessesServiceStoppingServiceForUpdates = "Stopping service {serviceName} for updates.";
    public const string RestartProcessesServiceStartingServiceForUpdates = "Starting service {serviceName} for updates.";
    public const string RestartProcessesServiceServiceRestartedForUpdate = "Service {serviceName} restarted successfully for the update.";
    public const string RestartProcessesServiceErrorRestartingService = "Error restarting service {serviceName}: {ex.Message}";
}
