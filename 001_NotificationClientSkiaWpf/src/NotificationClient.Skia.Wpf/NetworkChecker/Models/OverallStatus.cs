/*
 * Two text labels marking an overall pass or fail result.
 */
namespace NotificationClient.Skia.Wpf.NetworkChecker.Models
{
    public static class OverallStatus
    {
        public const string Ok = "OK";
        public const string Fail = "FAIL";
    }
}
