/*
 * Pulls device log entries from the instrument over the shared command driver, in time windows of
 * at most eight hours, and returns them as CSV text. Each run reads the stored collection time and
 * connects the driver if needed. It then queries the window and stores either the window end on
 * success or the unchanged start on failure, so a failed window is asked for again. The collection
 * interval can be changed at runtime through a desired property, which resets the timer.
 */
using Microsoft.Extensions.Logging;
using MeldaLin.Connect.Collectors.Common;
using CommunicationAPI;
using System;
using static Protocol_CSharp.ProtocolStruct.DiagnosticsProtocol;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using MeldaLin.Connect.Common;
using System.Threading.Tasks;

namespace MeldaLin.Connect.Collectors.CytoFlexSRT;

public class DeviceLogCollector : SrtBaseCollector<DeviceLogCollectorConfiguration>
{
    /// <summary>
    /// Desired-property key for the interval; the constructor adds it to the base's observed list
    /// so changes to it reach OnPropertyChangedAsync.
    /// </summary>
    const string DEVICE_LOG_COLLECTOR_INTERVAL = "instrument:deviceLogCollectorInterval";

    public DeviceLogCollector(
            ILogger<DeviceLogCollector> logger,
            IServiceProvider serviceProvider,
            ICollectorFileService collectorFileService,
            IInfoReporterProvider reporterProvider)
            : base(logger, serviceProvider, collectorFileService, reporterProvider)
    {
        ObservedProperties.Add(DEVICE_LOG_COLLECTOR_INTERVAL);
    }

    protected async override Task<string> CollectAsync()
    {
        try
        {
            logger.LogWarning("Collecting Devicelog");
            DateTime startTime = await GetCollectionTimeAsync();
            // The window is capped at eight hours and at the current time: stored 00:00 with now
            // 20:00 gives 00:00 to 08:00, and later runs move on to 16:00 and then 20:00; stored
            // 00:00 with now 03:00 gives 00:00 to 03:00.
            DateTime endTime = startTime.AddHours(8);

            if (endTime > DateTime.Now)
                endTime = DateTime.Now;
            if(!CommandDriverManagement.CmdDriver.Connected)
            {
                if(CommandDriverManagement.StartCommandDriver())
                    logger.LogWarning("Started command driver for device log collection");
            }

            // The query starts 1 ms past the stored time, which after a success is the previous
            // window's end.
            var cmdState = CommandDriverManagement.CmdDriver.GetDeviceLogInformation(startTime.AddMilliseconds(1), endTime, Configuration.ModuleMask, Configuration.LevelMask, 2, out var logBlocks, Configuration.TimeoutMs);
            if (cmdState.CommandState != CmdState.Success)
            {
                logger.LogError($"Read device log failed: {cmdState.CommandState}. Collector: {Configuration.Name}");
                SetCollectionTime(startTime);
            }
            else
            {
                SetCollectionTime(endTime);
            }

            return ConvertToString(logBlocks);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, $"Read device log erorr. Collector: {Configuration.Name}");
            throw;
        }
    }

    public override async Task OnPropertyChangedAsync(DesiredPropertyChangedArgs arg)
    {
        await base.OnPropertyChangedAsync(arg);

        await Task.Run(() =>
        {
            var newProperties = arg.Properties;
            if (newProperties.TryGetValue(DEVICE_LOG_COLLECTOR_INTERVAL, out var interval))
            {
                Configuration.Interval = Convert.ToInt32(interval);
                ChangeTimer(Configuration.DueTime, Configuration.Interval);
            }
        });
    }

    private string ConvertToString(List<DeviceLogBlock> deviceLogs)
    {
        if (deviceLogs == null || deviceLogs.Count == 0)
            return null;

        var sb = new StringBuilder();
        sb.AppendLine("Time,Catelog,Module,Level,Message");

        foreach (var log in deviceLogs)
        {
            var msg = log.LogMessage;
            // Only messages holding a comma are quoted, so a,b becomes "a,b"; an empty or null
            // list gives null rather than a header-only CSV.
            if(!string.IsNullOrEmpty(msg) && msg.Contains(','))
            {
                msg = "\"" + msg + "\"";
            }
            sb.AppendLine($"{log.Time},{log.Catelog},{log.Module},{log.Level},{msg}");
        }

        return sb.ToString();
    }
}
