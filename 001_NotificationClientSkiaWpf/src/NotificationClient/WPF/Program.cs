using Microsoft.Extensions.Configuration;
using Microsoft.Win32;
using Microsoft.Win32.TaskScheduler;
using ProxyFramework.Helpers;
using Serilog;
using Serilog.Settings.Configuration;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading;

namespace NotificationClient.Skia.Wpf
{
	public static class Startup
	{

        private const string _MUTEX_NAME = "notificationclient";
        private const string _MUTEX_GLOBAL = "Global\\{36F02DBB-2150-4B18-995F-BAD0082D36A0}";

		private static Mutex? _mutex;

		private static NotificationClient.WPF.NotificationIcon? _icon;
		public static NotificationClient.WPF.NotificationIcon? Icon
		{
			get { return _icon; }
			private set { _icon = value; }
		}

		private static ILogger? _logger;
		public static ILogger? Logger
		{
			get { return _logger; }
		}

		public static void Log(this ILogger logger, string message)
		{
			logger.Debug(message);
		}

        public static IConfiguration BuildConfiguration()
        {
            var builder = new ConfigurationBuilder();

			var configDirectory = MeldaLin.Connect.Common.CommonUtils.PublishAppConfigFolder("Configurations");
            builder.SetBasePath(configDirectory);
            builder.AddJsonFile("appsettings.json", false, false);

            return builder.Build();
        }

        public static ILogger BuildLogger(IConfiguration configuration)
        {
			var loggerConfiguration = new LoggerConfiguration();
            loggerConfiguration.ReadFrom.Configuration(configuration);

			var logger = loggerConfiguration.CreateLogger();

            return logger;
        }

        public static void BuildLogger()
		{
			System.IO.Directory.CreateDirectory(MeldaLin.Connect.Common.AppLogUtils.GetLogDirectory());

            _logger = BuildLogger(Startup.BuildConfiguration());
        }

        
        /// <summary>
        /// Apply saved proxy settings.
        /// </summary>
        public static void ApplySavedProxySettings()
        {
            try
            {
                var proxy = ProxyFramework.Helpers.ProxyHelper.GetSavedWebProxy();
                if (proxy != null)
                {
                    System.Net.WebRequest.DefaultWebProxy = proxy;
                    System.Net.Http.HttpClient.DefaultProxy = proxy;
                    
                    string configSummary = ProxyFramework.Helpers.ProxyHelper.GetProxyConfigurationSummary();
                    Logger?.Warning("[PROXY_CONFIG] Applied saved proxy configuration on startup: {ConfigSummary}", configSummary);
                }
                else
                {
                    // Fallback to system proxy
                    var systemProxy = System.Net.WebRequest.GetSystemWebProxy();
                    System.Net.WebRequest.DefaultWebProxy = systemProxy;
                    System.Net.Http.HttpClient.DefaultProxy = systemProxy;
                }
            }
            catch (Exception ex)
            {
                Logger?.Error("[PROXY_CONFIG] Error applying saved proxy settings from Startup: {Error}", ex.Message);
            }
        }

        /// <summary>
        /// Sync proxy config JSON with current settings
        /// </summary>
        public static void SyncProxyConfigJson()
        {
			CalveLio.Extensions.RuntimeProxySettingsSynchronizer.Synchronize(message => Logger?.Log(message), message => Logger?.Error(message));
        }

        [STAThread]
        public static void Main()
        {
			try
			{
				_mutex = new Mutex(true, Startup._MUTEX_NAME);

				if (!_mutex.WaitOne(TimeSpan.Zero, true))
				{
					return;
				}

				Installer("Dalbevik.NotificationClient.Service.exe");
			}
			catch(Exception)
			{
				return;
			}

			BuildLogger();

			// Set the logger for ProxyHelper
			ProxyFramework.Helpers.ProxyHelper.Logger = Logger;

			// Apply proxy settings on startup before any network operations
			ApplySavedProxySettings();

			// Sync proxy config JSON with current settings
			SyncProxyConfigJson();

			Log(_logger, "Software version...");
			Log(_logger, string.Format(CultureInfo.InvariantCulture,"Software Version: {0}", Startup.BundleVersion));

            try
            {
                var networkMapperService = new NotificationClient.Shared.Services.NetworkMapperService(_logger);
                _ = System.Threading.Tasks.Task.Run(async () =>
                {
                    try
                    {
                        var json = await networkMapperService.GetNetworkMapperJsonAsync();
                        _logger?.Information("POST NetworkMapper/GetClientDevices completed successfully on startup sync.");
                    }
                    catch (Exception ex)
                    {
                        _logger?.Warning("Network mapper detached background task threw an exception: " + ex.Message);
                    }
                });
            }
            catch (Exception ex)
            {
                _logger?.Warning($"Failed to start network mapper detached background task: " + ex.Message);
            }

            try
            {
                AssignDefaultRole();
            }
            catch (Exception ex)
            {
                _logger!.Error(string.Format(CultureInfo.InvariantCulture, "Error Calling: {0}", ex.Message));
            }

            try
			{
				CultureHelper.ApplyUICulture();

                using (Icon = new NotificationClient.WPF.NotificationIcon())
                {
			        Icon.Display();
                    WPF.App.Main();
                }
                Icon = null;

			}
			catch (Exception ex)
			{
				_logger!.Error(string.Format(CultureInfo.InvariantCulture, "Error Calling Notification Icon: {0}", ex.Message));
			}

			_mutex.ReleaseMutex();
        }

		public static string AssemblyTitle
		{
			get
			{
				object[] attributes = System.Reflection.Assembly
					.GetExecutingAssembly()
					.GetCustomAttributes(typeof(System.Reflection.AssemblyTitleAttribute), false);
				string titleAttr = attributes.Length > 0 ?
					((System.Reflection.AssemblyTitleAttribute)attributes[0]).Title : string.Empty;
				if (string.IsNullOrEmpty(titleAttr))
				{
					return System.IO.Path.GetFileNameWithoutExtension(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
				}
				else
				{
					return titleAttr;
				}
			}
		}

		private static string? _bundleVersion;
		public static string BundleVersion
		{
			get
			{
				return _bundleVersion ?? (_bundleVersion = GetBundleVersionInternal());
			}
		}

		private static string GetBundleVersionInternal()
		{
			try
			{
				using var localKeyMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
				using (var subKey = localKeyMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\Connect5.Client.exe"))
				{
					var currentVersion = subKey?.GetValue("BundleVersion")?.ToString()?.Trim();
					if (!string.IsNullOrEmpty(currentVersion))
						return currentVersion;
				}
			}
			catch (Exception)
			{
				// Ignore – fallback below
			}

			return "3.2.0";
		}

        private static void AssignDefaultRole()
        {
            using var ts = new Microsoft.Win32.TaskScheduler.TaskService();
            if (ts.AllTasks.Any(p => p.Name == AssemblyTitle)) return;

            Log(Logger, "Configure Task for NotificationClient");

            var trigger = new DailyTrigger { DaysInterval = 1 };
            trigger.Enabled = true;
            trigger.Repetition = new RepetitionPattern(TimeSpan.FromHours(1), TimeSpan.FromDays(1));
            trigger.StartBoundary = DateTime.Today;
            var task = ts.AddTask(AssemblyTitle, trigger, new ExecAction
            {
                Arguments = string.Empty,
                Path = NormalizeExecutablePath(System.Reflection.Assembly.GetExecutingAssembly().Location),
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory
            }, null, null, TaskLogonType.InteractiveToken, string.Format(CultureInfo.CurrentCulture, "Starts the NotificationClient for {0} on logon.", AssemblyTitle));
            task.Definition.Triggers.Add(new LogonTrigger { Enabled = true, UserId = null });
            task.Definition.Principal.GroupId = "Users";
            task.Definition.Settings.MultipleInstances = TaskInstancesPolicy.Parallel;
            task.Definition.Settings.ExecutionTimeLimit = TimeSpan.Zero;
            task.Definition.Settings.StartWhenAvailable = true;
            task.Definition.Settings.DisallowStartIfOnBatteries = false;
            task.Definition.Settings.StopIfGoingOnBatteries = false;
            task.RegisterChanges();
        }

        private static string? NormalizeExecutablePath(string assemblyLocation)
        {
            if (assemblyLocation.EndsWith(".dll")) return assemblyLocation[..^4] + ".exe";
            return assemblyLocation;
        }

        private static bool Installer(string serviceFilename)
        {
			try
			{
				var currentDirectory = AppDomain.CurrentDomain.BaseDirectory;
				var primaryPath = Path.Combine(currentDirectory, serviceFilename);
				var fallbackPath = Path.Combine(currentDirectory, "Service", serviceFilename);

				if (!File.Exists(primaryPath))
				{
					if (File.Exists(fallbackPath))
					{
						File.Copy(fallbackPath, primaryPath);
						Console.WriteLine($"Copied missing service component {serviceFilename} from secondary path for execution.");
						return true;
					}

					Console.WriteLine($"CRITICAL WARNING: Service component not found at expected path: {fallbackPath}");
					return false;
				}

				Console.WriteLine($"{serviceFilename} already exists");
				return true;
			}
			catch (Exception ex)
			{
				Console.WriteLine($"Error checking service component existence: {ex.Message}");
				return false;
			}
        }
    }
}
