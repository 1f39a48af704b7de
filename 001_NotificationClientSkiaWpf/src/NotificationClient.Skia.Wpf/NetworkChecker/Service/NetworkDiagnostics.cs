using MeldaLin.Connect.Common;
using NotificationClient.Shared.Services;
using NotificationClient.Skia.Wpf.NetworkChecker.Interfaces;
using NotificationClient.Skia.Wpf.NetworkChecker.Models;
using ProxyFramework.Helpers;
using ProxyFramework.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace NotificationClient.Skia.Wpf.NetworkChecker.Service
{
    /// <summary>
    /// The tray menu's network diagnostics: tests each host of the network-mapper configuration (DNS, TCP 443, TLS, HTTP)
    /// and compares it with the expected result of the proxy profile; the report is what NetworkCheckResultWindow shows.
    /// </summary>
    public static class NetworkDiagnostics
    {
        // Markers of the report's lines, as NetworkCheckResultWindow reads them.
        public const string Header = "====";
        public const string RoutersHeader = "Routers:";
        public const string MastersHeader = "Masters:";
        public const string OtherHostsHeader = "Other hosts:";
        public const string PassMark = "✅";
        public const string FailMark = "❌";
        public const string ResultSeparator = ": ";
        public const string Passed = "PASSED";
        public const string ProfileLine = "Profile:";
        public const string ProxyLine = "Proxy:";
        public const string TimeLine = "Time:";
        public const string LogFileName = "network_diagnostics.log";

        public class Report
        {
            public NetworkCheckSummary Summary { get; set; }
            public List<HostCheckResult> Results { get; } = new List<HostCheckResult>();
            public string Text { get; set; }
            public string LogFilePath { get; set; }
        }

        /// <summary>
        /// Gets the hosts from the network mapper, runs the check with the saved proxy settings' profile,
        /// and writes the report to the log folder.
        /// </summary>
        public static async Task<Report> RunAsync(INetworkMapperService networkMapper, Action<string>? logger = null, CancellationToken cancellationToken = default)
        {
            var hostsJson = await networkMapper.GetNetworkMapperJsonAsync();
            var settings = ProxyHelper.GetSavedProxySettings();
            var profile = settings?.ProxyType == ProxyType.Manual ? nameof(ProxyType.Manual) : nameof(ProxyType.None);
            var credential = string.IsNullOrEmpty(settings?.Username) ? null : new NetworkCredential(settings.Username, settings.Password);
            var proxy = ProxyDetector.DetectProxy(message => logger?.Invoke(message), credential);

            var report = new Report();
            report.Summary = await Task.Run(() => Check(hostsJson, profile, report.Results, credential, logger, cancellationToken), cancellationToken);
            report.Text = FormatReport(report.Summary, report.Results, profile, proxy.IsProxyDetected ? proxy.ProxyAddress : "none");

            Directory.CreateDirectory(AppLogUtils.GetLogDirectory());
            report.LogFilePath = Path.Combine(AppLogUtils.GetLogDirectory(), LogFileName);
            File.WriteAllText(report.LogFilePath, report.Text);
            return report;
        }

        /// <summary>
        /// Tests each host of <paramref name="hostsJson"/> and compares it with the profile's expected result.
        /// </summary>
        public static NetworkCheckSummary Check(string hostsJson, string profile, List<HostCheckResult> results, NetworkCredential? credential = null, Action<string>? logger = null, CancellationToken cancellationToken = default)
        {
            IConfigLoader profiles = new ProfileManager();
            profiles.LoadConfig(hostsJson);
            profiles.SetProfile(profile);

            var summary = new NetworkCheckSummary { RoutersGroupPassed = true, MastersGroupPassed = true };
            foreach (var host in profiles.GetHosts())
            {
                if (host.Contains('*'))
                {
                    logger?.Invoke($"Network check: {host} is a wildcard entry, not a host to test");
                    continue;
                }

                var expected = profiles.GetExpectedResult(host);
                var actual = NetworkTester.GetHostTestResult(host, credential, cancellationToken, logger);
                bool passed = Matches(expected.Network, actual.Network) && Matches(expected.SSL, actual.SSL)
                    && (Matches(expected.Connection, actual.Connection) || actual.Connection == expected.ExpectedFailCode);
                var category = profiles.GetCategory(host);
                results.Add(new HostCheckResult(host, category, profiles.GetStatus(host), actual, expected, passed ? TestResult.Pass : TestResult.Fail));
                if (passed)
                    continue;

                var reason = $"{host} (network {actual.Network}, SSL {actual.SSL}, HTTP {actual.Connection})";
                summary.FailureReasons.Add(reason);
                switch (GroupHeader(category))
                {
                    case RoutersHeader:
                        summary.RoutersFirstFailure ??= reason;
                        summary.RoutersGroupPassed = false;
                        break;
                    case MastersHeader:
                        summary.MastersFirstFailure ??= reason;
                        summary.MastersGroupPassed = false;
                        break;
                    default:
                        summary.FailedNonWildcardHosts.Add(host);
                        break;
                }
            }

            summary.OverallPassed = summary.FailureReasons.Count == 0;
            return summary;
        }

        public static string FormatReport(NetworkCheckSummary summary, IEnumerable<HostCheckResult> results, string profile, string proxy)
        {
            var nl = Environment.NewLine;
            var text = new StringBuilder();
            text.Append(Header).Append(" Network Diagnostics ").Append(Header).Append(nl);
            text.Append(ProfileLine).Append(' ').Append(profile).Append(nl);
            text.Append(ProxyLine).Append(' ').Append(proxy).Append(nl);
            text.Append(TimeLine).Append(' ').Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")).Append(nl);
            foreach (var group in results.GroupBy(r => GroupHeader(r.Category)))
            {
                text.Append(group.Key).Append(nl);
                foreach (var r in group)
                {
                    bool passed = r.Status == TestResult.Pass;
                    text.Append(passed ? PassMark : FailMark).Append(' ').Append(r.Host).Append(ResultSeparator)
                        .Append(passed ? Passed : "FAILED")
                        .Append($" (IP {r.Actual.IP}, network {r.Actual.Network}, SSL {r.Actual.SSL}, HTTP {r.Actual.Connection})").Append(nl);
                }
            }
            text.Append(summary.GetFormattedResult().Replace("\n", nl));
            return text.ToString();
        }

        private static bool Matches(string expected, string actual) => string.IsNullOrEmpty(expected) || expected == actual;

        private static string GroupHeader(string category) =>
            string.Equals(category, "routers", StringComparison.OrdinalIgnoreCase) ? RoutersHeader
            : string.Equals(category, "masters", StringComparison.OrdinalIgnoreCase) ? MastersHeader
            : OtherHostsHeader;
    }
}
