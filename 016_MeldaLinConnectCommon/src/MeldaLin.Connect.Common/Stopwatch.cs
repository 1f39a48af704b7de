using System;

namespace MeldaLin.Connect.Common;

/// <summary>
/// Provides a set of methods and properties that you can use to accurately measure elapsed time.
/// </summary>
public sealed class Stopwatch : IDisposable
{
    /// <summary>
    /// Start is wall-clock local time. Elapsed comes from the high-resolution timer, so clock
    /// changes don't affect it.
    /// </summary>
    public DateTime Start { get; }

    private System.Diagnostics.Stopwatch Timer { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="Stopwatch"/> class.
    /// </summary>
    public Stopwatch()
    {
        Start = DateTime.Now;
        Timer = System.Diagnostics.Stopwatch.StartNew();
    }

    /// <summary>
    /// Gets the total elapsed time measured by the current stopwatch instance.
    /// </summary>
    public TimeSpan Elapsed => this.Timer.Elapsed;

    public void Dispose()
    {
        this.Timer.Stop();
    }
}
