/*
 * Text labels for the SSL outcome of a check: OK, not applicable, certificate failure or protocol
 * failure.
 */
namespace NotificationClient.Skia.Wpf.NetworkChecker.Models
{
    public static class SSLStatus
    {
        public const string Ok = "OK";
        public const string NotApplicable = "N/A";
        public const string CertFailed = "CERT FAIL";
        public const string SslProtocolFailed = "SSL PROTO";
    }
}
