/*
 * Carries the outcome of the no-connection window: the user's choice, the don't-show-again flag,
 * whether the proxy dialog ran and changed settings, and any new settings. The constructor starts
 * from Cancel with nothing changed.
 */
namespace ProxyFramework.Models
{
    /// <summary>
    /// Detailed result from showing the no connection window
    /// </summary>
    public class NoConnectionWindowResult
    {
        public NoConnectionDialogResult UserChoice { get; set; }
        public bool DontShowAgain { get; set; }
        public bool ProxyDialogShown { get; set; }
        public bool ProxyConfigurationChanged { get; set; }
        public ProxySettings? NewProxySettings { get; set; }
        
        public NoConnectionWindowResult()
        {
            UserChoice = NoConnectionDialogResult.Cancel;
            DontShowAgain = false;
            ProxyDialogShown = false;
            ProxyConfigurationChanged = false;
            NewProxySettings = null;
        }
    }
}
