namespace MeldaLin.Connect.Common;

/// <summary>
/// Level of a log message that the notification client's services hand to their log delegate.
/// </summary>
public enum LogEventLevel
{
    Debug,
    Information,
    Info = Information,
    Warning,
    Error,
}
