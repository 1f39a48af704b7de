using CalveLio.Extensions;
using MeldaLin.Connect.Common;
using Newtonsoft.Json.Linq;
using NotificationClient.Services;

namespace NotificationClient.Tests;

/// <summary>
/// The periodic proxy check asks for a proxy when the connectivity test fails, records the answer in
/// proxycheckconfig.json and asks again only after 24 hours; the saved proxy settings are written to proxy_config.json.
/// </summary>
public class ProxyCheckTests
{
    private static readonly string CheckConfigFile = Path.Combine(TestEnvironment.ConfigFolder, "proxycheckconfig.json");

    /// <summary>Starts the check as the tray program does, and returns the first log message that ends a check cycle.</summary>
    private static async Task<string> RunOneCheckAsync(string targetUrl)
    {
        // RunContinuationsAsynchronously keeps the awaiting test from resuming inside TrySetResult
        // on the checker's logging thread.
        var done = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        void Log(string message, LogEventLevel level)
        {
            // A cycle ends in one of three ways: the dialog was shown, the dialog was held back
            // within 24 hours, or the target answered. TrySetResult ignores every later cycle.
            if (message.StartsWith("Dialog result") || message.Contains("Dialog not shown") || message.Contains("OK"))
                done.TrySetResult(message);
        }
        var checker = ProxyCheckerServiceFactory.CreateProxyCheckerService(Log, targetUrl, 5);
        try
        {
            checker.StartPeriodicChecking(0, 30);
            // If none of those messages is logged within 20 seconds, this throws TimeoutException
            // instead of hanging.
            return await done.Task.WaitAsync(TimeSpan.FromSeconds(20));
        }
        finally
        {
            ((IDisposable)checker).Dispose();
        }
    }

    private static DateTime LastDenied() => JObject.Parse(File.ReadAllText(CheckConfigFile))["LastProxyDialogDenied"]!.Value<DateTime>();

    [Fact]
    public async Task ProxyCheck_AsksForAProxyOnFailure_AndRecordsTheAnswer()
    {
        File.Delete(CheckConfigFile);
        // Nothing listens on a free port, so the connectivity test fails.
        var unreachable = $"http://127.0.0.1:{TestPorts.FreePort()}/";

        Assert.StartsWith("Dialog result", await RunOneCheckAsync(unreachable));
        // The answer is recorded with local time (DateTime.Now), which is how it is compared here.
        Assert.True(DateTime.Now - LastDenied() < TimeSpan.FromMinutes(1));

        RuntimeProxySettingsSynchronizer.ForgetSettingsFile(); // no file, and nothing written yet
        string? updated = null;
        RuntimeProxySettingsSynchronizer.Synchronize(message => updated = message);
        var written = JObject.Parse(File.ReadAllText(RuntimeProxySettingsSynchronizer.GetSettingsFilePath()));
        // With no saved settings, the file gets ProxyType 0, an empty address and port 8080.
        Assert.Equal((0, "", 8080), (written["ProxyType"]!.Value<int>(), written["ProxyAddress"]!.Value<string>(), written["Port"]!.Value<int>()));
        Assert.StartsWith("[PROXY_CONFIG] proxy_config.json updated", updated);
        updated = null;
        RuntimeProxySettingsSynchronizer.Synchronize(message => updated = message);
        Assert.Null(updated); // unchanged settings are not written again
    }

    /// <summary>
    /// Network Settings: after the window saved, the tray's calls leave in proxy_config.json the saved settings, not the
    /// proxy the file held (it would override them when they are loaded). The registry that the window saves to is
    /// Windows-only, so here the saved settings are the defaults, and which proxy is applied can't be seen.
    /// </summary>
    [Fact]
    public void NetworkSettings_AfterASave_TheSavedSettingsReplaceTheProxyTheFileHeld()
    {
        var file = RuntimeProxySettingsSynchronizer.GetSettingsFilePath();
        RuntimeProxySettingsSynchronizer.Synchronize();
        var saved = File.ReadAllText(file);
        // A manual proxy is written straight into the file. The next sync must replace it with the
        // saved settings, not keep it.
        File.WriteAllText(file, new JObject { ["ProxyType"] = (int)ProxyFramework.Models.ProxyType.Manual, ["ProxyAddress"] = "10.9.8.7", ["Port"] = 3128 }.ToString());

        RuntimeProxySettingsSynchronizer.ForgetSettingsFile();
        RuntimeProxySettingsSynchronizer.Synchronize();

        Assert.Equal(saved, File.ReadAllText(file));
    }

    [Fact]
    public async Task ProxyCheck_AsksAgainOnlyAfter24Hours_AndNotWhenConnected()
    {
        var unreachable = $"http://127.0.0.1:{TestPorts.FreePort()}/";
        // One hour ago falls inside the 24-hour window, so no dialog is shown and the recorded
        // time stays as it was.
        var recent = DateTime.Now.AddHours(-1);
        File.WriteAllText(CheckConfigFile, new JObject { ["LastProxyDialogDenied"] = recent }.ToString());
        Assert.Contains("Dialog not shown", await RunOneCheckAsync(unreachable));
        Assert.Equal(recent, LastDenied(), TimeSpan.FromSeconds(1));

        // 25 hours ago falls outside the window, so the dialog is shown again and the time is
        // renewed.
        File.WriteAllText(CheckConfigFile, new JObject { ["LastProxyDialogDenied"] = DateTime.Now.AddHours(-25) }.ToString());
        Assert.StartsWith("Dialog result", await RunOneCheckAsync(unreachable));
        Assert.True(DateTime.Now - LastDenied() < TimeSpan.FromMinutes(1));

        File.Delete(CheckConfigFile);
        using var server = new LocalServer(_ => (200, "{}"));
        Assert.Contains("OK", await RunOneCheckAsync(server.Url + "/"));
        // A check that connects writes no check config at all.
        Assert.False(File.Exists(CheckConfigFile));
    }
}
