/*
 * Owns the application's Windows Forms tray icon together with its TrayMenu context menu. Display
 * creates both once and wires click handlers that bring up the main window through the current
 * App. DisposeResources unhooks those handlers before disposing the icon, then clears the fields
 * so a later Display can build a fresh icon. The balloon, image and tooltip methods dereference
 * the icon with the null-forgiving operator, so they must only be called between Display and
 * disposal.
 */
using System;
using MeldaLin.Connect.Common;
using Microsoft.Extensions.Configuration;
using System.Windows;
using System.Windows.Forms;

namespace NotificationClient.WPF
{
    public class NotificationIcon : IDisposable
    {
        public const string IconTitle = "OblerelConnect Notifications";
        public const int DefaultBalloonTipTimeout = 1000;
        private TrayMenu? _trayMenu;
		private NotifyIcon? _notifyIcon;

		public App? CurrentApp => System.Windows.Application.Current as App;

		~NotificationIcon()
        {
            Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The finalizer path (disposing false) releases nothing, because the NotifyIcon and menu
		/// are managed objects that may already be finalized. Cleanup happens only through
		/// Dispose().
		/// </summary>
		internal void Dispose(bool disposing)
        {
			if (!disposing)
				return;

			DisposeResources();

		}

		internal void DisposeResources()
        {
			// Only the icon field is checked. The menu is created alongside it in
			// CreateNotifyIcon, so a null icon means neither object needs releasing.
			if (_notifyIcon == null)
			{
				return;
			}

            _trayMenu?.Dispose();
            _trayMenu = null;
            _notifyIcon.MouseClick -= this.NotifyIcon_MouseClick;
			_notifyIcon.BalloonTipClicked -= this.NotifyIcon_BalloonTipClicked;
			_notifyIcon.BalloonTipClosed -= this.NotifyIcon_BalloonTipClosed;
			_notifyIcon.Dispose();
			_notifyIcon = null;
        }
		
		public void Display() => CreateNotifyIcon();

		private void CreateNotifyIcon()
        {
			// Returns early when an icon already exists, so repeated Display calls add no second
			// tray icon or menu.
			if (_notifyIcon != null)
			{
				return;
			}

			string title = IconTitle;
            _trayMenu = new TrayMenu();
            _notifyIcon = new NotifyIcon
			{
				Icon = Skia.Wpf.Resources.NotificationClient_Skia_Wpf,
				Text = title,
				Visible = true,
				ContextMenuStrip = _trayMenu.Create()
			};
			_notifyIcon.MouseClick += this.NotifyIcon_MouseClick;
            _notifyIcon.BalloonTipClicked += this.NotifyIcon_BalloonTipClicked;
            _notifyIcon.BalloonTipClosed += this.NotifyIcon_BalloonTipClosed;
            _trayMenu.Update();
		}

		private void NotifyIcon_MouseClick(object? sender, MouseEventArgs e)
        {
			if (e.Button == MouseButtons.Left)
			{
				// Only left clicks open the main window, and right clicks are left to the
				// ContextMenuStrip. CurrentApp is null when Application.Current is not an App, in
				// which case this call throws.
				CurrentApp!.ShowMainWindow();
			}
		}
		
        private void NotifyIcon_BalloonTipClicked(object? sender, EventArgs e)
        {
			CurrentApp!.ShowMainWindow();
        }

		private void NotifyIcon_BalloonTipClosed(object? sender, EventArgs e)
        {
        }

		public void ShowBalloonTip(int timeout, string tipTitle, string tipText, ToolTipIcon tipIcon)
        {
            _notifyIcon!.ShowBalloonTip(timeout, tipTitle, tipText, ToolTipIcon.Info);
        }

		public void ShowBalloonTip(string text)
        {
			ShowBalloonTip(DefaultBalloonTipTimeout, IconTitle, text, ToolTipIcon.Info);
		}

		public void ChangeStatusIcon(IconStatus iconStatus)
        {
            // Any status other than Normal and Warning, including undefined enum values, falls to
            // the third image. The base icon set in CreateNotifyIcon is none of these three.
            switch (iconStatus)
            {
                case IconStatus.Normal:
                    _notifyIcon!.Icon = Skia.Wpf.Resources.NotificationClient_Skia_Wpf_0;
                    break;
                case IconStatus.Warning:
                    _notifyIcon!.Icon = Skia.Wpf.Resources.NotificationClient_Skia_Wpf_2;
                    break;
                default:
                    _notifyIcon!.Icon = Skia.Wpf.Resources.NotificationClient_Skia_Wpf_3;
                    break;
            }
        }

		public void ChangeIconText(string text) => _notifyIcon!.Text = text;
	}
}
