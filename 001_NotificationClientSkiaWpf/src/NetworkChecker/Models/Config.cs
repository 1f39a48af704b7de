/*
 * Holds the data models for a network check: Newtonsoft.Json reads a config whose "hosts" object
 * maps each host name to a HostConfig, which holds expected outcomes under two profiles, no proxy
 * and explicit trusted proxy. TestResult carries one set of outcome strings, HostCheckResult pairs
 * an actual and an expected TestResult for one host, and NetworkCheckSummary gathers pass flags
 * and failure reasons into printable text.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NotificationClient.Skia.Wpf.NetworkChecker.Models;
public class Config
{
    /// <summary>
    /// Only this key is mapped by name; HostConfig and ProfileExpectations properties carry no
    /// attribute, so Newtonsoft matches their JSON keys to property names, ignoring case by
    /// default.
    /// </summary>
    [JsonProperty("hosts")]
    public Dictionary<string, HostConfig> Hosts { get; set; }
}

public class HostConfig
{
    public string Category { get; set; }

    /// <summary>
    /// Applies when the JSON omits "status", because Newtonsoft leaves the initializer value in
    /// place.
    /// </summary>
    public string Status { get; set; } = "Both";

    public ProfileExpectations NoProxy { get; set; }

    public ProfileExpectations ExplicitTrustedProxy { get; set; }
}

public class ProfileExpectations
{
    public string Network { get; set; }

    public string SSL { get; set; }

    public string Connection { get; set; }

    public string ExpectedFailCode { get; set; }
}

public class HostCheckResult
{
    /// <summary>
    /// All members are get-only and set once in the constructor, so a result cannot change after it
    /// is built.
    /// </summary>
    public string Host { get; }
    public string Category { get; }
    public string HostStatus { get; }
    public TestResult Actual { get; }
    public TestResult Expected { get; }
    public string Status { get; }

    public HostCheckResult(string host, string category, string hostStatus, TestResult actual, TestResult expected, string status)
    {
        Host = host;
        Category = category;
        HostStatus = hostStatus;
        Actual = actual;
        Expected = expected;
        Status = status;
    }
}

    public class NetworkCheckSummary
    {
        public bool OverallPassed { get; set; }
        public List<string> FailureReasons { get; set; }
        
        // Aggregated failure information by category
        public bool RoutersGroupPassed { get; set; }
        public string RoutersFirstFailure { get; set; }
        
        public bool MastersGroupPassed { get; set; }
        public string MastersFirstFailure { get; set; }
        
        // List of non-wildcard hosts that failed validation
        public List<string> FailedNonWildcardHosts { get; set; }
        
        /// <summary>
        /// Both lists start empty so that callers can add to them and GetFormattedResult can join
        /// them without a null check.
        /// </summary>
        public NetworkCheckSummary()
        {
            FailureReasons = new List<string>();
            FailedNonWildcardHosts = new List<string>();
        }
        
        /// <summary>
        /// FailureReasons is ignored when OverallPassed is true; otherwise reasons ["a","b"] give
        /// "• a\n• b" between the banner lines, and an empty list leaves a lone bullet.
        /// </summary>
        public string GetFormattedResult()
        {
            if (OverallPassed)
                return "\n✅ All network connectivity checks passed successfully";
            else
                return "====================\n❌ Network Check Failed ❌\n• " + string.Join("\n• ", FailureReasons) + "\n====================";
        }
    }

    public class ProxyInfo
    {
        public bool IsProxyDetected { get; }
        public System.Net.NetworkCredential Credentials { get; }
        public string ProxyAddress { get; }

        public ProxyInfo(bool isProxyDetected, System.Net.NetworkCredential credentials, string proxyAddress = null)
        {
            IsProxyDetected = isProxyDetected;
            Credentials = credentials;
            ProxyAddress = proxyAddress;
        }
    }
    public class TestResult
    {
        public const string Pass = "Pass";
        public const string Fail = "Fail";
        public const string NA = "N/A";
        public const string Err = "Error";
        public const string CanNotConnectNetworkOrFirewall = "Cannot connect (network or firewall)";
        public const string TimeoutOrFirewall = "Timeout or firewall";
        public const string NeedToVerifySlFile = "Certificate not trusted (verify SSL)";

        public string IP { get; }
        public string Network { get; }
        public string SSL { get; }
        public string Connection { get; }
        public string ExpectedFailCode { get; }
        public string DnsResolutionMethod { get; }

        /// <summary>
        /// The defaults describe a host whose DNS lookup failed: no IP, failed network, and N/A for
        /// SSL and connection.
        /// </summary>
        public TestResult(string ip = "DNS FAILED", string network = "CONN FAIL", string ssl = "N/A", string connection = "N/A", string expectedFailCode = null, string dnsResolutionMethod = "None")
        {
            IP = ip;
            Network = network;
            SSL = ssl;
            Connection = connection;
            ExpectedFailCode = expectedFailCode;
            DnsResolutionMethod = dnsResolutionMethod;
        }
    }
