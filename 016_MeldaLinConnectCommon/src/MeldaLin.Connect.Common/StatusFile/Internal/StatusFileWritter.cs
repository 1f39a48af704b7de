/*
 * Keeps an in-memory application status and mirrors it as JSON into a status file in the log
 * directory. Public methods change the status under s_appStatusLocker and then call
 * WriteLogFileAsync. That method serializes the status and writes it only if the text differs from
 * the last successful write. File writes are serialized by s_semaphore, because a lock cannot be
 * held across an await. InitializeAsync should run first: it sets the logger, resets the status
 * and empties the file; before it, logging is skipped but writes still work.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace MeldaLin.Connect.Common.StatusFile.Internal;

public static class StatusFileWritter
{
    private const string LOG_FILENAME = "meldalin.connect.status";
    /// <summary>
    /// Guards s_appStatus; it is held only for short, synchronous reads and updates.
    /// </summary>
    private static readonly object s_appStatusLocker = new object();
    /// <summary>
    /// Allows one file write at a time across all callers.
    /// </summary>
    private static readonly SemaphoreSlim s_semaphore = new SemaphoreSlim(1, 1);

    private static string s_logFileFullPath;
    private static ILogger s_appLogger;
    private static AppStatus s_appStatus = new AppStatus();

    /// <summary>
    /// Text of the last successful write, used to skip identical rewrites.
    /// </summary>
    private static string s_lastFileContent;

    public static string LogFileWithFullPath
    {
        get
        {
            // Resolved once and cached; the log directory is created on first use.
            if (string.IsNullOrEmpty(s_logFileFullPath))
            {
                var logPath = AppLogUtils.GetLogDirectory();
                if (!Directory.Exists(logPath))
                {
                    Directory.CreateDirectory(logPath);
                }

                s_logFileFullPath = Path.Combine(logPath, LOG_FILENAME);
            }

            return s_logFileFullPath;
        }
    }

    /// <summary>
    /// Initialize the status file.
    /// </summary>
    /// <param name="logger"></param>
    /// <returns></returns>
    public static async Task InitializeAsync(ILogger logger)
    {
        s_appLogger = logger;

        try
        {
            lock (s_appStatusLocker)
            {
                s_appStatus = new AppStatus();
            }

            // The empty content goes through SafeWriteFileAsync, which does not catch exceptions,
            // so a failed clear ends in the catch below.
            await SafeWriteFileAsync(string.Empty).ConfigureAwait(continueOnCapturedContext: false);
        }
        catch (Exception ex)
        {
            s_appLogger?.LogError(ex, $"Failed to clear the status file {LogFileWithFullPath}.");
        }
    }

    /// <summary>
    /// Updates the LastActivityTime property to status file.
    /// </summary>
    /// <returns></returns>
    public static async Task UpdateLastActivityTimeAsync()
    {
        // Uses local time, as AddErrorAsync does.
        var timestamp = DateTime.Now;
        lock (s_appStatusLocker)
        {
            s_appStatus.LastActivityTime = timestamp;
        }

        await WriteLogFileAsync().ConfigureAwait(continueOnCapturedContext: false);

        s_appLogger?.LogDebug($"Update the LastActivityTime as {timestamp}.");
    }

    /// <summary>
    /// Adds an new error with <paramref name="errorCode"/> and <paramref name="description"/>
    /// to status file.
    /// </summary>
    /// <param name="errorCode"></param>
    /// <param name="description"></param>
    /// <returns></returns>
    public static async Task AddErrorAsync(int errorCode, string description)
    {
        var error = new AppStatus.AppError
        { ErrorCode = errorCode, Description = description, Timestamp = DateTime.Now };

        lock (s_appStatusLocker)
        {
            s_appStatus.AddOrUpdateError(error);
        }

        await WriteLogFileAsync().ConfigureAwait(continueOnCapturedContext: false);
        s_appLogger?.LogDebug("Added error to the queue: {@error}.", error);
    }

    /// <summary>
    /// Removes the <see cref="AppError"/> with specified <paramref name="errorCode"/>.
    /// </summary>
    /// <param name="errorCode"></param>
    /// <returns></returns>
    public static async Task RemoveErrorAsync(int errorCode)
    {
        bool isErrorRemoved;
        lock (s_appStatusLocker)
        {
            isErrorRemoved = s_appStatus.RemoveError(errorCode);
        }

        // When nothing was removed, the file is left untouched and nothing is logged.
        if (isErrorRemoved)
        {
            await WriteLogFileAsync().ConfigureAwait(continueOnCapturedContext: false);
            s_appLogger?.LogDebug($"Remove error from the queue: {errorCode}.");
        }
    }

    private static async Task WriteLogFileAsync()
    {
        // The status is read and written under the semaphore, so that an older status is never written over a newer one.
        await s_semaphore.WaitAsync().ConfigureAwait(continueOnCapturedContext: false);
        try
        {
            string fileContent;
            lock (s_appStatusLocker)
            {
                fileContent = JsonConvert.SerializeObject(s_appStatus);
            }

            // An ordinal comparison with null is false, so the first write is never skipped.
            if (fileContent.Equals(s_lastFileContent, StringComparison.Ordinal))
            {
                // No need to write to the file if it has not changed.
                return;
            }

            await WriteFileAsync(fileContent).ConfigureAwait(continueOnCapturedContext: false);
            // Recorded only after the write succeeds, so after a failed write the next call writes
            // again.
            s_lastFileContent = fileContent;
        }
        catch (Exception ex)
        {
            // Errors are logged and swallowed, so write failures from here do not reach callers of
            // the public methods.
            s_appLogger?.LogError(ex, $"Failed to write to status file {LogFileWithFullPath}.");
        }
        finally
        {
            s_semaphore.Release();
        }
    }

    private static async Task SafeWriteFileAsync(string fileContent)
    {
        s_appLogger?.LogDebug("Enter into SafeWriteFileAsync.");
        await s_semaphore.WaitAsync().ConfigureAwait(continueOnCapturedContext: false);
        try
        {
            await WriteFileAsync(fileContent).ConfigureAwait(continueOnCapturedContext: false);
        }
        finally
        {
            // Released even when the write throws, so later writers are not blocked forever.
            s_semaphore.Release();
        }
    }

    private static async Task WriteFileAsync(string fileContent)
    {
        try
        {
            await File.WriteAllTextAsync(LogFileWithFullPath, fileContent).ConfigureAwait(continueOnCapturedContext: false);
        }
        catch (Exception ex)
        {
            s_appLogger?.LogError(ex, $"Failed to write to status file {LogFileWithFullPath}.");

            // One retry after 5 s, made while the caller still holds s_semaphore, so other writes
            // wait; a second failure propagates to the caller.
            await Task.Delay(millisecondsDelay: 5000).ConfigureAwait(continueOnCapturedContext: false);
            await File.WriteAllTextAsync(LogFileWithFullPath, fileContent).ConfigureAwait(continueOnCapturedContext: false);
        }
    }
}
