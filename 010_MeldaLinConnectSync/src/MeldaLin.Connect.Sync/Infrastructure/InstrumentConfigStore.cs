/*
 * Reads connection settings from configuration into privately set properties, decrypting the
 * connection string, and reports through IsValid whether all of them arrived.
 */
using MeldaLin.Connect.Common.Utils;
using Microsoft.Extensions.Configuration;

namespace MeldaLin.Connect.Sync
{
    public class InstrumentConfigStore : IInstrumentConfigStore
    {
        public string PrimaryConnString { get; private set; }
        public string OblerelConnectId { get; private set; }
        public string TenantId { get; private set; }
        public string ProductName { get; private set; }
        public string BrokerUrl { get; private set; }

		/// <summary>
		/// Any key absent from configuration becomes an empty string in Configure and makes this
		/// false.
		/// </summary>
		public bool IsValid => !string.IsNullOrWhiteSpace(OblerelConnectId) && !string.IsNullOrWhiteSpace(TenantId) && !string.IsNullOrWhiteSpace(ProductName) && !string.IsNullOrWhiteSpace(BrokerUrl) && !string.IsNullOrWhiteSpace(PrimaryConnString);

		public InstrumentConfigStore Configure(IConfiguration configuration)
        {
			var encryptedConnString = configuration.GetValue("PrimaryConnString", string.Empty);
			var aesString = configuration.GetValue("AesString", string.Empty);
			// The stored key is decrypted first because its result is passed as the AES key for
			// the connection string on the next line.
			aesString = DecryptionUtils.DecryptString(aesString);
			PrimaryConnString = DecryptionUtils.DecryptStringWithAes(aesString, encryptedConnString);
			OblerelConnectId = configuration.GetValue("OblerelConnectId", string.Empty);
			TenantId = configuration.GetValue("TenantId", string.Empty);
			// Read from the Product key.
			ProductName = configuration.GetValue("Product", string.Empty);
			BrokerUrl = configuration.GetValue("BrokerUrl", string.Empty);
			return this;
        }
    }
}
