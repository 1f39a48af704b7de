/*
 * Holds local proxy-check state: when the proxy dialog was last denied, whether checking is on,
 * and per-client flags.
 */
namespace MeldaLin.Connect.Common.Models;

public class ProxyCheckConfigLocal
{
    public DateTime LastProxyDialogDenied { get; set; }

    public bool ProxyCheckEnabled { get; set; }

    /// <summary>
    /// This stays null until it is assigned.
    /// </summary>
    public Dictionary<string, bool>? InformedClients { get; set; } = null;
}
