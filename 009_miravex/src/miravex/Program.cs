using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using miravex.Proxy;
using MeldaLin.Connect.Common.Services;
using MeldaLin.Connect.Common.Utils;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using ProxyFramework.Models;
using Serilog;
using Serilog.Events;

namespace miravex
{
	static class Program
	{
		/// <summary>
		/// The Global\ prefix makes the mutex visible across all sessions, so only one instance
		/// runs per machine.
		/// </summary>
		const string GLOBAL_MUTEX_NAME = @"Global\{0F25099D-4F0D-44CA-8512-5EAFBD1A3190}";
		const string OblerelDorvinia = "Oblerel Dorvinia";
		const string Connect = "Connect";
		const string SCHEDULED_TASK_NAME = "OblerelConnect Updater";

		static Mutex s_updateGate;
		static ILoggerFactory s_loggerFactory = null;
		static Microsoft.Extensions.Logging.ILogger s_logger = null;
		static Serilog.ILogger s_serilogLogger = null;
		static ProxyConfigWatcherService _proxyConfigWatcherService;
		static string s_bundleVersion;


		/// <summary>
		/// Gets the update icon instance.
		/// </summary>
		public static UpdateIcon Icon { get; private set; }

		/// <summary>
		/// Gets Logger object
		/// </summary>
		public static Microsoft.Extensions.Logging.ILogger Logger { get { return s_logger; } }

        /// <summary>
        /// Gets the serilog logger instance.
        /// </summary>
        public static Serilog.ILogger SerilogLogger { get { return s_serilogLogger; } }

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			try
			{
				// prevent concurrent execution (e.g. batch restart) that could corrupt shared state
				s_updateGate = new Mutex(true, GLOBAL_MUTEX_NAME);
				// Zero timeout returns at once, false when another process holds the mutex.
				if (!s_updateGate.WaitOne(TimeSpan.Zero, true))
				{
					// another instance is running — exit silently
					return;
				}
			}
			catch (Exception)
			{
				// Couldn't create or acquire the mutex — do not continue without lock.
				return;
			}
			string proxyConfigFilePath = Path.Combine(ApplicationData, "config", "proxycheckconfig.json");

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			var serilogOutputFile = Path.Combine(
                    LogFolder, "miravex.log");

			// find the serilog setting file from the application data directory. 
			var serilogAppSettingsFile = Path.Combine(ApplicationData,
					"config", "miravex.json");

			// When miravex.json exists it defines the whole Serilog setup; otherwise the file sink
			// below is used.
			if (File.Exists(serilogAppSettingsFile))
            {
				// set enironment variable so the logger configuration json can refer
				Environment.SetEnvironmentVariable("MELDALIN_CONNECT_LOG", LogFolder + Path.DirectorySeparatorChar);
				IConfigurationRoot configuration = new ConfigurationBuilder()
						.SetBasePath(Path.GetDirectoryName(serilogAppSettingsFile))
						.AddJsonFile(Path.GetFileName(serilogAppSettingsFile),
								optional: false, reloadOnChange: false)
						.Build();

				s_serilogLogger = new LoggerConfiguration()
					.ReadFrom.Configuration(configuration)
					.CreateLogger();
			}
			else
			{
				// Fallback: debug level, one file per day, each capped at 1 GiB (1073741824 =
				// 1024^3 bytes), keeping the 10 newest.
				s_serilogLogger = new LoggerConfiguration()
					.MinimumLevel.Debug()
					.WriteTo.File(serilogOutputFile,
							retainedFileCountLimit: 10,
							fileSizeLimitBytes: 1073741824,
							rollingInterval: RollingInterval.Day,
							outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}")
					.CreateLogger();
			}

			// Must be set before the LoggerFactory is built, because AddSerilog() without
			// arguments writes through the static Log.Logger.
			Log.Logger = s_serilogLogger;
			ProxyFramework.Helpers.ProxyHelper.Logger = s_serilogLogger;

			s_loggerFactory = LoggerFactory.Create(builder =>
			{
				// Add Serilog
				builder.AddSerilog();
				// Set minimum log level
				builder.SetMinimumLevel(LogLevel.Debug);
			});

			// Create loggers
			s_logger = s_loggerFactory.CreateLogger("miravex");

			// Start proxy config watcher (after SerilogLogger is initialized)
			_proxyConfigWatcherService = new ProxyConfigWatcherService(
				proxyConfigFilePath,
				s_serilogLogger,
				ApplySavedProxySettings, // Pass method that clears cache and reapplies
				"updateserver",
				4
			);

			// Apply saved proxy settings and log the configuration
			ApplySavedProxySettings();

			s_logger.LogInformation("Start");
			s_logger.LogInformation(string.Format(CultureInfo.InvariantCulture,
					"Current version is '{0}'.", BundleVersion));

			// Check to see if this is the first time this version of the application has run
			// https://msdn.microsoft.com/en-us/library/system.configuration.applicationsettingsbase.upgraderequired(v=vs.110).aspx
			TransferSettingsAfterUpgrade();

			// delete last successfully upgraded installer in case it's corrupted and not able to upgrade engine automatically
			DeleteLastUpgradeMsi();

			s_logger.LogInformation(string.Format(CultureInfo.InvariantCulture,
					"Last upgraded on {0:o}.",
					Properties.Settings.Default.LastUpgradeDate));
			s_logger.LogInformation(string.Format(CultureInfo.InvariantCulture,
					"Last upgrade {0}",
					LastUpgradeStatus));

			// before configuring the scheduled task, delete any old task which didn't restart the tray
			// app after upgrade or reboot.  Ensure that one exists with the current settings.
			try
			{
				// the Task Scheduler exists only on Windows (elsewhere its library throws, and again when finalized, which ends the process)
				if (Environment.OSVersion.Platform == PlatformID.Win32NT)
				{
					ConfigureScheduledTask();
				}
			}
			catch (Exception ex)
			{
				s_logger.LogError(string.Format(CultureInfo.InvariantCulture,
						"Failed to configure scheduled task: {0}.", ex.Message));
			}

			// wait for installer to complete
			// If tray app is started by tray restarter while the installer is still running illegal calls can be made to window objects
			// which triggers a process crash
			DateTime startTime = DateTime.Now;
			// Polls every 2 seconds for up to 5 minutes, about 150 checks, then continues even if
			// the installer is still running.
			TimeSpan interval = TimeSpan.FromMinutes(5);

			while (ProcessChecker.IsProcessWithDescriptionRunning("OblerelConnect"))
			{
				s_logger.LogDebug("Installer still running. waiting to complete.");

				// if timeout is reached, give up
				if (DateTime.Now - startTime > interval)
				{
					s_logger.LogDebug("Timeout reached after waiting 5 minutes for installer to complete.");

					break;
				}

				Thread.Sleep(2000);	// 2 seconds
			}

			try
			{
				// Runs before the icon and form are created, so their resources load in the chosen
				// language.
				LangugageUtil.SetDisplayLanguage();

				// the system tray object
				Icon = new UpdateIcon();

				using (Icon)
				{
					// Part files are deleted unconditionally, so this must run while no download
					// is in progress.
					CleanupOrphanedPartFiles();
					CleanupOrphanedPatchFiles();
					DownloadCache.PruneStaleEntries();
					// display the icon in the system tray
					Icon.Display();

					// this is the main window in the process (never displayed to the user))
					Application.Run(new UpdateForm());
				}

				// the main window has closed, throw away the icon
				Icon = null;
			}
			catch (Exception ex)
			{
				s_logger.LogCritical(string.Format(CultureInfo.InvariantCulture,
						"Fatal Error : {0}.", ex.Message));
			}

			// Reached only after the UI loop ends or a fatal error is logged; the early returns
			// above never acquired the mutex.
			s_updateGate.ReleaseMutex();

		}

		/// <summary>
		/// Deletes miravex_patch_* files from the temp and LOCALAPPDATA\Temp folders that are no
		/// longer referenced by the DownloadCache. Runs at startup to reclaim orphaned disk space.
		/// </summary>
		/// <remarks>NON-PURE: performs file system I/O.</remarks>
		internal static void CleanupOrphanedPatchFiles()
		{
			try
			{
				// Files are matched against the cache by the full path string Directory.GetFiles
				// returns.
				HashSet<string> cachedPaths = DownloadCache.GetAllCachedFilePaths();

				string primaryTempPath = Path.GetTempPath();
				var foldersToScan = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { primaryTempPath };

				// derive LOCALAPPDATA\Temp from e.g. C:\Users\user\AppData\Local\Temp\
				string parentDir = Path.GetDirectoryName(
						primaryTempPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
				if (!string.IsNullOrEmpty(parentDir) && Directory.Exists(parentDir))
				{
					foldersToScan.Add(parentDir);
				}

				foreach (string folder in foldersToScan)
				{
					if (!Directory.Exists(folder)) { continue; }

					foreach (string diskFile in Directory.GetFiles(folder, PatchFile.PatchFilePrefix + "*.*"))
					{
						if (!cachedPaths.Contains(diskFile))
						{
							try
							{
								File.Delete(diskFile);
								s_logger?.LogInformation(
										$"Startup cleanup: deleted uncached patch file '{diskFile}'.");
							}
							catch (Exception deleteEx)
							{
								s_logger?.LogDebug(
										$"Startup cleanup: could not delete '{diskFile}': {deleteEx.Message}");
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				s_logger?.LogDebug($"Startup cleanup: error scanning temp folder for patch files: {ex.Message}");
			}
		}

		/// <summary>
		/// Deletes every miravex_part_*.tmp in the temp folder regardless of age. A per-file
		/// failure is logged at debug level and skipped.
		/// </summary>
		private static void CleanupOrphanedPartFiles()
		{
			try
			{
				string tempFolder = Path.GetTempPath();
				if (!Directory.Exists(tempFolder)) { return; }

				foreach (string partFile in Directory.GetFiles(tempFolder, PatchFile.PartFilePrefix + "*.tmp"))
				{
					try
					{
						File.Delete(partFile);
						s_logger?.LogInformation($"Startup cleanup: deleted orphaned part file '{partFile}'.");
					}
					catch (Exception deleteEx)
					{
						s_logger?.LogDebug($"Startup cleanup: could not delete '{partFile}': {deleteEx.Message}");
					}
				}
			}
			catch (Exception ex)
			{
				s_logger?.LogDebug($"Startup cleanup: error scanning temp folder: {ex.Message}");
			}
		}

		/// <summary>
		/// Sets the global default proxy in priority order: an explicit saved proxy, then a direct
		/// connection when the saved type is None, else the system proxy. Also passed to the
		/// watcher as its callback.
		/// </summary>
		internal static void ApplySavedProxySettings()
		{
			try
			{
				s_logger?.LogDebug("ApplySavedProxySettings: Loading proxy configuration...");

				var proxySettings = ProxyHelper.GetSavedProxySettings(s_logger);
				IWebProxy webProxy = ProxyHelper.GetSavedWebProxy(s_logger);

				if (webProxy != null)
				{
					// Apply configured proxy globally
					WebRequest.DefaultWebProxy = webProxy;

					string proxyInfo = ProxyHelper.GetProxyConfigurationSummary(s_logger);
					s_logger?.LogWarning($"Proxy in use: {proxyInfo}");
				}
				else if (proxySettings != null && proxySettings.ProxyType == ProxyType.None)
				{
					// Null means no proxy at all, unlike the system-proxy fallback below.
					WebRequest.DefaultWebProxy = null; // direct
					s_logger?.LogWarning("Proxy: Direct connection (no proxy configured)");
				}
				else
				{
					// Fallback to system default
					WebRequest.DefaultWebProxy = WebRequest.GetSystemWebProxy();
					s_logger?.LogWarning("Proxy: Using system default proxy");
				}
			}
			catch (Exception ex)
			{
				// An exception thrown before any assignment leaves the previous DefaultWebProxy in
				// place.
				s_logger?.LogError($"Failed to ApplySavedProxySettings: {ex.Message}");
			}
		}


		/// <summary>
		/// Both folders sit under the machine-wide common application data folder, not the user
		/// profile.
		/// </summary>
		public static string LogFolder
		{
			get { return Path.Combine(
				Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
				Properties.Settings.Default.LogContainer); }
		}

        public static string ApplicationData
        {
            get { return Path.Combine(
				Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
				OblerelDorvinia, Connect); }
		}

		/// <summary>
		/// Runs once per version, because UpgradeRequired is cleared and saved right after the
		/// previous version's settings are copied.
		/// </summary>
		static void TransferSettingsAfterUpgrade()
		{
			if (Properties.Settings.Default.UpgradeRequired)
			{
				s_logger.LogInformation("Transfer settings from previous version.");

				Properties.Settings.Default.Upgrade();
				Properties.Settings.Default.UpgradeRequired = false;
				Properties.Settings.Default.LastUpgradeStatus = true;
				Properties.Settings.Default.Save();
			}
		}

		static void DeleteLastUpgradeMsi()
		{
			if (!string.IsNullOrEmpty(Properties.Settings.Default.LastUpgradeMsi))
			{
				if (File.Exists(Properties.Settings.Default.LastUpgradeMsi))
				{
					try
					{
						File.Delete(Properties.Settings.Default.LastUpgradeMsi);

						s_logger.LogInformation(string.Format(CultureInfo.InvariantCulture,
								"Delete upgrade installer {0}.",
								Properties.Settings.Default.LastUpgradeMsi));
					}
					catch (Exception ex)
					{
					s_logger.LogError(string.Format(CultureInfo.InvariantCulture,
								"Failed to delete upgrade installer {0} : {1}.",
								Properties.Settings.Default.LastUpgradeMsi,
								ex.Message));
					}
				}

				// The setting is cleared even when deletion failed, so a failed delete is not
				// retried on later starts.
				Properties.Settings.Default.LastUpgradeMsi = string.Empty;
				Properties.Settings.Default.Save();
			}
		}

		static string LastUpgradeStatus
		{
			get { return Properties.Settings.Default.LastUpgradeStatus ? "succeeded" : "failed"; }
		}

		public static string AssemblyTitle
		{
			get
			{
				var attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
				string title = attributes.Length > 0 ? ((AssemblyTitleAttribute)attributes[0]).Title : string.Empty;
				// Falls back to the assembly file name when the title attribute is missing or
				// empty.
				return string.IsNullOrEmpty(title) ?
					Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase) : title;
			}
		}

		public static string BundleVersion
		{
			// Read from the registry once, then cached for the life of the process.
			get { return s_bundleVersion ?? (s_bundleVersion = GetBundleVersion()); }
		}

		static string GetBundleVersion()
		{
			try
			{
				const string path = @"SOFTWARE\Oblerel Dorvinia\OblerelConnect";

				// Uses the same 32-bit view and key as LangugageUtil.
				using (var hklm32BitBaseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
				using (var regKey = hklm32BitBaseKey.OpenSubKey(path))
				{
					var version = regKey?.GetValue("Version")?.ToString().Trim();
					if (!string.IsNullOrEmpty(version))
					{
						return version;
					}
				}
			}
			catch (Exception)
			{
			}

			// Any registry error, or a missing or blank value, yields this placeholder.
			return "0.0.0.0";
		}

		/// <summary>
		/// Defines the scheduled task that will restart the tray (this app) in case of a logoff or Windows reset.
		/// </summary>
		static void ConfigureScheduledTask()
		{
			// A task that already exists under this name is left as is; its triggers and settings
			// are not updated.
			using (TaskService ts = new TaskService())
			{
				// creates the task if it doesn't exist
				if (!ts.AllTasks.Any(t => t.Name == SCHEDULED_TASK_NAME))
				{
					s_logger.LogInformation("Configure scheduled task to restart tray application.");

					// Although we are given miravex.dll as this applications launchable file,
					// we need to give it the exe as the task launch file.
					string executingFile = Assembly.GetExecutingAssembly().Location;
					if (executingFile.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
					{
						// E.g. ...\miravex.dll becomes ...\miravex.exe.
						executingFile = executingFile.Substring(0, executingFile.Length - 4) + ".exe";
					}

					// create our scheduled task definition
					Task t = ts.AddTask(SCHEDULED_TASK_NAME,
							new DailyTrigger
							{
								DaysInterval = 1,
								Enabled = true,
								Repetition = new RepetitionPattern(TimeSpan.FromHours(1), TimeSpan.FromDays(1), false),
								StartBoundary = DateTime.Today
							},
							new ExecAction
							{
								Arguments = string.Empty,
								Path = executingFile,
								WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory
							},
							null,
							null,
							TaskLogonType.InteractiveToken,
							string.Format(CultureInfo.CurrentCulture,
									Properties.Resources.IDS_RESTART_APP,
									SCHEDULED_TASK_NAME));

					// Also starts the app at every user logon, in addition to the hourly daily
					// repetition.
					t.Definition.Triggers.Add(new LogonTrigger() { Enabled = true, UserId = null });
					// Parallel starts are allowed; the global mutex makes any extra instance exit
					// at once.
					t.Definition.Settings.MultipleInstances = TaskInstancesPolicy.Parallel;
					// Zero means no run-time limit, so the scheduler never stops the long-running
					// tray app.
					t.Definition.Settings.ExecutionTimeLimit = TimeSpan.Zero;
					t.Definition.Settings.StartWhenAvailable = true;
					t.Definition.Settings.DisallowStartIfOnBatteries = false;
					t.Definition.Settings.StopIfGoingOnBatteries = false;

					t.RegisterChanges();
				}
			}
		}
	}
}
