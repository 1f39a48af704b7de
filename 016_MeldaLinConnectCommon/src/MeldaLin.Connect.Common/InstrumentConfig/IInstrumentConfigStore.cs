namespace MeldaLin.Connect.Common.InstrumentConfig;

/// <summary>
/// Getters only: this interface gives its readers no way to change the values.
/// </summary>
public interface IInstrumentConfigStore
{
    string PrimaryConnString { get; }
    string OblerelConnectId { get; }
    string TenantId { get; }
    string ProductName { get; }
    string BrokerUrl { get; }
    string SerialNumber { get; }
    bool IsValid { get; }
}
