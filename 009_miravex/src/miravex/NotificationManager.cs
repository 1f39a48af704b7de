using System;
using MeldaLin.Connect.Common.Interfaces;

namespace miravex
{
	/// <summary>
	/// The tray icon's toast notifications (Windows 10 and newer), over the toast service of the toast library (015's
	/// ToastNotificationService). A click on a toast runs the action given with it through the UI dispatcher.
	/// </summary>
	/// <remarks>
	/// The .NET Framework 4.8 build has no toast API and no build of the toast library: there the constructor throws,
	/// and UpdateIcon shows balloon tips instead, as it does wherever EnvironmentUtils.IsWindows10OrNewer() is false.
	/// </remarks>
	class NotificationManager
	{
		readonly IToastNotificationService _toastService;
		readonly Action<Action> _uiDispatcher;
		Action? _onActivated;

		public NotificationManager(Serilog.ILogger logger, Action<Action> uiDispatcher)
		{
			_uiDispatcher = uiDispatcher;
			_toastService = CreateToastService(logger);
			_toastService.RegisterActivationCallback((argument, userInput) =>
			{
				var onActivated = _onActivated;
				if (onActivated != null)
				{
					_uiDispatcher(onActivated);
				}
			});
		}

		/// <summary>
		/// Shows a toast; a click on it runs <paramref name="onActivated"/> (if any) on the UI thread.
		/// </summary>
		public void ShowNotification(string title, string message, Action? onActivated)
		{
			_onActivated = onActivated;
			_toastService.ShowNotification(title, message);
		}

		/// <summary>
		/// Shows a toast that expires after <paramref name="expireAfterSeconds"/> seconds.
		/// </summary>
		public void ShowTransientNotification(string title, string message, int expireAfterSeconds)
		{
			_toastService.ShowTransientNotification(title, message, expireAfterSeconds);
		}

		static IToastNotificationService CreateToastService(Serilog.ILogger logger)
		{
#if NETFRAMEWORK
			throw new PlatformNotSupportedException(
					"Toast notifications need the Windows 10 toast library, which has no .NET Framework build.");
#else
			return new MeldaLin.Notifications.Toast.ToastNotificationService(logger);
#endif
		}
	}
}
