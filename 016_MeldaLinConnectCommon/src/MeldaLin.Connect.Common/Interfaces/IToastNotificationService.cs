namespace MeldaLin.Connect.Common.Interfaces;

/// <summary>
/// Shows Windows toast notifications; 015's <c>ToastNotificationService</c> implements it.
/// </summary>
public interface IToastNotificationService
{
    /// <summary>
    /// Registers <paramref name="callback"/> to run when the user activates (clicks) a toast; it gets the toast's
    /// argument and the values of its input fields.
    /// </summary>
    void RegisterActivationCallback(Action<string, IDictionary<string, object>> callback);

    /// <summary>
    /// Shows a toast with <paramref name="title"/> and <paramref name="message"/>.
    /// </summary>
    void ShowNotification(string title, string message);

    /// <summary>
    /// Shows a toast that expires after <paramref name="expireAfterSeconds"/> seconds.
    /// </summary>
    void ShowTransientNotification(string title, string message, int expireAfterSeconds);
}
