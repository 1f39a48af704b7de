using System;
using System.Threading.Tasks;
using Microsoft.Azure.Devices.Client;
using Microsoft.Azure.Devices.Shared;

namespace MeldaLin.Connect.Common.Utils;

public static class IoTHubServiceUtils
{
    private const string PROP_RECEIVED_TIMESTAMP_NODE = "DateTimeLastDesiredPropertyChangeReceived";

    /// <summary>
    /// Updates the desired property changed status accordingly.
    /// </summary>
    /// <param name="deviceClient"></param>
    /// <returns></returns>
    public static async Task<bool> UpdateLastDesiredPropertyChangeReceivedAsync(DeviceClient deviceClient)
    {
        // Returns false instead of throwing, for a null client or any failure while reporting, so
        // callers only need to check the result.
        if (deviceClient == null)
        {
            return false;
        }

        try
        {
            // Build the status property string and report the status to device twin.
            var patch = new TwinCollection { [PROP_RECEIVED_TIMESTAMP_NODE] = DateTime.UtcNow };
            // Reports a UTC timestamp under DateTimeLastDesiredPropertyChangeReceived in the
            // device twin's reported properties.
            await deviceClient.UpdateReportedPropertiesAsync(patch).ConfigureAwait(continueOnCapturedContext: false);

            return true;
        }
        catch
        {
        }

        return false;
    }
}
