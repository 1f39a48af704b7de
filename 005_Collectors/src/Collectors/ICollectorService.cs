using Microsoft.Extensions.Hosting;

using System;

namespace MeldaLin.Connect.Collectors.Common
{
    /// <summary>
    /// Starts and stops every registered <see cref="ICollector"/>.
    /// </summary>
    public interface ICollectorService : IHostedService, IDisposable
    {
    }
}
