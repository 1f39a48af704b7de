/*
 * Restarts processes, either a batch of names or a single named one, restarts a Windows-style
 * service by name, and lists the default process names to restart.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NotificationClient.Services
{
    public interface IProcessRestartService
    {
        Task RestartProcessesAsync(IEnumerable<string> processNames);
        Task RestartProcessByNameAsync(string processName);
        Task RestartServiceAsync(string serviceName);
        IEnumerable<string> GetDefaultProcessesToRestart();
    }
}
