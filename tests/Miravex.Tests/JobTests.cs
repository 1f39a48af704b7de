using System.Net;
using System.Windows.Forms;
using MeldaLin.Connect.Common.Services;
using miravex;
using Newtonsoft.Json.Linq;
using ProxyFramework.Models;
using ProxyFramework.Storage;

namespace Miravex.Tests;

/// <summary>
/// The jobs of miravex, each run from Program.Main against the update-server stand-in.
/// </summary>
[Collection("miravex")]
public class JobTests
{
    private readonly MiravexEnvironment environment;

    public JobTests(MiravexEnvironment environment)
    {
        this.environment = environment;
        MiravexEnvironment.ClearDownloads();
        MiravexEnvironment.SetComponentVersion("1.0.0.0");
    }

    [Fact]
    public void CheckAtStart_DownloadsTheNewerPackageInRanges_KeepsIt_AndOffersInstall()
    {
        using var run = new ProgramRun();

        Assert.True(ProgramRun.Icon.IsUpdateAvailable);
        Assert.True(run.MenuItem("Install").Enabled);
        var download = Assert.Single(DownloadCache.GetAllCachedFilePaths());
        Assert.Equal(MiravexEnvironment.Sha1(MiravexEnvironment.Package), MiravexEnvironment.Sha1(download));

        // "Check for updates" again: the cached download is reused
        run.Click("Check for updates");
        run.WaitUntilReady();
        Assert.True(ProgramRun.Icon.IsUpdateAvailable);
        // Same path as before: no second download.
        Assert.Equal(download, Assert.Single(DownloadCache.GetAllCachedFilePaths()));
        Assert.Contains("Reusing cached download for UpdateInstaller v1.1.0.0", MiravexEnvironment.ReadLog());
    }

    [Fact]
    public void CheckFromMenu_WithoutNewerVersion_SaysNoUpdateAvailable()
    {
        MiravexEnvironment.SetComponentVersion("1.1.0.0");
        using var run = new ProgramRun();

        run.Click("Check for updates");
        run.WaitUntilReady();

        Assert.False(ProgramRun.Icon.IsUpdateAvailable);
        Assert.False(run.MenuItem("Install").Enabled);
        Assert.Empty(DownloadCache.GetAllCachedFilePaths());
        Assert.Contains("No update available (manual check from menu)", MiravexEnvironment.ReadLog());
    }

    [Fact]
    public void Install_RunsThePackageWithItsLog_RecordsIt_AndClearsPendingAndCache()
    {
        using var run = new ProgramRun();
        var download = Assert.Single(DownloadCache.GetAllCachedFilePaths());

        run.Click("Install");

        var installerLog = Assert.Single(Directory.GetFiles(MiravexEnvironment.LogFolder, "UpdateInstaller_Upgrade_*.log"));
        // The installer's own log holds "/log" with its path, so the package was run with that
        // log.
        Assert.Contains("/log " + installerLog, File.ReadAllText(installerLog));
        Assert.Equal(download, miravex.Properties.Settings.Default.LastUpgradeMsi);
        Assert.Equal(DateTime.Today, miravex.Properties.Settings.Default.LastUpgradeDate.Date);
        Assert.False(ProgramRun.Icon.IsUpdateAvailable);
        Assert.False(File.Exists(download));
        Assert.Empty(DownloadCache.GetAllCachedFilePaths());
    }

    [Fact]
    public void ReleaseNotesOfThePendingUpdate_About_AndExit()
    {
        // No using: the test ends the run itself with Exit.
        var run = new ProgramRun();

        // shown without a modal loop: under Mono, an Exit right after a dialog's loop is sometimes lost
        var notes = run.ShowAndRead(() => new ReleaseNotes(ProgramRun.Icon.GetPendingReleaseNoteUrl()), form => form.Controls.OfType<TextBox>().Single().Text);
        Assert.Equal("Fixes the ranged download.", notes);

        var about = run.ShowAndRead(() => new AboutBox(), form => form.Controls.OfType<Label>().Single().Text);
        Assert.Contains("SYST Update v", about);
        Assert.Contains("1.2.0.0", about);

        run.Click("Exit");
        Assert.True(run.HasEnded(20));
        Assert.Null(Program.Icon);
    }

    [Fact]
    public async Task DownloadWithWrongHash_IsDeleted_AndNotKept()
    {
        using var run = new ProgramRun();
        // Drops the download of the check at start, so any file left would come from this call.
        MiravexEnvironment.ClearDownloads();

        var error = await Assert.ThrowsAsync<ApplicationException>(() => UpdateServer.DownloadUpdate(
            environment.PackageUrl, "0000000000000000000000000000000000000000", "1.1.0.0"));

        Assert.Contains("Download hash mismatch", error.Message);
        // The temp file of the partial download is removed on the mismatch too.
        Assert.Empty(Directory.GetFiles(Path.GetTempPath(), "miravex_p*"));
        Assert.Empty(DownloadCache.GetAllCachedFilePaths());
    }

    [Fact]
    public void Proxy_SavedOneIsAppliedAtStart_AndTheUpdateServerFlagReappliesAndClearsIt()
    {
        ProxyCredentialManager.SaveProxySettings(new ProxySettings { ProxyType = ProxyType.Manual, ProxyAddress = "127.0.0.1", Port = 9 });
        using var run = new ProgramRun();
        try
        {
            Assert.Equal(new Uri("http://127.0.0.1:9/"), ((WebProxy)WebRequest.DefaultWebProxy).Address);

            // the watcher of Program.Main, with a debounce of 60 ms instead of 4 minutes
            WebRequest.DefaultWebProxy = null;
            var flagFile = Path.Combine(MiravexEnvironment.Root, "config", "proxycheckconfig.json");
            // The last argument is the debounce in minutes: 0.001 × 60 000 ms = 60 ms.
            using var watcher = new ProxyConfigWatcherService(flagFile, null!, Program.ApplySavedProxySettings, "updateserver", 0.001);
            File.WriteAllText(flagFile, "{\"InformedClients\":{\"updateserver\":true,\"notificationclient\":true}}");

            MiravexEnvironment.WaitUntil(() => WebRequest.DefaultWebProxy != null);
            Assert.Equal(new Uri("http://127.0.0.1:9/"), ((WebProxy)WebRequest.DefaultWebProxy).Address);
            // The watcher clears only its own client's flag; notificationclient stays true.
            MiravexEnvironment.WaitUntil(() => Informed(flagFile, "updateserver") == false);
            Assert.True(Informed(flagFile, "notificationclient"));
        }
        finally
        {
            // Clears the saved proxy and applies that, so later tests run without it.
            ProxyCredentialManager.ClearProxySettings();
            Program.ApplySavedProxySettings();
        }
    }

    /// <summary>
    /// Null while the file is locked or half rewritten, so WaitUntil tries again.
    /// </summary>
    private static bool? Informed(string flagFile, string client)
    {
        try
        {
            return (bool?)JObject.Parse(File.ReadAllText(flagFile))["InformedClients"]?[client];
        }
        catch (IOException)
        {
            return null;
        }
        catch (Newtonsoft.Json.JsonReaderException)
        {
            return null;
        }
    }
}
