/*
 * Keeps the spool size cap, MaxSpoolSizeInMb, in line with the "instrument/maxSpoolSizeInMb"
 * desired property of an Azure IoT Hub device twin. SyncWithTwinAsync replaces the device client,
 * reads the full twin and then subscribes to desired property updates.
 * OnDesiredPropertyChangedAsync applies later patches from that subscription. Any failure to read
 * the value sets the cap back to 1024 MB.
 */
using MeldaLin.Connect.Common.Utils;
using Microsoft.Azure.Devices.Client;
using Microsoft.Azure.Devices.Shared;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;

namespace MeldaLin.Connect.Data
{
    public class IoTHubService : IIoTHubService, IDisposable
    {
        private const string INSTRUMENT_NODE = "instrument";
        private const string MAX_SPOOL_SIZE_IN_MB_NODE = "maxSpoolSizeInMb";
        private const double DEFAULT_MAX_SPOOL_SIZE_IN_MB = 1024.0;

        private readonly ILogger logger;

        /// <summary>
        /// Replaced on each SyncWithTwinAsync, and released in Dispose(true).
        /// </summary>
        private DeviceClient deviceClient;

        public double MaxSpoolSizeInMb { get; private set; }

        public IoTHubService(ILogger logger)
        {
            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
            this.MaxSpoolSizeInMb = DEFAULT_MAX_SPOOL_SIZE_IN_MB;
        }

        ~IoTHubService()
        {
            Dispose(false);
        }

        public async Task SyncWithTwinAsync(string devicePrimaryConnString)
        {
            this.logger.LogDebug("Before reading IoT Hub twin file.");
            try
            {
                // Any earlier client is disposed before a new one is created, so each sync keeps
                // only one open client.
                this.deviceClient?.Dispose();
                this.deviceClient = null;
                this.deviceClient = DeviceClient.CreateFromConnectionString(devicePrimaryConnString, TransportType.Mqtt_WebSocket_Only, null);
                var twin = await deviceClient.GetTwinAsync().ConfigureAwait(false);
                var instrument = twin.Properties.Desired[INSTRUMENT_NODE];
                // Throws if the twin has no "instrument" node or that node lacks the key. The
                // catch below then sets the 1024 default.
                this.MaxSpoolSizeInMb = instrument[MAX_SPOOL_SIZE_IN_MB_NODE];
                this.logger.LogDebug($"Read value from IoT Hub twin file, MaxSpoolSizeInMb={this.MaxSpoolSizeInMb}.");
            }
            catch (Exception e)
            {
                this.logger.LogError(e, "Failed to sync with IoT Hub twin, please check the connection string or if there is desired property 'instrument/maxSpoolSizeInMb' for the device.");
                this.MaxSpoolSizeInMb = DEFAULT_MAX_SPOOL_SIZE_IN_MB;
            }

            // The callback is registered whenever the client was created, even if reading the twin
            // failed, so a later patch can still set the cap.
            if (this.deviceClient != null)
            {
                try
                {
                    await this.deviceClient.SetDesiredPropertyUpdateCallbackAsync(this.OnDesiredPropertyChangedAsync, null).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    this.logger.LogError(e, "Failed to register the desired property update callback.");
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.deviceClient?.Dispose();
            }
        }

        private async Task OnDesiredPropertyChangedAsync(TwinCollection desiredProperties, object userContext)
        {
            try
            {
                this.logger.LogDebug("Desired property is changed, and before reading IoT Hub twin file.");
                // Patches that leave out either node keep the current cap rather than resetting
                // it. Only a read that throws restores the default.
                if (desiredProperties.Contains(INSTRUMENT_NODE) && desiredProperties[INSTRUMENT_NODE].Contains(MAX_SPOOL_SIZE_IN_MB_NODE))
                {
                    this.MaxSpoolSizeInMb = desiredProperties[INSTRUMENT_NODE][MAX_SPOOL_SIZE_IN_MB_NODE];
                    this.logger.LogDebug($"Read value when desired property is changed, MaxSpoolSizeInMb={this.MaxSpoolSizeInMb}.");
                }
            }
            catch (Exception e)
            {
                this.logger.LogError(e, "Failed to read threshold when desired property is changed.");
                this.MaxSpoolSizeInMb = DEFAULT_MAX_SPOOL_SIZE_IN_MB;
            }

            // Runs whether or not the cap was updated, and the boolean result only chooses which
            // log message is written.
            bool success = await IoTHubServiceUtils.UpdateLastDesiredPropertyChangeReceivedAsync(this.deviceClient).ConfigureAwait(false);
            if (success)
            {
                this.logger.LogDebug("UpdateReportedPropertiesAsync is called successfully.");
            }
            else
            {
                this.logger.LogError("Failed to call the UpdateReportedPropertiesAsync.");
            }
        }
    }
}
