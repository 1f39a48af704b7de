using System.Globalization;
using MeldaLin.Connect.Collectors.CytoFlexSRT;
using Newtonsoft.Json.Linq;

namespace SrtCollectors.Tests;

/// <summary>
/// The SRT collectors' jobs, then the rules they rest on. Only the collector under test runs often (the other keeps the
/// shipped hour), and each test ends between its runs: a command in flight when the driver stops is never answered.
/// </summary>
public class CollectorTests
{
    [Fact]
    public async Task DeviceLog_EachRunWritesTheEntriesSinceTheLastOneAsCsv_AndSavesTheCollectionTime()
    {
        using var server = new StandIn();
        using var srt = new Collectors(server.Port, logInterval: 1000);
        await srt.StartAsync();

        // the first run reads 8 h back; the stand-in's own entries are CtrlServer ones, which the module mask leaves out
        var first = await srt.TimeAsync("deviceLog");
        // No file is written at all: a run with no entries left after the mask writes no CSV.
        Assert.Empty(srt.CsvFiles("deviceLog"));

        // Setting the sample pressure makes the instrument write a FluOptNIOS log entry, which the
        // next run picks up.
        Collectors.Driver.SetSamplePressure(2.5f);
        var csv = await srt.CsvAsync("deviceLog", "2.5 psi");
        Assert.Equal("Time,Catelog,Module,Level,Message", csv[0]);
        // The header plus exactly one row: the run after the entry sees only that entry.
        Assert.EndsWith(",Log,FluOptNIOS,Info,Sample pressure set to 2.5 psi", Assert.Single(csv[1..]));

        Collectors.Driver.SetSamplePressure(3.5f);
        csv = await srt.CsvAsync("deviceLog", "3.5 psi");
        // The 2.5 entry is not written again, because the next window starts after the saved time.
        Assert.EndsWith("Sample pressure set to 3.5 psi", Assert.Single(csv[1..]));
        Assert.True(await srt.TimeAsync("deviceLog") > first);
    }

    [Fact]
    public async Task DeviceParameters_EachRunWritesTheHistorySinceTheLastOneAsCsv_AndSavesTheCollectionTime()
    {
        using var server = new StandIn();
        using var srt = new Collectors(server.Port, parameterInterval: 1000);
        await srt.StartAsync();

        // the first run: the value each of the 40 parameters has had since the stand-in started
        var csv = await srt.CsvAsync("deviceParameter", "Parameter Id");
        Assert.Equal("Parameter Id,Time,Value", csv[0]);
        // Only the first and last columns are compared, since the times vary between runs. Each of
        // the 40 ids starts at value 0.
        Assert.Equal(Enumerable.Range(0, 40).Select(id => $"{id},0"), csv[1..].Select(row => row.Split(',')[0] + "," + row.Split(',')[^1]));
        var first = await srt.TimeAsync("deviceParameter");

        // The default culture is process-wide, so it is reset in finally for the tests that
        // follow.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.GetCultureInfo("de-DE"); // a locale that writes decimal commas
        try
        {
            Collectors.Driver.SetSamplePressure(2.5f);
            // The value must appear as 2.5, with a point, even under the German culture.
            csv = await srt.CsvAsync("deviceParameter", ",2.5");
        }
        finally
        {
            CultureInfo.DefaultThreadCurrentCulture = null;
        }
        Assert.StartsWith("2,", Assert.Single(csv[1..])); // only the new value: the next run starts where the last ended
        Assert.True(await srt.TimeAsync("deviceParameter") > first);
    }

    [Fact]
    public async Task TheTwinsDesiredIntervalsChangeHowOftenTheCollectorsRun()
    {
        using var server = new StandIn();
        using var srt = new Collectors(server.Port); // the shipped interval: an hour
        await srt.StartAsync();
        var log = await srt.TimeAsync("deviceLog");
        var parameters = await srt.TimeAsync("deviceParameter");

        await srt.Hub.Connect("HostName=hub;DeviceId=srt-tests;SharedAccessKey=a2V5");
        // 300 replaces the hour. Two new collection times, each within Until's 15 s, show that the
        // new interval took effect.
        srt.SetDesired("srt-tests", new JObject { ["deviceLogCollectorInterval"] = 300, ["deviceParameterCollectorInterval"] = 300 });
        for (var run = 0; run < 2; run++)
        {
            log = await srt.TimeAsync("deviceLog", log);
            parameters = await srt.TimeAsync("deviceParameter", parameters);
        }
    }

    [Fact]
    public async Task WithTheInstrumentUnreachable_EachRunLogsTheFailure_AndTheNextRunCollectsOnceItIsBack()
    {
        var port = TestPorts.FreePort();
        // No instrument listens on this port, and a 200 ms connection wait keeps each failing run
        // short.
        using var srt = new Collectors(port, logInterval: 500, waitConnectionMs: 200);
        await srt.StartAsync(); // both collectors start the shared driver: neither throws

        // At least two failures are expected: a failed run does not stop the collector.
        Assert.True(await Collectors.Until(() => srt.Log.Count(l => l == "Error: Read device log failed: Disconnect. Collector: deviceLog_{0}.csv") >= 2));
        Assert.True(await Collectors.Until(() => srt.Log.Contains("Error: Read device parameters failed: Disconnect. Collector: deviceParameter_{0}.csv")));
        Assert.True(srt.Time("deviceLog") < DateTime.Now.AddHours(-7.9)); // a failed run keeps its window's start, 8 h back

        using var server = new StandIn(port); // the driver connects again by itself
        Assert.True(srt.WaitConnected());
        // A time later than now can only come from a run after the reconnection.
        await srt.TimeAsync("deviceLog", DateTime.Now);
    }

    [Fact]
    public async Task TimeWindow_ARunReadsFromJustAfterTheSavedTime_ToNow_AtMostEightHours()
    {
        using var server = new StandIn();
        DateTime recorded;
        using (var srt = new Collectors(server.Port))
        {
            // 20 h back lies beyond the 8 h limit of one window.
            var saved = DateTime.Now.AddHours(-20);
            srt.SaveTime("deviceParameter", saved);
            await srt.StartAsync();

            // an old collection time: the run covers the 8 h from it (nothing was recorded then), and the next starts there
            Assert.Equal(saved.AddHours(8), await srt.TimeAsync("deviceParameter", saved));
            Assert.Empty(srt.CsvFiles("deviceParameter"));

            await srt.TimeAsync("deviceLog");
            // Parameter 2's history over the last hour gives the time of its first value.
            Collectors.Driver.QueryDeviceParameterHistoryData(DateTime.Now.AddHours(-1), DateTime.Now, [2], out var history, 5000);
            // Saved times are local, so the first value's time is converted before it is saved.
            recorded = history.Datas[2].Times[0].ToLocalTime(); // the stand-in's first values
            Collectors.Driver.SetSamplePressure(1.5f);
        }
        using (var srt = new Collectors(server.Port))
        {
            // saved at the time of the first values: they are not read again; the run ends now, with the new value
            srt.SaveTime("deviceParameter", recorded);
            await srt.StartAsync();
            var csv = await srt.CsvAsync("deviceParameter", "Parameter Id");
            // Parameter 2, with the new value 1.5, is the only row.
            Assert.Matches(@"^2,.+,1\.5$", Assert.Single(csv[1..]));
            await srt.TimeAsync("deviceLog");
        }
    }

    [Fact]
    public async Task CsvRows_HaveTheHeadersColumns_AndAMessageWithACommaIsQuoted()
    {
        using var server = new StandIn();
        using var srt = new Collectors(server.Port, logInterval: 1000);
        await srt.StartAsync();
        await srt.TimeAsync("deviceLog");

        // two simulated fluidic errors: the refused command is logged with both, comma-separated
        Collectors.Driver.TurnFluidicErrorSimulatorOnOff(1);
        // Two errors are set so that the logged message contains a comma.
        Collectors.Driver.SetFluidicErrSimulatorError(0x16, 1);
        Collectors.Driver.SetFluidicErrSimulatorError(0x17, 1);
        Collectors.Driver.SetSamplePressure(4f);
        var csv = await srt.CsvAsync("deviceLog", "SetSamplePressure failed");
        var failed = csv.Single(row => row.Contains("SetSamplePressure failed"));
        // The message field is quoted because it holds a comma; the other four fields are not
        // quoted.
        Assert.Matches(@"^[^,""]+,Log,FluOptNIOS,Error,""SetSamplePressure failed: 0x[0-9A-F]{8}, 0x[0-9A-F]{8}""$", failed);
        // Every other row splits into exactly the five header fields.
        Assert.All(csv[1..].Where(row => row != failed), row => Assert.Equal(5, row.Split(',').Length));
    }

    [Fact]
    public async Task TheSharedDriver_StoppedByEachCollector_StaysStopped_AndStartingItAgainDoesNotThrow()
    {
        using var server = new StandIn();
        var srt = new Collectors(server.Port);
        await srt.StartAsync();
        await srt.TimeAsync("deviceLog");
        await srt.TimeAsync("deviceParameter");
        // Both collectors have run, so the shared driver is up before the stop.
        Assert.True(Collectors.Driver.Connected);

        await srt.Service.StopAsync(CancellationToken.None); // the first collector stops the driver, the second finds it stopped
        Assert.False(Collectors.Driver.Connected);
        Assert.False(CommandDriverManagement.StartCommandDriver()); // as a run that comes after the stop: not started again
        srt.Dispose(); // each collector stops it once more
        Assert.False(Collectors.Driver.Connected);
    }
}
