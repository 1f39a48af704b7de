/*
 * Writes the saved proxy settings to proxy_config.json in the app config folder, but only when
 * they appear to have changed. Each call loads the settings and compares their fingerprint with
 * the one from the last successful sync. It then compares the file text and writes only if both
 * differ. Both methods share the cached fingerprint and report through optional callbacks instead
 * of throwing.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using ProxyFramework.Helpers;
using ProxyFramework.Models;

namespace CalveLio.Extensions;

public static partial class RuntimeProxySettingsSynchronizer {
	/// <summary>
	/// Null until a sync completes, so the first call in a process always reaches the file
	/// comparison.
	/// </summary>
	private static string lastFingerprint;
	public static string GetSettingsFilePath() => Path.Combine(MeldaLin.Connect.Common.CommonUtils.PublishAppConfigFolder("MELDALIN_CONNECT_CONFIG"), "proxy_config.json");
	public static void Synchronize(Action<string> onUpdated = null, Action<string> onError = null) {
		try {
			var settings = ProxyHelper.GetSavedProxySettings();
			string fingerprint = BuildFingerprint(settings);
			if (fingerprint == lastFingerprint) {
				return;
			}
			string content = SerializeSettings(settings);
			string path = GetSettingsFilePath();
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			// Equal text after trimming, compared ordinally, skips the write but still caches the
			// fingerprint.
			if (File.Exists(path) && string.Equals(File.ReadAllText(path).Trim(), content.Trim(), StringComparison.Ordinal)) {
				lastFingerprint = fingerprint;
				return;
			}
			File.WriteAllText(path, content);
			lastFingerprint = fingerprint;
			onUpdated?.Invoke("[PROXY_CONFIG] proxy_config.json updated: " + content);
		} catch (Exception ex) {
			// Any failure, including directory creation or I/O, leaves the fingerprint unchanged,
			// so the next call retries.
			onError?.Invoke("[PROXY_CONFIG] Failed to sync proxy_config.json: " + ex.Message);
		}
	}
	public static async Task SynchronizeAsync(Action<string> onUpdated = null, Action<string> onError = null) {
		try {
			var settings = ProxyHelper.GetSavedProxySettings();
			string fingerprint = BuildFingerprint(settings);
			if (fingerprint == lastFingerprint) {
				return;
			}
			string content = SerializeSettings(settings);
			string path = GetSettingsFilePath();
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			if (File.Exists(path) && string.Equals((await File.ReadAllTextAsync(path)).Trim(), content.Trim(), StringComparison.Ordinal)) {
				lastFingerprint = fingerprint;
				return;
			}
			await File.WriteAllTextAsync(path, content);
			lastFingerprint = fingerprint;
			onUpdated?.Invoke("[PROXY_CONFIG] proxy_config.json updated: " + content);
		} catch (Exception ex) {
			onError?.Invoke("[PROXY_CONFIG] Failed to sync proxy_config.json: " + ex.Message);
		}
	}
	/// <summary>
	/// Only type, address and port count, and null settings give "||".
	/// </summary>
	private static string BuildFingerprint(ProxySettings settings) => $"{settings?.ProxyType}|{settings?.ProxyAddress}|{settings?.Port}";
}
