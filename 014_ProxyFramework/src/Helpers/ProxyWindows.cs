using ProxyFramework.Models;

namespace ProxyFramework.Helpers
{
    /// <summary>
    /// Opens the WPF proxy windows for a WPF program (call on its UI thread). ProxyFramework's ProxyHelper,
    /// the copy that is built, has no windows: its dialog methods only log.
    /// </summary>
    public static class ProxyWindows
    {
        /// <summary>
        /// Shows the proxy settings window; true when the settings were saved.
        /// </summary>
        public static bool ShowProxySettingsWindow() => WindowTracker.ShowProxySettingsWindow(WindowTracker.GetActiveWindow());

        /// <summary>
        /// Shows the no-connection window, and the proxy settings window when the user chooses it.
        /// </summary>
        public static NoConnectionWindowResult ShowNoConnectionWindowDetailed()
        {
            var choice = WindowTracker.ShowNoConnectionWindow(WindowTracker.GetActiveWindow());
            var result = new NoConnectionWindowResult { UserChoice = choice.Item1, DontShowAgain = choice.Item2 };
            if (result.UserChoice == NoConnectionDialogResult.ConfigureProxy)
            {
                result.ProxyDialogShown = true;
                result.ProxyConfigurationChanged = ShowProxySettingsWindow();
                if (result.ProxyConfigurationChanged)
                    result.NewProxySettings = ProxyHelper.GetSavedProxySettings();
            }
            return result;
        }
    }
}
