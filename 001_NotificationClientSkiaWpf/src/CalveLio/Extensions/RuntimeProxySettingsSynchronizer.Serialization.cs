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
}
