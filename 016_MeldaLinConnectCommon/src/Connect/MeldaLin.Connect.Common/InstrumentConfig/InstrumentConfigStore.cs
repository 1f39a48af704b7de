/*
 * Loads connection settings from an IConfiguration and reports whether the required ones are
 * present. Until Configure runs, every property is empty and IsValid is false. Configure returns
 * the same instance, so it can be chained.
 */
using MeldaLin.Connect.Common.Utils;
using Microsoft.Extensions.Configuration;
using System.Security.Cryptography;
using System.Text;

namespace MeldaLin.Connect.Common.InstrumentConfig;

public class InstrumentConfigStore : IInstrumentConfigStore
{
    public string PrimaryConnString { get; private set; } = string.Empty;
    public string OblerelConnectId { get; private set; } = string.Empty;
    public string TenantId { get; private set; } = string.Empty;
    public string ProductName { get; private set; } = string.Empty;
    public string BrokerUrl { get; private set; } = string.Empty;
    public string SerialNumber { get; private set; } = string.Empty;

    /// <summary>
    /// This is true only when these five values are non-blank. SerialNumber is not checked, so an
    /// empty serial still passes.
    /// </summary>
    public bool IsValid =>
        (string.IsNullOrWhiteSpace(OblerelConnectId) == false)
        && (string.IsNullOrWhiteSpace(TenantId) == false)
        && (string.IsNullOrWhiteSpace(ProductName) == false)
        && (string.IsNullOrWhiteSpace(BrokerUrl) == false)
        && (string.IsNullOrWhiteSpace(PrimaryConnString) == false)
        ;

    public InstrumentConfigStore Configure(IConfiguration configuration)
    {
        // AES 암호 디크립트
        var encTxt = configuration.GetValue("AesString", string.Empty);
        encTxt = DecryptionUtils.DecryptString(encTxt!);  // 사실상 AES 암호

        // This depends on the AesString value decrypted just above. That value is passed as the
        // first argument, along with the raw PrimaryConnString setting.
        PrimaryConnString = DecryptionUtils.DecryptStringWithAes(encTxt, configuration.GetValue("PrimaryConnString", string.Empty));

        // A missing key falls back to an empty string, which IsValid then rejects.
        OblerelConnectId = configuration.GetValue("OblerelConnectId", string.Empty)!;
        TenantId = configuration.GetValue("TenantId", string.Empty)!;
        ProductName = configuration.GetValue("Product", string.Empty)!;
        SerialNumber = configuration.GetValue("SerialNumber", string.Empty)!;
        BrokerUrl = configuration.GetValue("BrokerUrl", string.Empty)!;

        return this;
    }
}
