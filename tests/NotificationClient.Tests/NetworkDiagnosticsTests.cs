using NotificationClient.Shared.Services;
using NotificationClient.Skia.Wpf.NetworkChecker.Models;
using NotificationClient.Skia.Wpf.NetworkChecker.Service;

namespace NotificationClient.Tests;

/// <summary>
/// The tray menu's network diagnostics, over HTTPS listeners on 127.0.0.x:443 (binding port 443 needs root, as CI runs).
/// </summary>
public class NetworkDiagnosticsTests
{
    /// <summary>
    /// Each listener takes port 443 on its own loopback address, so profile hosts are reached by IP
    /// with no port. trusted picks a certificate from the test CA or a self-signed one.
    /// </summary>
    private static LocalServer Https(string address, int status, bool trusted = true) =>
        new(_ => (status, string.Empty), address, 443, trusted ? TestEnvironment.TrustedCertificate : TestEnvironment.UntrustedCertificate);

    [Fact]
    public async Task Diagnostics_ChecksEachHostOfTheNetworkMapperAgainstTheProfile()
    {
        const string hosts = """{"hosts":{"127.0.0.1":{"Category":"routers","NoProxy":{"Network":"Pass"}},"127.0.0.2":{"Category":"masters"}}}""";
        using var notificationServer = new LocalServer(path => path == "/enrollments/iothubUrl" ? (200, hosts) : (404, string.Empty));
        Environment.SetEnvironmentVariable("MELDALIN_CONNECT_NOTIFICATION_SERVER", notificationServer.Url);
        using var reachable = Https("127.0.0.1", 200);

        var report = await NetworkDiagnostics.RunAsync(new NetworkMapperService(Serilog.Core.Logger.None));

        var passed = report.Results.Single(r => r.Host == "127.0.0.1");
        Assert.Equal(TestResult.Pass, passed.Status);
        Assert.Equal(("127.0.0.1", TestResult.Pass, TestResult.Pass, TestResult.Pass), (passed.Actual.IP, passed.Actual.Network, passed.Actual.SSL, passed.Actual.Connection));
        var unreachable = report.Results.Single(r => r.Host == "127.0.0.2");
        Assert.Equal((TestResult.Fail, TestResult.Fail, TestResult.NA), (unreachable.Status, unreachable.Actual.Network, unreachable.Actual.SSL));
        Assert.False(report.Summary.OverallPassed);
        Assert.True(report.Summary.RoutersGroupPassed);
        Assert.False(report.Summary.MastersGroupPassed);
        Assert.Contains("✅ 127.0.0.1: PASSED", File.ReadAllText(report.LogFilePath));
        Assert.Contains("❌ 127.0.0.2: FAILED", report.Text);
    }

    [Fact]
    public void Check_ComparesTlsAndHttpResultsWithTheExpectedOnes()
    {
        // The cases are: an expected 404, an unexpected 403, an untrusted certificate, a blocked
        // host the profile expects to fail, a wildcard name and an ignored host.
        const string hosts = """
            {"hosts":{
              "127.0.0.3":{"Category":"routers","NoProxy":{"ExpectedFailCode":"HTTP_404"}},
              "127.0.0.4":{"Category":"routers"},
              "127.0.0.5":{"Category":"masters"},
              "127.0.0.2":{"Category":"proxy","NoProxy":{"Network":"Fail","SSL":"N/A","Connection":"N/A"},"ExplicitTrustedProxy":{}},
              "*.devices.example":{"Category":"masters"},
              "retired.example":{"Status":"Ignore"}}}
            """;
        using var notFound = Https("127.0.0.3", 404);
        using var forbidden = Https("127.0.0.4", 403);
        using var untrusted = Https("127.0.0.5", 200, trusted: false);

        var results = new List<HostCheckResult>();
        var summary = NetworkDiagnostics.Check(hosts, "None", results);

        // Results keep the profile's order and leave out the wildcard host and the Status Ignore
        // host.
        Assert.Equal(["127.0.0.3", "127.0.0.4", "127.0.0.5", "127.0.0.2"], results.Select(r => r.Host));
        Assert.Equal(("HTTP_404", TestResult.Pass), (results[0].Actual.Connection, results[0].Status));
        // The 403 host completes TLS, yet its connection is reported as TimeoutOrFirewall and the
        // host fails.
        Assert.Equal((TestResult.Pass, TestResult.TimeoutOrFirewall, TestResult.Fail), (results[1].Actual.SSL, results[1].Actual.Connection, results[1].Status));
        Assert.Equal((TestResult.NeedToVerifySlFile, TestResult.Fail), (results[2].Actual.SSL, results[2].Status));
        Assert.Equal(TestResult.Pass, results[3].Status); // blocked, as the profile expects
        Assert.StartsWith("127.0.0.4", summary.RoutersFirstFailure);
        Assert.StartsWith("127.0.0.5", summary.MastersFirstFailure);
        // This list is empty under "None" even though two hosts failed. Under "Manual" below it is
        // filled.
        Assert.Empty(summary.FailedNonWildcardHosts);

        // Behind a manual proxy, the same blocked host is expected to pass: it fails.
        results.Clear();
        summary = NetworkDiagnostics.Check("""{"hosts":{"127.0.0.2":{"NoProxy":{"Network":"Fail","SSL":"N/A","Connection":"N/A"},"ExplicitTrustedProxy":{}}}}""", "Manual", results);
        Assert.Equal(["127.0.0.2"], summary.FailedNonWildcardHosts);
    }
}
