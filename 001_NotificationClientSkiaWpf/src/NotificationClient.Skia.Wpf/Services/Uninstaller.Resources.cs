using System.CodeDom.Compiler;
using System.Resources;
using System.Runtime.CompilerServices;

namespace Uninstaller
{
	[GeneratedCode("PublicResXFileCodeGenerator", "17.0.0.0")]
	internal static class Resources
	{
		public const string Start = "Start";

		public const string DownloadingNewVersion = "Downloading new version from '{0}'.";

		public const string NewVersionDownloaded = "New version downloaded to '{0}'.";

		public const string FailedToGetRegistryValue = "Failed to get registry value. Key:{0}, Error: {1}.";

		public const string FailedToCheckLatestVersion = "Failed to check for the latest version : '{0}'.";

		public const string FailedToGetComponentsConfiguration = "Failed to get components configuration. Error: {0}.";

		public const string FailedToGetComponentVersion = "Failed to get component version. Error: '{0}'.";

		public const string FailedToConfigureScheduledTask = "Failed to configure scheduled task: {0}.";

		public const string FailedToConfigureToastTask = "Failed to configure toast task: {0}.";

		public const string FailedToDeleteUpgradeInstaller = "Failed to delete upgrade installer {0} : {1}.";

		public const string FailedToLaunchUpdateProcess = "Failed to launch update process : {0}.";

		public const string FailedToDownloadUpdate = "Failed to download update : {0}.";

		public const string Failed = "failed";

		public const string FatalError = "Fatal Error : {0}.";

		public const string Error = "Error : {0}.";

		public const string CurrentVersion = "Current version is '{0}'.";

		public const string LatestVersion = "Latest version is '{0}'.";

		public const string LastUpgradedOn = "Last upgraded on {0:o}.";

		public const string LastUpgrade = "Last upgrade {0}";

		public const string TransferSettings = "Transfer settings from previous version.";

		public const string DeleteUpgradeInstaller = "Delete upgrade installer {0}.";

		public const string NoUpdateNecessary = "No update necessary";

		public const string Succeeded = "succeeded";

		public const string ConfigureScheduledTask = "Configure scheduled task to restart tray application.";

		public const string DownloadHashMismatch = "Download hash mismatch : expected '{0}' : found '{1}'.";

		public const string ValueCannotBeNullOrWhiteSpace = "Value cannot be null or white space.";

		public const string Quit = "Quit";

		public const string Exit = "Exit";

		public const string CheckForUpdates = "Check for updates.";

		public const string UpdateCheckTook = "Update check took {0} ms.";

		public const string TimeInterval = "{0} time interval is {1}.";

		public const string InstallUpdate = "Install Update.";

		public const string Update = "Update";

		public const string UpdateAvailable = "Update Avaialbe.";

		public const string Active = "Active.";

		public const string NoLanguagePackFound = "There is no language pack is found for language ID: {0}.";

		public const string SetLanguage = "Set language to: {0}.";

		public const string InstalledLanguageId = "Installed language ID: {0}.";

		public const string ErrorGettingInstalledLanguage = "There is an error occurred while getting installed language. Error: {0}.";
	}
}
