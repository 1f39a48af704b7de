/*
 * Defines a disposable service contract that exposes a read-only spool size limit in megabytes and
 * an asynchronous twin sync that takes a device connection string.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Azure.Devices.Client;
using System.Collections.Concurrent;
using Newtonsoft.Json;
using Microsoft.Extensions.Logging;
using Microsoft.Azure.Devices.Shared;

namespace MeldaLin.Connect.Data
{
    public interface IIoTHubService : IDisposable
    {
        public double MaxSpoolSizeInMb { get; }
        Task SyncWithTwinAsync(string devicePrimaryConnString);
    }
}
