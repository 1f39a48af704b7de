/*
 * Read-only connection and identity settings, plus an IsValid flag that reports whether they hold
 * together.
 */
namespace MeldaLin.Connect.Sync
{
    public interface IInstrumentConfigStore
    {
        string PrimaryConnString { get; }

        string OblerelConnectId { get; }
        string TenantId { get; }
        string ProductName { get; }
        string BrokerUrl { get; }

        bool IsValid { get; }
    }
}
