using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace miravex
{
	/// <summary>
	/// The persistent list of downloaded update packages: which file holds which version of which application, so that
	/// a package downloaded and hash-checked once is reused by later checks until it is installed. It is kept as JSON
	/// beside the packages, in the temp folder.
	/// </summary>
	static class DownloadCache
	{
		const string CacheFileName = "miravex_downloads.json";
		static readonly object s_lock = new object();

		static string CacheFile => Path.Combine(Path.GetTempPath(), CacheFileName);

		/// <summary>
		/// Records that <paramref name="fileName"/> holds version <paramref name="version"/> of <paramref name="appId"/>.
		/// </summary>
		public static void AddOrUpdate(string appId, string version, string fileName)
		{
			Update(entries =>
			{
				entries.RemoveAll(e => e.Is(appId, version));
				entries.Add(new Entry { AppId = appId, Version = version, FileName = fileName });
			});
		}

		/// <summary>
		/// Gets the downloaded file of version <paramref name="version"/> of <paramref name="appId"/>, if it is still there.
		/// </summary>
		public static bool TryGetCachedFile(string appId, string version, out string? fileName)
		{
			lock (s_lock)
			{
				fileName = Load().FirstOrDefault(e => e.Is(appId, version) && File.Exists(e.FileName))?.FileName;
				return fileName != null;
			}
		}

		/// <summary>
		/// Forgets the entry of version <paramref name="version"/> of <paramref name="appId"/> (the file stays).
		/// </summary>
		public static void Remove(string appId, string version)
		{
			Update(entries => entries.RemoveAll(e => e.Is(appId, version)));
		}

		/// <summary>
		/// Deletes the downloaded files of the versions of <paramref name="appId"/> older than
		/// <paramref name="latestVersion"/>, and forgets them.
		/// </summary>
		public static void RemoveOlderVersions(string appId, string latestVersion)
		{
			if (!Version.TryParse(latestVersion, out var latest))
			{
				return;
			}

			Update(entries => entries.RemoveAll(e =>
			{
				var older = string.Equals(e.AppId, appId, StringComparison.OrdinalIgnoreCase)
						&& Version.TryParse(e.Version, out var version) && version < latest;
				if (older)
				{
					DeleteFile(e.FileName);
				}
				return older;
			}));
		}

		/// <summary>
		/// Forgets the entries whose file is gone.
		/// </summary>
		public static void PruneStaleEntries()
		{
			Update(entries => entries.RemoveAll(e => !File.Exists(e.FileName)));
		}

		/// <summary>
		/// Gets the files of all entries.
		/// </summary>
		public static HashSet<string> GetAllCachedFilePaths()
		{
			lock (s_lock)
			{
				return new HashSet<string>(Load().Select(e => e.FileName), StringComparer.OrdinalIgnoreCase);
			}
		}

		static void Update(Action<List<Entry>> change)
		{
			lock (s_lock)
			{
				var entries = Load();
				change(entries);
				try
				{
					File.WriteAllText(CacheFile, JsonConvert.SerializeObject(entries, Formatting.Indented));
				}
				catch (Exception ex)
				{
					Program.Logger?.LogWarning("Failed to save the download cache {file}: {message}", CacheFile, ex.Message);
				}
			}
		}

		static List<Entry> Load()
		{
			try
			{
				if (File.Exists(CacheFile))
				{
					return JsonConvert.DeserializeObject<List<Entry>>(File.ReadAllText(CacheFile)) ?? new List<Entry>();
				}
			}
			catch (Exception ex)
			{
				Program.Logger?.LogWarning("Failed to read the download cache {file}: {message}", CacheFile, ex.Message);
			}

			return new List<Entry>();
		}

		static void DeleteFile(string fileName)
		{
			try
			{
				File.Delete(fileName);
				Program.Logger?.LogInformation("Deleted older download '{file}'.", fileName);
			}
			catch (Exception ex)
			{
				Program.Logger?.LogDebug("Could not delete older download '{file}': {message}", fileName, ex.Message);
			}
		}

		class Entry
		{
			public string AppId { get; set; } = string.Empty;
			public string Version { get; set; } = string.Empty;
			public string FileName { get; set; } = string.Empty;

			public bool Is(string appId, string version) =>
				string.Equals(AppId, appId, StringComparison.OrdinalIgnoreCase) && string.Equals(Version, version, StringComparison.OrdinalIgnoreCase);
		}
	}
}
