/*
 * Minimal logging abstraction with one method that takes a message string.
 */
namespace NotificationClient.Skia.Wpf.NetworkChecker.Interfaces
{
    public interface ILogger
    {
        void Log(string message);
    }
}
