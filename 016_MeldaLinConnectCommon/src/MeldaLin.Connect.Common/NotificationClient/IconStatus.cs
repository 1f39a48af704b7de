namespace MeldaLin.Connect.Common;

/// <summary>
/// State that the notification client's tray icon shows.
/// </summary>
public enum IconStatus
{
    Normal,
    Green,
    Red,
    Warning,
}
