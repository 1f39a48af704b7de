using MeldaLin.Connect.Common.Interfaces;
using Microsoft.Toolkit.Uwp.Notifications;
using Serilog;
using System;
using System.Collections.Generic;
using System.IO;

namespace MeldaLin.Notifications.Toast
{
    /// <summary>
    /// Provides toast notification functionality to display messages to users in Windows notification center.
    /// </summary>
    internal class ToastNotificationService : IToastNotificationService
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Resolved against the application base directory, not the working directory.
        /// </summary>
        private readonly string _iconPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Image", "toast_icon.png");

        /// <summary>
        /// Initializes a new instance of the ToastNotificationService class.
        /// </summary>
        public ToastNotificationService(ILogger logger)
        {
            _logger = logger
                ?? throw new ArgumentNullException(nameof(logger));
        }
        /// <summary>
        /// Clears all toast notifications from the history.
        /// </summary>
        public void ClearNotifications()
        {
            ToastNotificationManagerCompat.History.Clear();
        }
        /// <summary>
        /// Registers a callback to be invoked when a toast notification is activated.
        /// </summary>
        /// <param name="callback">The action to perform when a toast notification is activated. The action receives the activation argument and a dictionary of user input values.</param>
        public void RegisterActivationCallback(Action<string, IDictionary<string, object>> callback)
        {
            // Each call adds another handler that is never removed, so registering twice makes
            // every activation invoke both callbacks.
            ToastNotificationManagerCompat.OnActivated += toastArgs =>
            {
                var arguments = toastArgs.Argument;
                var userInputs = new Dictionary<string, object>(toastArgs.UserInput.Count);

                foreach (var input in toastArgs.UserInput)
                {
                    userInputs[input.Key] = input.Value;
                }

                // The callback runs first, so if it throws, the debug entry is not written.
                callback(arguments, userInputs);
                _logger?.Debug("Toast notification activated: {Args}", arguments);
            };
        }
        /// <summary>
        /// Shows a toast notification with the specified title and message.
        /// </summary>
        /// <param name="title">The title of the notification.</param>
        /// <param name="message">The body text of the notification.</param>
        public void ShowNotification(string title, string message)
        {
            ShowNotificationInternal(title, message);
        }
        /// <summary>
        /// Shows a toast notification with the specified title and message that automatically expires after the given interval.
        /// </summary>
        /// <param name="title">The title of the notification.</param>
        /// <param name="message">The body text of the notification.</param>
        /// <param name="expireAfterSeconds">Number of seconds before the notification expires.</param>
        public void ShowTransientNotification(string title, string message, int expireAfterSeconds)
        {
            // Zero or negative values are rejected; the expiry is counted from the current local
            // time.
            if (expireAfterSeconds <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(expireAfterSeconds), expireAfterSeconds, "Value must be greater than zero.");
            }

            ShowNotificationInternal(title, message, DateTimeOffset.Now.AddSeconds(expireAfterSeconds));
        }
        private void ShowNotificationInternal(string title, string message, DateTimeOffset? expirationTime = null)
        {
            try
            {
                // Every toast carries the same "viewContent" argument, so the activation callback
                // cannot tell which toast was clicked.
                var builder = new ToastContentBuilder()
                    .AddArgument("viewContent");

                var appLogoUri = GetAppLogoUri();
                if (!string.IsNullOrEmpty(appLogoUri))
                {
                    builder.AddAppLogoOverride(new Uri(appLogoUri), ToastGenericAppLogoCrop.Default);
                }

                builder.AddText(title)
                       .AddText(message)
                       .Show(toast =>
                       {
                           // Only transient notifications set an expiry; the others keep the
                           // platform default.
                           if (expirationTime.HasValue)
                           {
                               toast.ExpirationTime = expirationTime.Value;
                           }
                       });

                _logger?.Information("Displayed toast notification: {Title}", title);
            }
            catch (Exception ex)
            {
                _logger?.Error(ex, "Failed to show toast notification: {Title} - {Message}", title, message);
                // Rethrows after logging so callers still see the failure.
                throw;
            }
        }

        /// <summary>
        /// Never throws: a missing file or any error yields an empty string, so a logo problem
        /// cannot stop the toast from showing.
        /// </summary>
        private string GetAppLogoUri()
        {
            try
            {
                if (File.Exists(_iconPath))
                {
                    var uri = new Uri(_iconPath, UriKind.Absolute);
                    return uri.AbsoluteUri;
                }

                _logger?.Warning("Toast icon not found at path: {Path}", _iconPath);
                return string.Empty;
            }
            catch (Exception ex)
            {
                _logger?.Error(ex, "Error loading toast icon from resources");
                return string.Empty;
            }
        }
    }
}
