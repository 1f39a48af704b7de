namespace ProxyFramework.Models
{
    /// <summary>
    /// Result of the NoConnectionWindow showing what action the user took
    /// </summary>
    public class NoConnectionWindowResult
    {
        /// <summary>
        /// The action the user chose from the NoConnectionWindow
        /// </summary>
        public NoConnectionDialogResult UserChoice { get; set; }

        /// <summary>
        /// Whether the user checked the "Don't show again" checkbox
        /// </summary>
        public bool DontShowAgain { get; set; }

        /// <summary>
        /// Whether the user actually opened the proxy configuration dialog
        /// </summary>
        public bool ProxyDialogShown { get; set; }

        /// <summary>
        /// Whether the user actually changed proxy settings in the dialog
        /// </summary>
        public bool ProxyConfigurationChanged { get; set; }

        /// <summary>
        /// The new proxy settings if the user configured them
        /// </summary>
        public ProxySettings? NewProxySettings { get; set; }

        /// <summary>
        /// Defaults describe a dismissed window: Cancel chosen, no checkbox, no proxy dialog,
        /// nothing changed. Fields a caller never sets keep these values.
        /// </summary>
        public NoConnectionWindowResult()
        {
            UserChoice = NoConnectionDialogResult.Cancel;
            DontShowAgain = false;
            ProxyDialogShown = false;
            ProxyConfigurationChanged = false;
            // Stays null unless the user actually configured a proxy, so readers must check for
            // null before using it.
            NewProxySettings = null;
        }
    }
}
