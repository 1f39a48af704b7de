using Newtonsoft.Json.Linq;

namespace Data.Tests;

/// <summary>The Data program's jobs, each run from Program.Main with the shipped settings and the stand-ins.</summary>
public class ProgramJobsTests
{
    /// <summary>
    /// The log line that ends each pass; the number after it is the next interval in whole seconds.
    /// </summary>
    private const string Scheduled = "Next collection event scheduled for ";

    [Fact]
    public async Task Biomek_NewRowsBecomeHashNamedFiles_AndARestartSkipsCollectedRows()
    {
        using var run = new DataRun();
        DataRun.Sql(run.BiomekDb, "INSERT INTO runs(method, status) VALUES ('Plate wash', 'done'), ('Dilution', NULL);");
        using (var program = run.Start())
        {
            await program.WaitForAsync(Scheduled);
        }

        var first = Assert.Single(DataRun.Collected(run.BiomekFolder));
        Assert.Equal("biomek-1", first["instance"]);
        // Rows are arrays in column order; the id comes from the table's integer key, and a NULL
        // status stays null.
        Assert.Equal("""[[1,"Plate wash","done"],[2,"Dilution",null]]""", first["data"]!["runs"]!["rows"]!.ToString(Newtonsoft.Json.Formatting.None));

        DataRun.Sql(run.BiomekDb, "INSERT INTO runs(method, status) VALUES ('PCR setup', 'done');");
        // A second program on the same folders: only row 3 may come, so the collected threshold
        // has to outlive the process.
        using (var program = run.Start())
        {
            await program.WaitForAsync(Scheduled);
        }

        var files = DataRun.Collected(run.BiomekFolder);
        Assert.Equal(2, files.Count);
        Assert.Equal("""{"runs":{"columns":["id","method","status"],"rows":[[3,"PCR setup","done"]]}}""", files[1]["data"]!.ToString(Newtonsoft.Json.Formatting.None));
    }

    [Fact]
    public async Task Swish_NewRowsComeThroughTheEndpoint()
    {
        using var run = new DataRun();
        // events has no integer key, so its rows come with SQLite's rowid as the first column.
        DataRun.Sql(run.SwishDb, "INSERT INTO events VALUES ('2026-01-05T09:00:01', 'Door opened');");
        using (var program = run.Start())
        {
            await program.WaitForAsync(Scheduled);
        }

        var file = Assert.Single(DataRun.Collected(run.SwishFolder));
        Assert.Equal("swish-1", file["instance"]);
        Assert.Equal("""{"events":{"columns":["rowid","time","message"],"rows":[[1,"2026-01-05T09:00:01","Door opened"]]}}""", file["data"]!.ToString(Newtonsoft.Json.Formatting.None));
        // Each collector writes only to its own folder.
        Assert.Empty(DataRun.Collected(run.BiomekFolder));
    }

    [Fact]
    public async Task SpoolLimitFromTheTwin_StopsWritingUntilTheTwinRaisesIt()
    {
        using var run = new DataRun();
        run.SetMaxSpoolSizeInMb(0.5);
        Directory.CreateDirectory(run.BiomekFolder);
        File.WriteAllBytes(Path.Combine(run.BiomekFolder, "spooled.bin"), new byte[1024 * 1024]);
        DataRun.Sql(run.BiomekDb, "INSERT INTO runs(method, status) VALUES ('Plate wash', 'done');");

        using var program = run.Start("--OblerelConnect:IdleInterval=300", "--OblerelConnect:MinimumInterval=100");
        // The 1 MB file already spooled is over the 0.5 MB cap before anything is written. The
        // short intervals make the message come twice, so the cap also holds on a later pass.
        await program.WaitForAsync("Stop collecting data because spool data consumed 1 Mb disk space now, but the defined cap is:0.5 Mb", 2);
        Assert.Empty(DataRun.Collected(run.BiomekFolder));

        // Raising the cap lets the next pass write, since the 1 MB spool is now under 10 MB.
        run.SetMaxSpoolSizeInMb(10);
        await program.WaitForAsync("Data collection completed");
        Assert.Single(DataRun.Collected(run.BiomekFolder));
    }

    [Fact]
    public async Task PollingInterval_EscalatesWhileThereIsMore_ThenFallsBackToIdle()
    {
        using var run = new DataRun();
        DataRun.Sql(run.BiomekDb, "INSERT INTO runs(method) VALUES ('a'), ('b'), ('c');");

        using var program = run.Start(
            "--OblerelConnect:BusyInterval=4000", "--OblerelConnect:IdleInterval=60000", "--OblerelConnect:MinimumInterval=0",
            "--OblerelConnect:EscalateThreshold=1", "--OblerelConnect:DataCollectors:0:Limit=1");
        var scheduled = await program.WaitForAsync(Scheduled, 4);

        // With an escalate threshold of 1, each pass that reports more rows halves the 4000 ms
        // busy interval: 2000, 1000 and 500 ms, logged as 2, 1 and 0. Limit 1 gives one row per
        // pass, so the fourth pass finds none and falls back to the 60 s idle interval.
        Assert.Equal(["2", "1", "0", "60"], scheduled.Select(l => l[Scheduled.Length..].Split(' ')[0]));
        Assert.Equal(3, DataRun.Collected(run.BiomekFolder).Count(f => (long)f["rows"]! == 1));
    }
}
