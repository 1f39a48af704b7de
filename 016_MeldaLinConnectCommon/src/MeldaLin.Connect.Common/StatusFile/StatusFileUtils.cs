using System.Threading.Tasks;
using MeldaLin.Connect.Common.StatusFile.Internal;
using Microsoft.Extensions.Logging;

namespace MeldaLin.Connect.Common.StatusFile;

/// <summary>
/// Wraps StatusFileWritter. The two flags record which upload errors were added, so the remove
/// calls can skip when nothing was recorded.
/// </summary>
public static class StatusFileUtils
{
    /// <summary>
    /// Static flags without synchronisation, set only after the status update completes.
    /// </summary>
    public static bool HasAppLogsUploadError { get; private set; }

    public static bool HasFilesUploadError { get; private set; }

    /// <summary>
    /// Initialize the status file.
    /// </summary>
    /// <param name="logger"></param>
    /// <returns></returns>
    public static async Task InitializeAsync(ILogger logger)
    {
        // Resets the in-memory status and empties the file. The upload flags are left as they are.
        await StatusFileWritter.InitializeAsync(logger).ConfigureAwait(false);
    }

    /// <summary>
    /// Initialize the status file, without a logger.
    /// </summary>
    public static Task InitializeAsync() => InitializeAsync(null);

    /// <summary>
    /// Gets the instrument configuration file that the application reads.
    /// </summary>
    public static string GetConfigFilePath() => CommonUtils.InstrumentConfigFileFullPath;

    /// <summary>
    /// Updates the LastActivityTime property to status file.
    /// </summary>
    /// <returns></returns>
    public static async Task UpdateLastActivityTimeAsync()
    {
        await StatusFileWritter.UpdateLastActivityTimeAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Adds the <see cref="ErrorConstants.ERROR_CODE4_IOT_HUB_CONNECTION_STRING_INVALID"/>
    /// error to status file.
    /// </summary>
    /// <returns></returns>
    public static async Task AddIoTHubConnectionStringInvalidErrorAsync()
    {
        await StatusFileWritter.AddErrorAsync(ErrorConstants.ERROR_CODE4_IOT_HUB_CONNECTION_STRING_INVALID, ErrorConstants.DESCRIPTION4_IOT_HUB_CONNECTION_STRING_INVALID)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Adds the <see cref="ErrorConstants.ERROR_CODE4_INSTRUMENT_CONFIG_CORRUPTED"/>
    /// error to status file.
    /// </summary>
    /// <returns></returns>
    public static async Task AddInstrumentConfigCorruptedErrorAsync()
    {
        await StatusFileWritter.AddErrorAsync(ErrorConstants.ERROR_CODE4_INSTRUMENT_CONFIG_CORRUPTED, ErrorConstants.DESCRIPTION4_INSTRUMENT_CONFIG_CORRUPTED)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Adds the <see cref="ErrorConstants.ERROR_CODE4_APPLICATION_CANNOT_STARTED"/>
    /// error to status file.
    /// </summary>
    /// <returns></returns>
    public static async Task AddApplicationCannotStartedErrorAsync()
    {
        await StatusFileWritter.AddErrorAsync(ErrorConstants.ERROR_CODE4_APPLICATION_CANNOT_STARTED, ErrorConstants.DESCRIPTION4_APPLICATION_CANNOT_STARTED)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Adds the <see cref="ErrorConstants.ERROR_CODE4_APP_LOGS_UPLOAD_FAILURE"/>
    /// error to status file and set <see cref="HasAppLogsUploadError"/> property.
    /// </summary>
    /// <returns></returns>
    public static async Task AddAppLogsUploadErrorAsync()
    {
        await StatusFileWritter.AddErrorAsync(ErrorConstants.ERROR_CODE4_APP_LOGS_UPLOAD_FAILURE, ErrorConstants.DESCRIPTION4_APP_LOGS_UPLOAD_FAILURE)
            .ConfigureAwait(false);

        // Set once AddErrorAsync completes, whether or not the file write itself succeeded.
        HasAppLogsUploadError = true;
    }

    /// <summary>
    /// Adds the <see cref="ErrorConstants.ERROR_CODE4_FILES_UPLOAD_FAILURE"/>
    /// error to status file and set <see cref="HasFilesUploadError"/> property.
    /// </summary>
    /// <returns></returns>
    public static async Task AddFilesUploadErrorAsync()
    {
        await StatusFileWritter.AddErrorAsync(ErrorConstants.ERROR_CODE4_FILES_UPLOAD_FAILURE, ErrorConstants.DESCRIPTION4_FILES_UPLOAD_FAILURE)
            .ConfigureAwait(false);

        HasFilesUploadError = true;
    }

    /// <summary>
    /// Adds the <see cref="ErrorConstants.ERROR_CODE4_INSTRUMENT_CONFIG_NOT_EXIST"/>
    /// error to status file.
    /// </summary>
    /// <returns></returns>
    public static async Task AddInstrumentConfigNotExistErrorAsync()
    {
        await StatusFileWritter.AddErrorAsync(ErrorConstants.ERROR_CODE4_INSTRUMENT_CONFIG_NOT_EXIST, ErrorConstants.DESCRIPTION4_INSTRUMENT_CONFIG_NOT_EXIST)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Removes the error with <see cref="ErrorConstants.ERROR_CODE4_APP_LOGS_UPLOAD_FAILURE"/>
    /// and resets the property <see cref="HasAppLogsUploadError"/>.
    /// </summary>
    /// <returns></returns>
    public static async Task RemoveAppLogsUploadErrorAsync()
    {
        // Skips the status update when no upload error was recorded through
        // AddAppLogsUploadErrorAsync.
        if (HasAppLogsUploadError == false)
        {
            return;
        }

        await StatusFileWritter.RemoveErrorAsync(ErrorConstants.ERROR_CODE4_APP_LOGS_UPLOAD_FAILURE).ConfigureAwait(false);
        // Cleared only after the removal call completes.
        HasAppLogsUploadError = false;
    }

    /// <summary>
    /// Removes the error with <see cref="ErrorConstants.ERROR_CODE4_FILES_UPLOAD_FAILURE"/>
    /// and resets the property <see cref="HasFilesUploadError"/>.
    /// </summary>
    /// <returns></returns>
    public static async Task RemoveFilesUploadErrorAsync()
    {
        // Same guard as RemoveAppLogsUploadErrorAsync, for the files-upload error.
        if (HasFilesUploadError == false)
        {
            return;
        }

        await StatusFileWritter.RemoveErrorAsync(ErrorConstants.ERROR_CODE4_FILES_UPLOAD_FAILURE).ConfigureAwait(false);
        HasFilesUploadError = false;
    }
}
