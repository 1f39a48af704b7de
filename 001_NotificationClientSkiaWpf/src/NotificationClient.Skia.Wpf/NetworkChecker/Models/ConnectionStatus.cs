/*
 * Holds the text labels for one host's connection outcome, ranging from OK and not applicable
 * through blocked, any-fail, proxy down, connection error and application error.
 */
namespace NotificationClient.Skia.Wpf.NetworkChecker.Models
{
    public static class ConnectionStatus
    {
        public const string Ok = "OK";
        public const string NotApplicable = "N/A";
        public const string Blocked = "BLOCK";
        public const string AnyFail = "ANY-FAIL";
        public const string ProxyDown = "PROXY DOWN";
        public const string ConnectionError = "CONN ERR";
        public const string AppError = "APP ERR";
    }
}
