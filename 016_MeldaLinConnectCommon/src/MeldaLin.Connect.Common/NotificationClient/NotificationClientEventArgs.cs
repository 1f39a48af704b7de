using System;

namespace MeldaLin.Connect.Common;

/// <summary>A message to show in a balloon tip.</summary>
public class NotificationMessageEventArgs : EventArgs
{
    public string Message { get; set; }
}

/// <summary>A new state of the tray icon.</summary>
public class IconStatusEventArgs : EventArgs
{
    public IconStatus IconStatus { get; set; }
}

/// <summary>A new tooltip text of the tray icon.</summary>
public class IconTextEventArgs : EventArgs
{
    public string Text { get; set; }
}

/// <summary>A message for the application log.</summary>
public class WriteLogEventArgs : EventArgs
{
    public string Message { get; set; }

    public LogEventLevel Level { get; set; }
}

/// <summary>A new title of the main window.</summary>
public class UpdateMainWindowTitleEventArgs : EventArgs
{
    public string Title { get; set; }
}

/// <summary>Whether the client is connected to the notification server.</summary>
public class ConnectionStatusEventArgs : EventArgs
{
    public bool IsConnected { get; set; }
}
