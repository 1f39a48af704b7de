using Microsoft.Win32;
using System.Globalization;

namespace NotificationClient.Skia.Wpf
{
	internal static class CultureHelper
	{
		private const string LanguageRegistryKey = @"SOFTWARE\NotificationClient";
		private const string LanguageValueName = "Language";
		private const string FullCultureNamePrefix = "zh";
		private const string ResourceFilePrefix = "NotificationClient";
		private const string ResourceFileSuffix = ".resources.dll";

		private static readonly CultureInfo _defaultCulture = new CultureInfo("en-US");

		public static void ApplyUICulture()
		{
			var culture = ReadConfiguredCulture();
			var availableCultures = GetAvailableCultures();

			if (culture == null || (!availableCultures.Contains(culture) && !availableCultures.Any(c => c.Equals(culture.Parent))))
			{
				Startup.Logger?.Log(string.Format(CultureInfo.InstalledUICulture, "UI culture {0} is not available, using the default culture", culture?.Name));
				culture = _defaultCulture;
			}

			Startup.Logger?.Log(string.Format(CultureInfo.InstalledUICulture, "Using UI culture {0}", culture.Name));
			Thread.CurrentThread.CurrentUICulture = culture;
			CultureInfo.DefaultThreadCurrentUICulture = culture;
		}

		private static CultureInfo? ReadConfiguredCulture()
		{
			CultureInfo? culture = null;
			try
			{
				using var localKeyMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
				using (var subKey = localKeyMachine.OpenSubKey(LanguageRegistryKey, false))
				{
					var language = subKey?.GetValue(LanguageValueName)?.ToString()?.Trim();
					Startup.Logger?.Log(string.Format(CultureInfo.InstalledUICulture, "Configured language: {0}", language ?? "(none)"));

					if (!string.IsNullOrEmpty(language) && language.Length >= 2)
					{
						if (!language.StartsWith(FullCultureNamePrefix, StringComparison.OrdinalIgnoreCase))
						{
							language = language.Substring(0, 2);
						}
						culture = new CultureInfo(language);
					}
				}
			}
			catch (Exception ex)
			{
				Startup.Logger?.Log(string.Format(CultureInfo.InstalledUICulture, "Error reading the configured language: {0}", ex.Message));
			}

			return culture;
		}

		private static IList<CultureInfo> GetAvailableCultures()
		{
			var cultures = new List<CultureInfo> { _defaultCulture };
			var assembly = System.Reflection.Assembly.GetEntryAssembly() ?? System.Reflection.Assembly.GetExecutingAssembly();

			DirectoryInfo[] directories;
			try
			{
				directories = new FileInfo(assembly.Location).Directory!.GetDirectories();
			}
			catch (UnauthorizedAccessException)
			{
				return cultures;
			}
			catch (System.Security.SecurityException)
			{
				return cultures;
			}

			var allCultures = CultureInfo.GetCultures(CultureTypes.AllCultures);
			foreach (var directory in directories)
			{
				var culture = allCultures.SingleOrDefault(c => c.Name.Equals(directory.Name, StringComparison.OrdinalIgnoreCase));
				if (culture == null)
					continue;

				foreach (var file in directory.GetFiles())
				{
					if (file.Name.StartsWith(ResourceFilePrefix, StringComparison.OrdinalIgnoreCase) && file.Name.EndsWith(ResourceFileSuffix, StringComparison.OrdinalIgnoreCase))
					{
						cultures.Add(culture);
						break;
					}
				}
			}

			return cultures;
		}
	}
}
