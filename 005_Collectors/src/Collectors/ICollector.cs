/*
 * Lifecycle that CollectorService drives: start, stop, and disposal through IDisposable.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace MeldaLin.Connect.Collectors.Common
{
    public interface ICollector : IDisposable
    {
        Task StartAsync(CancellationToken cancellationToken);

        Task StopAsync(CancellationToken cancellationToken);
    }
}
