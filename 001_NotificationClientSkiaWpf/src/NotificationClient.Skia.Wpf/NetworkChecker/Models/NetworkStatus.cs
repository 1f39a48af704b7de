/*
 * Text labels for the network-level outcome: connection ok, connection failed, DNS failure.
 */
namespace NotificationClient.Skia.Wpf.NetworkChecker.Models
{
    public static class NetworkStatus
    {
        public const string Ok = "CONN OK";
        public const string Failed = "CONN FAIL";
        public const string DnsFailed = "DNS FAILED";
    }
}
