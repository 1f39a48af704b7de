/*
 * Closes named processes so they can be updated, and restarts a Windows service for names that
 * match one special service. RestartProcessesAsync walks a given list, or a built-in default list,
 * and calls RestartProcessByNameAsync for each name, logging and moving past failures for that
 * name. For each name, every running instance is asked to close through its main window and is
 * killed if it has not exited within the graceful timeout. After a two-second pause, a name
 * containing "edge_bridge_service" is stopped and started through the service controller, while
 * other names are only logged. All messages go through the injected logger, which defaults to a
 * no-op.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.ServiceProcess;
using System.Threading.Tasks;
using MeldaLin.Connect.Common;

namespace NotificationClient.Services
{
  public class ProcessRestartService : IProcessRestartService
  {
    private readonly Action<string, LogEventLevel> _logger;
    private readonly int _gracefulShutdownTimeoutMs;
    private readonly int _serviceTimeoutMinutes;

    /// <summary>
    /// By default the graceful wait is 5000 ms before a kill, and each service status change may
    /// take up to 2 minutes. A null logger becomes a no-op lambda, so later calls never need a null
    /// check.
    /// </summary>
    public ProcessRestartService(Action<string, LogEventLevel> logger = null, int gracefulShutdownTimeoutMs = 5000, int serviceTimeoutMinutes = 2)
    {
      _logger = logger ?? ((message, level) => { /* Do nothing by default */ });
      _gracefulShutdownTimeoutMs = gracefulShutdownTimeoutMs;
      _serviceTimeoutMinutes = serviceTimeoutMinutes;
    }

    public IEnumerable<string> GetDefaultProcessesToRestart()
    {
      return new[]
      {
        "Albert.Client",
        "Albert.SendKeys", 
        "edge_bridge_service"
      };
    }

    public async Task RestartProcessesAsync(IEnumerable<string> processNames)
    {
      try
      {
        _logger(StringTable.RestartProcessesServiceStartingRestartCycle, LogEventLevel.Information);
        
        // A null list falls back to the default names, and ToList enumerates the input once. An
        // empty list restarts nothing and only logs the start and completion messages.
        var processesToRestart = (processNames ?? GetDefaultProcessesToRestart()).ToList();
        
        // Gracefully close and restart each process
        foreach (var processName in processesToRestart)
        {
          // A failure for one name is logged as a warning and the loop continues, so one bad
          // process cannot stop the rest of the cycle.
          try
          {
            await RestartProcessByNameAsync(processName);
          }
          catch (Exception ex)
          {
            _logger(StringTable.RestartProcessesServiceFailedToRestartProcess + processName + ": " + ex.Message, LogEventLevel.Warning);
          }
        }
        
        _logger(StringTable.RestartProcessesServiceProcessRestartCycleCompleted, LogEventLevel.Information);
      }
      catch (Exception ex)
      {
        _logger(StringTable.RestartProcessesServiceErrorDuringProcessRestartCycle + ex.Message, LogEventLevel.Error);
        throw;
      }
    }

    public async Task RestartProcessByNameAsync(string processName)
    {
      try
      {
        // Each returned Process is owned here and disposed in the finally below, whether or not
        // closing it succeeded.
        var processes = Process.GetProcessesByName(processName);
        if (processes.Length == 0)
        {
          _logger(StringTable.RestartProcessesServiceProcessIsNotCurrentlyRunningSkippingRestart.Replace("{processName}", processName), LogEventLevel.Information);
          return;
        }

        foreach (var process in processes)
        {
          try
          {
            // A failure closing one instance is logged, and the remaining instances with the same
            // name are still closed.
            await CloseProcessGracefullyAsync(process, processName);
          }
          catch (Exception ex)
          {
            _logger(StringTable.RestartProcessesServiceErrorClosingProcessWithId.Replace("{processName}", processName).Replace("{processId}", process.Id.ToString()) + ex.Message, LogEventLevel.Warning);
          }
          finally
          {
            process.Dispose();
          }
        }

        // Give processes time to fully close
        await Task.Delay(2000);
        
        // Restart special services like edge_bridge_service
        if (processName.Contains("edge_bridge_service"))
        {
          // Any name containing the substring takes this path, and the process name itself is used
          // as the service name.
          await RestartServiceAsync(processName);
        }
        else
        {
          _logger(StringTable.RestartProcessesServiceProcessClosedTaskSchedulerRestartsIt.Replace("{processName}", processName), LogEventLevel.Information);
        }
      }
      catch (Exception ex)
      {
        _logger(StringTable.RestartProcessesServiceErrorDuringProcessCycle.Replace("{processName}", processName).Replace("{ex.Message}", ex.Message), LogEventLevel.Error);
        throw;
      }
    }

    private async Task CloseProcessGracefullyAsync(Process process, string processName)
    {
      _logger(StringTable.RestartProcessesServiceClosingProcessForUpdate.Replace("{processName}", processName).Replace("{process.Id}", process.Id.ToString()), LogEventLevel.Information);
      
      try
      {
        // An instance that has already exited skips straight to the closed message.
        if (!process.HasExited)
        {
          // First, try graceful close via main window
          process.CloseMainWindow();
          
          // Wait for graceful shutdown
          if (!process.WaitForExit(_gracefulShutdownTimeoutMs))
          {
            // Runs synchronously on the caller's thread because WaitForExit blocks. With the
            // defaults, one instance can take up to 5 s of graceful wait plus 5 s after Kill.
            _logger(StringTable.RestartProcessesServiceGracefulCloseFailedForceClosingProcess + processName + StringTable.RestartProcessesServiceForUpdates, LogEventLevel.Warning);
            
            // If graceful close failed, force close
            if (!process.HasExited)
            {
              process.Kill();
              process.WaitForExit(5000); // Wait up to 5 seconds for force kill
            }
          }
        }
        
        _logger(StringTable.RestartProcessesServiceClosedProcess + processName + StringTable.RestartProcessesServiceForUpdates, LogEventLevel.Information);
      }
      catch (Exception ex)
      {
        _logger(StringTable.RestartProcessesServiceErrorClosingProcess.Replace("{processName}", processName).Replace("{ex.Message}", ex.Message), LogEventLevel.Error);
        throw;
      }
    }

    public async Task RestartServiceAsync(string serviceName)
    {
      try
      {
        _logger(StringTable.RestartProcessesServiceRestartingServiceForUpdate.Replace("{serviceName}", serviceName), LogEventLevel.Information);
        
        // ServiceController calls block while waiting for status changes, so they run on a
        // thread-pool thread.
        await Task.Run(() =>
        {
          try
          {
            using var service = new ServiceController(serviceName);
            var timeout = TimeSpan.FromMinutes(_serviceTimeoutMinutes);
            
            // Only a running service is stopped first. A service in any other state goes straight
            // to Start, and WaitForStatus throws if the timeout passes.
            if (service.Status == ServiceControllerStatus.Running)
            {
              _logger(StringTable.RestartProcessesServiceStoppingServiceForUpdates.Replace("{serviceName}", serviceName), LogEventLevel.Information);
              service.Stop();
              service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
            }
            
            _logger(StringTable.RestartProcessesServiceStartingServiceForUpdates.Replace("{serviceName}", serviceName), LogEventLevel.Information);
            service.Start();
            service.WaitForStatus(ServiceControllerStatus.Running, timeout);
            
            _logger(StringTable.RestartProcessesServiceServiceRestartedForUpdate.Replace("{serviceName}", serviceName), LogEventLevel.Information);
          }
          catch (Exception ex)
          {
            _logger(StringTable.RestartProcessesServiceErrorRestartingService.Replace("{serviceName}", serviceName).Replace("{ex.Message}", ex.Message), LogEventLevel.Error);
            throw;
          }
        });
      }
      catch (Exception ex)
      {
        // A failure inside the task is already logged there, so it is logged a second time with
        // the same message before it is rethrown.
        _logger(StringTable.RestartProcessesServiceErrorRestartingService.Replace("{serviceName}", serviceName).Replace("{ex.Message}", ex.Message), LogEventLevel.Error);
        throw;
      }
    }

  }
}
