/*
 * Reads the history of a configured set of device parameters from the instrument and returns it as
 * CSV rows of parameter id, time and value. Like the log collector, it walks forward in windows of
 * at most eight hours that end no later than now and begin 1 ms past the stored collection time.
 * It advances that stored time only when the query succeeds. A desired property changes the
 * interval and resets the timer.
 */
using Microsoft.Extensions.Logging;
using MeldaLin.Connect.Collectors.Common;
using CommunicationAPI;
using System;
using System.Threading.Tasks;
using System.Text;
using System.Linq;
using System.Globalization;
using MeldaLin.Connect.Common;

namespace MeldaLin.Connect.Collectors.CytoFlexSRT;

public class DeviceParameterCollector : SrtBaseCollector<DeviceParameterCollectorConfiguration>
{
    const string DEVICE_PARAMETER_COLLECTOR_INTERVAL = "instrument:deviceParameterCollectorInterval";

    public DeviceParameterCollector(ILogger<DeviceParameterCollector> logger,
        IServiceProvider serviceProvider,
        ICollectorFileService collectorFileService,
        IInfoReporterProvider reporterProvider)
        : base(logger, serviceProvider, collectorFileService, reporterProvider)
    {
        ObservedProperties.Add(DEVICE_PARAMETER_COLLECTOR_INTERVAL);
    }

    protected async override Task<string> CollectAsync()
    {
        try
        {
            DateTime startTime = await GetCollectionTimeAsync();
            DateTime endTime = startTime.AddHours(8);

            if (endTime > DateTime.Now)
                endTime = DateTime.Now;
            if(!CommandDriverManagement.CmdDriver.Connected)
            {
                // The result of the connection attempt is not checked here; the query below runs
                // either way, and its command state decides whether the window advances.
                CommandDriverManagement.StartCommandDriver();
            }

            var cmdState = CommandDriverManagement.CmdDriver.QueryDeviceParameterHistoryData(startTime.AddMilliseconds(1), endTime, Configuration.ParameterIds, out var historyData, Configuration.TimeoutMs);
            if (cmdState.CommandState != CmdState.Success)
            {
                logger.LogError($"Read device parameters failed: {cmdState.CommandState}. Collector: {Configuration.Name}");
                SetCollectionTime(startTime);
            }
            else
            {
                SetCollectionTime(endTime);
            }
            return ConvertToString(historyData);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, $"Read device log erorr. Collector: {Configuration.Name}");
            throw;
        }
    }

    private string ConvertToString(HistoryData historyData)
    {
        // Null comes back when there is no data or every parameter's series is empty, so no
        // header-only text is produced.
        if (historyData == null || historyData.Datas.Count == 0 || historyData.Datas.All(q => q.Value.Values.Count == 0))
            return null;

        var sb = new StringBuilder();
        sb.AppendLine("Parameter Id,Time,Value");

        foreach (var kv in historyData.Datas)
        {
            int k = kv.Key;
            TimesAndValues values = kv.Value;
            
            // Times is read at the same index as Values, so each series must hold at least as many
            // times as values.
            for (int i = 0; i < values.Values.Count; i++)
            {
                DateTime deviceTime = values.Times[i];
                float parameterValue = values.Values[i];
                // The value is written with the invariant culture, so its decimal separator is a
                // dot and not a comma; the time uses DateTime's default formatting.
                sb.AppendLine($"{k},{deviceTime},{parameterValue.ToString(CultureInfo.InvariantCulture)}");
            }
        }

        return sb.ToString();
    }

    public override async Task OnPropertyChangedAsync(DesiredPropertyChangedArgs arg)
    {
        await base.OnPropertyChangedAsync(arg);

        await Task.Run(() =>
        {
            var newProperties = arg.Properties;
            if (newProperties.TryGetValue(DEVICE_PARAMETER_COLLECTOR_INTERVAL, out var interval))
            {
                Configuration.Interval = Convert.ToInt32(interval);
                ChangeTimer(Configuration.DueTime, Configuration.Interval);
            }
        });
    }
}
