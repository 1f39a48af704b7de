using System;

namespace MeldaLin.Connect.Common.StatusFile.Internal;

/// <summary>
/// Represents one error that would raise to user.
/// </summary>
public class AppError
{
    /// <summary>
    /// ErrorCode identifies the error; Description is the text shown for it.
    /// </summary>
    public int ErrorCode { get; set; }

    public string Description { get; set; }

    public DateTime Timestamp { get; set; }
}
