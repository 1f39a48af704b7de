/*
 * Builds the tray's context menu with check, install, release-notes, about and exit entries, each
 * handing its work to Program.Icon. Update enables install and release notes only while
 * Program.Icon reports an available update, so it must run after Create has made those items.
 * Flags and a stored dialog reference keep the About and release-notes dialogs from stacking.
 */
using System;
using System.Windows.Forms;
using MeldaLin.Connect.Common;
using Microsoft.Extensions.Logging;
using System.Globalization;

namespace miravex
{
	class UpdateMenu
	{
		/// <summary>
		/// Set while the About dialog is open, so repeated clicks are ignored.
		/// </summary>
		bool _aboutShowing = false;
        bool _releaseNotesShowing = false;
        ToolStripMenuItem? _installItem;
        ToolStripMenuItem? _releaseNotesItem;
		ToolStripMenuItem? _checkItem;
        /// <summary>
        /// The open release-notes dialog, closed before a new one is made and cleared afterwards.
        /// </summary>
        ReleaseNotes? _currentReleaseNotes = null;

        // -----------------------------------------------------------------------
        //  Public methods
        // -----------------------------------------------------------------------

        public ContextMenuStrip Create()
		{
			var menu = new ContextMenuStrip();

            _checkItem = new ToolStripMenuItem {
				Text = Properties.Resources.IDS_CHECK_UPDATE,
				Image = Properties.Resources.miravex_download.ToBitmap()
            };
            _checkItem.Visible = true;
            _checkItem.Click += OnCheckUpdate;
            menu.Items.Add(_checkItem);

            var separator = new ToolStripSeparator();
            // Hidden, so no divider shows between check and install.
            separator.Visible = false;
            menu.Items.Add(separator);

            // Created enabled; the owner's first Update call then sets its real state.
            _installItem = new ToolStripMenuItem {
                Text = Properties.Resources.IDS_INSTALL_UPDATE,
                Image = Properties.Resources.Install
            };
            _installItem.Click += OnInstallUpdate;
            menu.Items.Add(_installItem);

            separator = new ToolStripSeparator();
            menu.Items.Add(separator);

			_releaseNotesItem = new ToolStripMenuItem {
				Text = Properties.Resources.IDS_RELEASE_NOTES,
				Image = Properties.Resources.ReleaseNotes
			};
            _releaseNotesItem.Click += OnReleaseNotes;
			menu.Items.Add(_releaseNotesItem);

			separator = new ToolStripSeparator();
            menu.Items.Add(separator);

			var menuItem = new ToolStripMenuItem {
				Text = Properties.Resources.IDS_ABOUT,
				Image = Properties.Resources.About
            };
            menuItem.Click += OnAbout;
			menu.Items.Add(menuItem);

            separator = new ToolStripSeparator();
            menu.Items.Add(separator);

            menuItem = new ToolStripMenuItem {
				Text = Properties.Resources.IDS_EXIT,
				Image = Properties.Resources.Exit
            };
            menuItem.Click += OnExit;
			menu.Items.Add(menuItem);

			return menu;
		}

		public void Update()
		{
			// Both items follow IsUpdateAvailable, which also needs every pending file to still
			// exist on disk.
			_installItem!.Enabled = Program.Icon.IsUpdateAvailable;
			_releaseNotesItem!.Enabled = Program.Icon.IsUpdateAvailable;
        }

		static void Log(string message)
		{
			Program.Logger.LogInformation("{message}", message);
		}

		// -----------------------------------------------------------------------
		//  Event handlers
		// -----------------------------------------------------------------------
		static void OnInstallUpdate(object? sender, EventArgs e)
		{
			Program.Icon.InstallUpdate();
		}

        static void OnCheckUpdate(object? sender, EventArgs e)
        {
			// True marks a manual check, which also reports when no update is available.
			Program.Icon.CheckForUpdateAsync(true);
        }

        void OnReleaseNotes(object? sender, EventArgs e)
        {
            try {
                _currentReleaseNotes?.Close();

                _releaseNotesShowing = true;
                var pendingReleaseNoteUrl = Program.Icon?.GetPendingReleaseNoteUrl();
                // The dialog is disposed when the block ends; an OK result installs at once.
                using (_currentReleaseNotes = new ReleaseNotes(pendingReleaseNoteUrl)) {
                    _currentReleaseNotes.TopMost = true;

                    if (_currentReleaseNotes.ShowDialog() == DialogResult.OK) {
                        Program.Icon!.InstallUpdate();
                    }
                }

            } catch (Exception ex) {
                Log(string.Format(CultureInfo.InvariantCulture, "Error : {0}.", ex.Message));
            }
            finally {
                // Reset whether the dialog closed normally or threw.
                _currentReleaseNotes = null;
                _releaseNotesShowing = false;
            }
        }

		static void OnExit(object? sender, EventArgs e)
		{
            try {
                // Exceptions are logged so a failed exit does not escape the click handler.
                Program.Icon.Exit();
			} catch (Exception ex) {
                Log(string.Format(CultureInfo.InvariantCulture, "Error : {0}.", ex.Message));
            }
        }

		void OnAbout(object? sender, EventArgs e)
		{
			if (_aboutShowing) {
				return;
			}

            try {
                _aboutShowing = true;
				using (var aboutBox = new AboutBox()) {
					aboutBox.ShowDialog();
				}
			} catch (Exception ex) {
                Log(string.Format(CultureInfo.InvariantCulture, "Error : {0}.", ex.Message));
            }
            finally {
				_aboutShowing = false;
			}
		}
	}
}
