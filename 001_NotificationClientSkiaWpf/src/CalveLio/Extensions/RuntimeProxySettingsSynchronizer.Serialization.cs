using Newtonsoft.Json.Linq;
using ProxyFramework.Models;

namespace CalveLio.Extensions;

public static partial class RuntimeProxySettingsSynchronizer {
	// The file's form, as ProxyFramework's ProxyCredentialManager and OblerelConnect's ProxySettingsFileWatcherService read it.
	private static string SerializeSettings(ProxySettings settings) => new JObject {
		["ProxyType"] = (int)(settings?.ProxyType ?? ProxyType.None),
		["ProxyAddress"] = settings?.ProxyAddress ?? string.Empty,
		["Port"] = settings?.Port ?? 0,
	}.ToString();

	// After the Network Settings window saved (to the registry): proxy_config.json, whose type, address and port override
	// the registry's when the settings are loaded, would bring the old proxy back. It goes, so that the saved settings are
	// applied, and the next Synchronize writes them to it.
	public static void ForgetSettingsFile() {
		File.Delete(GetSettingsFilePath());
		lastFingerprint = null;
	}
}
