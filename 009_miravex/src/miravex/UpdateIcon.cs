/*
 * Runs a tray icon that checks an update server for newer versions of configured components,
 * downloads their packages (reusing cached ones), and runs the installers when asked. Display
 * builds the icon, its menu and a timer, then starts CheckForUpdateAsync, which the timer also
 * starts again on each tick. A check reads registry values, fetches the component list, and lets
 * CheckUpdateAndDownloadAsync compare versions and download, collecting a PendingUpdate on the
 * NotifyIcon's Tag. IsUpdateAvailable, the release-note lookup and InstallUpdate all read that
 * Tag, and _state keeps checks from overlapping. After each check or install the timer is
 * restarted with a freshly randomized interval.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows.Forms;
using miravex.Components;
using MeldaLin.Connect.Common;
using MeldaLin.Connect.Common.Utils;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using Application = System.Windows.Forms.Application;
using ContextMenuStrip = System.Windows.Forms.ContextMenuStrip;
using MessageBox = System.Windows.Forms.MessageBox;
using NotifyIcon = System.Windows.Forms.NotifyIcon;
using Timer = System.Windows.Forms.Timer;

namespace miravex
{
	class UpdateIcon : IDisposable
	{
		/// <summary>
		/// When a pending item has either of these two names, InstallUpdate records upgrade
		/// settings for it and stops its loop after running it.
		/// </summary>
		const string OBLERELCONNECT_INSTALLER_NAME = "OblerelConnectSetup";
		const string UPDATER_NAME = "UpdateInstaller";
		/// <summary>
		/// Registry value names read through ComponentsUpdateConfigHelper and forwarded to
		/// UpdateServer.GetComponentsConfigInfo.
		/// </summary>
		const string COUNTRY_KEY_NAME = "Country";
		const string PRODUCTLINE_KEY_NAME = "ProductLine";
		const string INSTRUMENTID_KEY_NAME = "InstrumentId";

		UpdateMenu? _menu;
		/// <summary>
		/// Null until CreateIcon and again after DisposeIcon; its Tag carries the PendingUpdate
		/// that the rest of the class shares.
		/// </summary>
		NotifyIcon? _icon;
		Timer? _updateTimer;
		Random? _random;
		/// <summary>
		/// Updating only while CheckForUpdateAsync is working; checks that arrive meanwhile are
		/// refused.
		/// </summary>
		TrayState _state;

        /// <summary>
        /// May be null if construction failed, so every caller checks it before use and falls back
        /// to balloon tips.
        /// </summary>
        public NotificationManager notificationManager { get; private set; }

        // -----------------------------------------------------------------------
        //  Constructor
        // -----------------------------------------------------------------------
        public UpdateIcon()
        {
            try
            {
                Log("Attempting to initialize NotificationManager...");
                // The dispatcher lambda marshals each action onto the thread of the first open
                // form via Invoke; with no form open it runs the action on the calling thread.
                notificationManager = new NotificationManager(Program.SerilogLogger, action =>
                {
                    if (Application.OpenForms.Count > 0)
                    {
                        Application.OpenForms[0]!.Invoke(action);
                        return;
                    }
                    action();
                });
                Log("NotificationManager initialized successfully.");
            }
            catch (Exception ex)
            {
                Log($"Failed to initialize NotificationManager: {ex}");
                // Keeps the tray working without toasts; every later use is guarded by a null
                // check.
                notificationManager = null!;
            }
        }

        // -----------------------------------------------------------------------
        //  Destructor
        // -----------------------------------------------------------------------
        ~UpdateIcon()
		{
			// Passing false makes Dispose(bool) return at once, so the NotifyIcon and timer are
			// released only by an explicit Dispose call.
			Dispose(false);
		}

		// -----------------------------------------------------------------------
		//  Public methods
		// -----------------------------------------------------------------------

		// Implement IDisposable
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}


		// -----------------------------------------------------------------------
		//  Private methods
		// -----------------------------------------------------------------------

		// Core implementation
		void Dispose(bool disposing)
		{
			if (!disposing) {
				return;
			}

			DisposeIcon();
		}

		/// <summary>
		/// Guarded on _icon, so a second call is a no-op; it assumes the timer was created together
		/// with the icon in CreateIcon.
		/// </summary>
		void DisposeIcon()
		{
			if (null == _icon) {
				return;
			}

			Log("Quit");

			_menu = null;

			_icon.MouseClick -= OnMouseClick;
			_icon.BalloonTipClicked -= OnBalloonTipClicked;
			_icon.BalloonTipClosed -= OnBalloonTipClosed;
			_icon.Dispose();
			_icon = null;

			_updateTimer!.Stop();
			_updateTimer.Tick -= OnUpdateTimerTick;
			_updateTimer.Dispose();
			_updateTimer = null;

			_random = null;
		}


		// Display the tray item
		public void Display()
		{
			// Each call starts a check, but the icon itself is built only once.
			CreateIcon();

			CheckForUpdateAsync();
		}

		void CreateIcon()
		{
			// Makes CreateIcon idempotent; _state, _random, the menu and the timer are set up only
			// together with the icon.
			if (null != _icon)
				return;

			_state = TrayState.Ready;
			_random = new Random();

			_menu = new UpdateMenu();

			_icon = new NotifyIcon {
				Icon = Properties.Resources.miravex,
				Text = IconText,
				Visible = true,
				ContextMenuStrip = _menu.Create(),
				BalloonTipTitle = Program.AssemblyTitle,
				BalloonTipIcon = ToolTipIcon.Info
			};

			_icon.MouseClick += OnMouseClick;

			// The Tag is only a label printed by SetTimerInterval's log line.
			_updateTimer = new() { Tag = "Update" };
			_updateTimer.Tick += OnUpdateTimerTick;
			SetTimerInterval(_updateTimer, UpdateInterval);

			Log("Active.");

			// Sets the install and release-notes items from Program.Icon.IsUpdateAvailable.
			_menu.Update();
		}

		string IconText {
			get {
				return string.Format(CultureInfo.CurrentCulture, Properties.Resources.IDS_ICON_TEXT, Program.AssemblyTitle, IconStatus);
			}
		}

		/// <summary>
		/// Priority order: a running check beats an available update, which beats the plain active
		/// text.
		/// </summary>
		string IconStatus {
			get {
                if (TrayState.Updating == _state) {
                 	return Properties.Resources.IDS_CHECKING;
                }
                else if (IsUpdateAvailable) {
					return Properties.Resources.IDS_UPDATE_STATUS;
				}
				else {
					return Properties.Resources.IDS_ACTIVE;
				}
            }
        }
		/// <summary>
		/// True only when the icon exists, its Tag is a PendingUpdate and every listed file is
		/// still on disk; an empty list also counts as true.
		/// </summary>
		public bool IsUpdateAvailable {
			get {
				if (_icon != null && _icon.Tag is PendingUpdate pendingUpdate)
				{
					return IsPendingUpdateFileExist(pendingUpdate);
				}
				return false;
			}
		}

        /// <summary>
        /// Returns the first non-empty release-note URL in list order, or null when nothing is
        /// pending or no item has one.
        /// </summary>
        public string? GetPendingReleaseNoteUrl()
        {
        	if (_icon?.Tag is PendingUpdate pendingUpdate)
        	{
        		var itemWithReleaseNote = pendingUpdate.PendingUpdateList
        			.Select(i => i.ReleaseNoteUrl)
        			.FirstOrDefault(u => !string.IsNullOrEmpty(u));

        		return itemWithReleaseNote;
        	}
        	return null;
        }

        /// <summary>
        /// Configured hours plus a random fraction of an hour, in milliseconds; for example, 24 and
        /// NextDouble 0.5 give 24.5 × 3,600,000 = 88,200,000 ms. The result must fit an int for
        /// Timer.Interval, which caps it near 596 hours, and _random must already exist.
        /// </summary>
        int UpdateInterval {
			get {
                return (int)((Properties.Settings.Default.UpdateInterval + _random!.NextDouble()) * 60 * 60 * 1000);
            }
        }

        // -----------------------------------------------------------------------
        //  Event handlers
        // -----------------------------------------------------------------------
        void OnUpdateTimerTick(object? sender, EventArgs e)
        {
			// Each tick starts a fresh check; every completion path restarts the timer through
			// SetTimerInterval.
			CheckForUpdateAsync();
		}

		void OnMouseClick(object? sender, MouseEventArgs e)
		{
			// Refreshes which menu items are enabled each time the user right-clicks.
			if (MouseButtons.Right == e.Button)
			{
				_menu!.Update();
			}
		}

		/// <summary>
		/// The message is passed as an argument to a fixed template, so braces in it are not read
		/// as placeholders.
		/// </summary>
		static void Log(string message)
		{
			Program.Logger.LogInformation("{message}", message);
		}

        static void LogDebug(string message)
        {
            Program.Logger.LogDebug("{message}", message);
        }
        static void LogWarning(string message)
        {
            Program.Logger.LogWarning("{message}", message);
        }

        static void LogError(string message)
        {
            Program.Logger.LogError("{message}", message);
        }

        public void Exit()
		{
			Log("Exit");

			// Clearing the Tag makes IsUpdateAvailable false during shutdown; downloaded files are
			// left where they are.
			_icon!.Tag = null;

			Application.Exit();
		}

		/// <summary>
		/// Called with isManualCheck true from the menu, which adds the "no update" message. Being
		/// async void, callers cannot await it; errors inside the try are logged and reset the
		/// state.
		/// </summary>
		internal async void CheckForUpdateAsync(bool isManualCheck = false)
        {
            LogDebug("CheckForUpdateAsync: Started");
			// Timer ticks and menu clicks run on the UI thread, and _state becomes Updating before
			// the first await, so a call arriving during the network work lands here.
			if (TrayState.Updating == _state)
			{
				LogDebug("CheckForUpdateAsync: Already updating, skipping.");
				if (EnvironmentUtils.IsWindows10OrNewer() && notificationManager != null)
				{
					try
					{
						notificationManager.ShowTransientNotification(
							Program.AssemblyTitle,
							Properties.Resources.IDS_UPDATE_ALREADY_IN_PROGRESS,
							5);
					}
					catch (Exception ex)
					{
						LogWarning($"Already-in-progress notification failed: {ex.Message}");
					}
				}
				else
				{
					ShowLegacyInfoBalloonTip(Properties.Resources.IDS_UPDATE_ALREADY_IN_PROGRESS);
				}
                return;
            }

            // Housekeeping and proxy setup happen before any network call of this check.
            Program.CleanupOrphanedPatchFiles();
            Program.ApplySavedProxySettings();

            try {
                var start = DateTime.Now;
                LogDebug($"CheckForUpdateAsync: Update check started at {start}");

                // Switches icon and tooltip to the checking status until a later path resets them.
                _state = TrayState.Updating;
                _icon!.Icon = Properties.Resources.miravex_download;
                _icon.Text = IconText;

                Log("Check for updates.");

                // These registry values may be null and are passed on unchanged.
                string? countryName = ComponentsUpdateConfigHelper.GetOblerelConnectRegistryValue(COUNTRY_KEY_NAME);
                LogDebug($"Registry Country: {countryName}");

                string? productLine = ComponentsUpdateConfigHelper.GetOblerelConnectRegistryValue(PRODUCTLINE_KEY_NAME);
                LogDebug($"Registry ProductLine: {productLine}");

                string? instrumentId = ComponentsUpdateConfigHelper.GetOblerelConnectRegistryValue(INSTRUMENTID_KEY_NAME);
                LogDebug($"Registry InstrumentId: {instrumentId}");

                var componentConfigList = await UpdateServer.GetComponentsConfigInfo(countryName, productLine, instrumentId);
                LogDebug($"Component config list count: {componentConfigList?.Count}");

                // Returns only after every needed package is downloaded or found in the cache, so
                // the user is notified once per check.
                var isComponentNeedUpdate = await CheckUpdateAndDownloadAsync(componentConfigList!, countryName!, start);
                LogDebug($"Is component need update: {isComponentNeedUpdate}");

                if (!isComponentNeedUpdate) {
                    LogDebug("No update required. Returning to ready state.");

                    Program.Logger.LogInformation("No update necessary");
                    // Drops any PendingUpdate left by an earlier check, since
                    // CheckUpdateAndDownloadAsync writes the Tag only when something needs
                    // updating.
                    _icon.Tag = null;

                    _state = TrayState.Ready;
                    _icon.Icon = Properties.Resources.miravex;

                    SetTimerInterval(_updateTimer!, UpdateInterval);

                    // Show notification message box only if this method was invoked manually
                    if (isManualCheck)
                    {
                        // Log test message for manual update check from menu for debugging purposes
                        LogWarning("No update available (manual check from menu).");

                        // Show notification informing user that he is using latest version
                        if (EnvironmentUtils.IsWindows10OrNewer() && notificationManager != null)
                        {
                            LogDebug("Using NotificationManager for 'up to date' toast notification.");
                            try
                            {
                                notificationManager.ShowNotification(
                                    Program.AssemblyTitle,
                                    Properties.Resources.IDS_NO_UPDATE_AVAILABLE,
                                    null);
                                LogDebug("NotificationManager.ShowNotification called successfully for no update.");
                            }
                            catch (Exception ex)
                            {
                                LogWarning($"NotificationManager failed: {ex.Message}");
                                ShowLegacyNoUpdateBalloonTip();
                            }
                        }
                        else
                        {
                            LogDebug("Using legacy balloon tip notification for no update.");
                            ShowLegacyNoUpdateBalloonTip();
                        }
                    }

                    return;
                }

                Log("Update available. Notifying user.");
                // Tag already holds the PendingUpdate here; the toast's callback opens the release
                // notes, which can start the install.
                _icon.Icon = Properties.Resources.miravex_available;

                _state = TrayState.Ready;
                SetTimerInterval(_updateTimer!, UpdateInterval);

                if (EnvironmentUtils.IsWindows10OrNewer() && notificationManager != null)
                {
                    LogDebug("Using NotificationManager for toast notification.");
                    try
                    {
                        notificationManager.ShowNotification(
                            Program.AssemblyTitle,
                            Properties.Resources.IDS_UPDATE_AVAILABLE,
                            ShowReleaseNotes
                        );
                        LogDebug("NotificationManager.ShowNotification called successfully.");
                    }
                    catch (Exception ex)
                    {
                        LogWarning($"NotificationManager failed: {ex.Message}");
                        ShowLegacyBalloonTip();
                    }
                }
                else
                {
                    LogDebug("Using legacy balloon tip notification.");
                    ShowLegacyBalloonTip();
                }
            } catch (Exception ex) {
                // Any failure in the check, including a Version.Parse error on an odd version
                // string, ends here: pending state is cleared and the timer rescheduled without
                // telling the user.
                LogError($"Exception in CheckForUpdateAsync: {ex.Message}\n{ex.StackTrace}");
                LogError($"Error : {ex.Message}.");

                _icon!.Tag = null;

                _state = TrayState.Ready;
                _icon.Icon = Properties.Resources.miravex;

                SetTimerInterval(_updateTimer!, UpdateInterval);
            }
            finally {
                LogDebug("CheckForUpdateAsync: Finished");
                _icon!.Text = IconText;
                _menu!.Update();
            }
        }

        /// <summary>
        /// Modal release-notes dialog for the first available URL; only an OK result starts
        /// Program.Icon.InstallUpdate.
        /// </summary>
        private void ShowReleaseNotes()
        {
            using (var releaseNotes = new ReleaseNotes(GetPendingReleaseNoteUrl())) {
                releaseNotes.TopMost = true;

                if (releaseNotes.ShowDialog() == DialogResult.OK) {
                    Program.Icon.InstallUpdate();
                }
            }
        }

		/// <summary>
		/// Checks components one by one: reads the installed version from the component's registry
		/// path, asks the server, and for each newer release reuses or downloads the package and
		/// adds it to one shared PendingUpdate. Returns true if any component needed updating.
		/// </summary>
		async Task<bool> CheckUpdateAndDownloadAsync(List<ComponentConfigInformation> componentConfigList, string countryName, DateTime start)
        {
            Guard.NotNull(componentConfigList, nameof(componentConfigList));
            Guard.NotNull(start, nameof(start));

            var result = false;
            var pendingUpdate = new PendingUpdate();
            bool downloadingNotificationShown = false;

            foreach (var componentConfigItem in componentConfigList)
            {
                // A missing or malformed version makes Version.Parse in IsNeedToUpgrade throw,
                // which aborts the whole loop and reaches CheckForUpdateAsync's catch.
                string? componentVersion = ComponentsUpdateConfigHelper.GetComponentVersion(componentConfigItem.RegistryPath);
                Program.Logger.LogDebug(componentConfigItem.Name + " " + string.Format("Current version is '{0}'.", componentVersion));

                var reply = await UpdateServer.CheckForUpdate(componentConfigItem, componentVersion);
                // A null reply just skips this component.
                if (reply != null) {
                    Program.Logger.LogDebug(string.Format("Latest version is '{0}'.", reply.LastestVersion));

                    // Measured from the start of the whole check, so for later components it is
                    // cumulative, not per component.
                    var networkCheckTime = DateTime.Now - start;
                    LogDebug(string.Format(CultureInfo.InvariantCulture, "Update check took {0} ms.", networkCheckTime.TotalMilliseconds));

                    var isNeedToUpgrade = IsNeedToUpgrade(reply.LastestVersion, componentVersion!);
                    if (isNeedToUpgrade) {
                        result = true;

                        Program.Logger.LogWarning(
                            $"Update required for {componentConfigItem.Name}: " +
                            $"currentVersion={componentVersion}, " +
                            $"newVersion={reply.LastestVersion}, " +
                            $"downloadUrl={reply.DownloadUrl}, " +
                            $"instanceId={componentConfigItem.InstrumentId}, " +
                            $"country={countryName}, " +
                            $"TVVersion={componentConfigItem.TeamViewerVersion}");

                        // Drop any earlier-version files for this app before consulting the cache,
                        // so stale entries can't accumulate beyond the next lookup.
                        DownloadCache.RemoveOlderVersions(reply.AppId, reply.LastestVersion);

                        string msiFileName;
                        // A cache hit skips both the download and the downloading notice.
                        if (DownloadCache.TryGetCachedFile(reply.AppId, reply.LastestVersion, out var cachedFile))
                        {
                            Log($"Reusing cached download for {componentConfigItem.Name} v{reply.LastestVersion}: {cachedFile}");
                            msiFileName = cachedFile!;
                        }
                        else
                        {
                            // Show pre-download notification only for first real download (not for cached reuse)
                            if(!downloadingNotificationShown) 
                           {
                                downloadingNotificationShown = true;
                                LogDebug("Showing pre-download notification.");
                                if (EnvironmentUtils.IsWindows10OrNewer() && notificationManager != null)
                                {
                                    try
                                    {
                                        notificationManager.ShowNotification(
                                            Program.AssemblyTitle,
                                            Properties.Resources.IDS_UPDATE_DOWNLOADING,
                                            null);
                                    }
                                    catch (Exception ex)
                                    {
                                        LogWarning($"Pre-download notification failed: {ex.Message}");
                                    }
                                }
                                else
                                {
                                    ShowLegacyInfoBalloonTip(Properties.Resources.IDS_UPDATE_DOWNLOADING);
                                }
                           }
                           // Downloads with the server-supplied hash and registers the file so a
                           // later check can reuse it.
                           msiFileName = await UpdateServer.DownloadUpdate(reply.DownloadUrl!, reply.UpdatePackageHash!, reply.LastestVersion!);
                           DownloadCache.AddOrUpdate(reply.AppId!, reply.LastestVersion!, msiFileName);
                        }

                        pendingUpdate.IsPendingUpdate = true;
                        var pendingUpdateItem = new PendingUpdateItem
                        {
                            ApplicationName = componentConfigItem.Name!,
                            Version = reply.LastestVersion,
                            FileName = msiFileName,
                            ApplicationId = reply.AppId,
                            ReleaseNoteUrl = reply.ReleaseNoteUrl,
                        };
                        pendingUpdate.PendingUpdateList.Add(pendingUpdateItem);

                        // From the first needed update on, the Tag points to this same object, so
                        // IsUpdateAvailable can see a partial list while later downloads are
                        // awaited.
                        _icon!.Tag = pendingUpdate;
                    }
                }
            }

            return result;
        }

		/// <summary>
		/// True only if a pending item matches both appId and version and its file still exists.
		/// </summary>
		bool IsPendingUpdate(string latestVersion, string appId)
        {
            if (_icon!.Tag is PendingUpdate pendingUpdate &&
                pendingUpdate.IsPendingUpdate) {
                foreach (PendingUpdateItem pendingUpdateItem in pendingUpdate.PendingUpdateList) {
                    if ((pendingUpdateItem.ApplicationId == appId) &&
                        (pendingUpdateItem.Version == latestVersion) &&
                        File.Exists(pendingUpdateItem.FileName)) {
                        return true;
                    }
                }
            }
            return false;
        }
		/// <summary>
		/// Null gives false and an empty list gives true; otherwise it stops at the first missing
		/// file.
		/// </summary>
		bool IsPendingUpdateFileExist(PendingUpdate? update)
		{
			if (update == null)
			{
				return false;
			}
			bool allFilesExist = true;
			foreach (PendingUpdateItem pendingUpdateItem in update.PendingUpdateList)
			{
				if (!File.Exists(pendingUpdateItem.FileName))
				{
					allFilesExist = false;
					break;
				}
			}
			return allFilesExist;
		}

		/// <summary>
		/// Each file is deleted on its own, and a failure is only logged so the rest still go. The
		/// cache entry is removed whatever the delete did, and the Tag is cleared even when nothing
		/// was pending.
		/// </summary>
		void DeletePendingUpdate()
        {
            if (_icon!.Tag is PendingUpdate pendingUpdate && pendingUpdate.IsPendingUpdate) {
                foreach (PendingUpdateItem pendingUpdateItem in pendingUpdate.PendingUpdateList) {
                    try {
                        if (File.Exists(pendingUpdateItem.FileName)) {
                            File.Delete(pendingUpdateItem.FileName);
                            Log(string.Format(CultureInfo.InvariantCulture, "Delete upgrade installer {0}.", pendingUpdateItem.FileName));
                        }
                    } catch (Exception ex) {
                        Log(string.Format(CultureInfo.InvariantCulture, "Failed to delete upgrade installer {0} : {1}.", pendingUpdateItem.FileName, ex.Message));
                    }

                    // Drop the cache entry so the next check won't reference a deleted file.
                    DownloadCache.Remove(pendingUpdateItem.ApplicationId!, pendingUpdateItem.Version!);
				}
			}
            _icon.Tag = null;
		}
		/// <summary>
		/// Version.Parse needs two to four numeric parts and throws on null or bad input. For
		/// example, "2.1.0" against "2.0.9" compares as greater, so the upgrade goes ahead. "2.1"
		/// against "2.1.0" is not greater, because a missing part counts as -1, so no upgrade.
		/// </summary>
		static bool IsNeedToUpgrade(string latestVersion, string currentVersion)
		{
			var verCurrent = Version.Parse(currentVersion);
			return Version.Parse(latestVersion).CompareTo(verCurrent) > 0;
		}
		/// <summary>
		/// Stopping first makes the countdown restart from now; the log shows the expected next
		/// firing time. The interval must be positive.
		/// </summary>
		static void SetTimerInterval(Timer timer, int interval)
		{
			timer.Stop();

			LogDebug(string.Format(CultureInfo.InvariantCulture, "{0} time interval is {1}.", timer!.Tag, DateTime.Now.Add(TimeSpan.FromMilliseconds(interval))));

			timer.Interval = interval;
			timer.Start();
		}


		private void OnBalloonTipClicked(object? sender, EventArgs e)
        {
            InstallUpdate();
        }

		/// <summary>
		/// Runs each installer in list order with a /log file and blocks until each process exits.
		/// The main installer or the updater is recorded in settings (status saved as false), and
		/// no later items are run after it. The finally block always deletes the pending files,
		/// clears the Tag, resets the icon and reschedules the timer.
		/// </summary>
		public void InstallUpdate()
        {
            // With nothing pending, it returns without touching state or timer.
            if (!(_icon!.Tag is PendingUpdate pendingUpdate && pendingUpdate.IsPendingUpdate)) {
                return;
            }

            try {
                foreach (PendingUpdateItem pendingUpdateItem in ((PendingUpdate)_icon.Tag).PendingUpdateList)
                {
                    Log(pendingUpdateItem.ApplicationName + " Install Update.");
                    string logFileName = Path.Combine(Program.LogFolder, GenerateLogFileName(pendingUpdateItem.ApplicationName!));
                    if (pendingUpdateItem.ApplicationName == OBLERELCONNECT_INSTALLER_NAME || pendingUpdateItem.ApplicationName == UPDATER_NAME)
                    {
                        Properties.Settings.Default.LastUpgradeDate = DateTime.Now;
                        Properties.Settings.Default.LastUpgradeStatus = false;
                        Properties.Settings.Default.LastUpgradeMsi = pendingUpdateItem.FileName;
                        var process = Process.Start(pendingUpdateItem.FileName!, "/log \"" + logFileName + "\"");
                        process?.WaitForExit();
                        Properties.Settings.Default.Save();
                        Log(pendingUpdateItem.ApplicationName + " succeeded");
                        break;
                    }
                    var updateprocess = Process.Start(pendingUpdateItem.FileName!, "/log \"" + logFileName + "\"");
                    updateprocess?.WaitForExit();
                    Log(pendingUpdateItem.ApplicationName + " succeeded");
                }
            } catch (Exception ex) {
                LogError(string.Format(CultureInfo.InvariantCulture, "Failed to launch update process : {0}.", ex.Message));
            }
            finally {
                DeletePendingUpdate();
                _state = TrayState.Ready;
                _icon.Icon = Properties.Resources.miravex;
                _icon.Text = IconText;

                SetTimerInterval(_updateTimer!, UpdateInterval);
            }
        }
		string GenerateLogFileName(string appName)
		{
			// The round-trip "o" format has colons, which Windows file names cannot hold, so they
			// become dashes, giving names like App_Upgrade_<timestamp-with-dashes>.log.
			var dtString = DateTime.Now.ToString("o", CultureInfo.InvariantCulture).Replace(":", "-");
			return appName + "_Upgrade_" + dtString + ".log";
		}

        /// <summary>
        /// Returns to Ready and restarts the countdown once the balloon closes.
        /// </summary>
        private void OnBalloonTipClosed(object? sender, EventArgs? e)
        {
            _state = TrayState.Ready;
            _icon!.Text = IconText;

            SetTimerInterval(_updateTimer!, UpdateInterval);
        }

        #region Fallback Notification Methods
        /// <summary>
        /// Creates a separate, temporary tray icon for the balloon; clicking it opens the release
        /// notes, and both click and close dispose the temporary icon.
        /// </summary>
        private void ShowLegacyBalloonTip()
        {
            LogDebug("ShowLegacyBalloonTip: Showing NotifyIcon balloon tip.");
            var balloonTipIcon = new NotifyIcon
            {
                Icon = SystemIcons.Information,
                Visible = true,
                BalloonTipTitle = Program.AssemblyTitle,
                BalloonTipText = Properties.Resources.IDS_UPDATE_AVAILABLE
            };
            balloonTipIcon.BalloonTipClicked += (s, a) =>
            {
                LogDebug("Legacy balloon tip clicked. Showing release notes.");
                ShowReleaseNotes();
                balloonTipIcon.Dispose();
            };
            balloonTipIcon.BalloonTipClosed += (s, a) =>
            {
                balloonTipIcon.Dispose();
            };
            ShowBalloonTip(balloonTipIcon);
        }

        private void ShowLegacyNoUpdateBalloonTip()
        {
            LogDebug("ShowLegacyNoUpdateBalloonTip: Showing NotifyIcon balloon tip.");
            var balloonTipIcon = new NotifyIcon
            {
                Icon = SystemIcons.Information,
                Visible = true,
                BalloonTipTitle = Program.AssemblyTitle,
                BalloonTipText = Properties.Resources.IDS_NO_UPDATE_AVAILABLE
            };
            balloonTipIcon.BalloonTipClosed += (s, a) =>
            {
                balloonTipIcon.Dispose();
            };
            ShowBalloonTip(balloonTipIcon);
        }

        private void ShowLegacyInfoBalloonTip(string message)
        {
            LogDebug($"ShowLegacyInfoBalloonTip: {message}");
            var balloonTipIcon = new NotifyIcon
            {
                Icon = SystemIcons.Information,
                Visible = true,
                BalloonTipTitle = Program.AssemblyTitle,
                BalloonTipText = message
            };
            balloonTipIcon.BalloonTipClosed += (s, a) =>
            {
                balloonTipIcon.Dispose();
            };
            ShowBalloonTip(balloonTipIcon);
        }

        /// <summary>
        /// The display time comes from the UpdateNotifyInterval setting.
        /// </summary>
        static void ShowBalloonTip(NotifyIcon balloonTipIcon)
        {
            try
            {
                balloonTipIcon.ShowBalloonTip(Properties.Settings.Default.UpdateNotifyInterval);
            }
            catch (NullReferenceException)
            {
                // Mono, asked for a balloon tip while another one is open, closes that one and then throws: show it again
                balloonTipIcon.ShowBalloonTip(Properties.Settings.Default.UpdateNotifyInterval);
            }
        }
        #endregion

        enum TrayState
        {
            Ready,
            Updating
        }

		/// <summary>
		/// IsPendingUpdate turns true with the first added item; the list is created once and never
		/// replaced.
		/// </summary>
		class PendingUpdate
        {
            public bool IsPendingUpdate { get; set; }
            public List<PendingUpdateItem> PendingUpdateList { get; }

            public PendingUpdate()
            {
                PendingUpdateList = new List<PendingUpdateItem>();
            }
        }
		class PendingUpdateItem
		{
			public string? ApplicationName { get; set; }
			public string? Version { get; set; }
			/// <summary>
			/// Local package path, later passed to Process.Start and File.Delete.
			/// </summary>
			public string? FileName { get; set; }
			public string? ApplicationId { get; set; }
            public string? ReleaseNoteUrl { get; set; }
        }
	}
}
