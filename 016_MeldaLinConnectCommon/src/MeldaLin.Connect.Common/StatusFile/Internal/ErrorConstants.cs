/*
 * Pairs each status-file error code, 1001 to 1006, with the description written alongside it;
 * StatusFileUtils passes each pair to StatusFileWritter.AddErrorAsync.
 */
namespace MeldaLin.Connect.Common.StatusFile.Internal;

/// <summary>
/// RemoveErrorAsync matches on the code alone, so each code must stay distinct.
/// </summary>
internal static class ErrorConstants
{
    public const int ERROR_CODE4_IOT_HUB_CONNECTION_STRING_INVALID = 1001;
    public const string DESCRIPTION4_IOT_HUB_CONNECTION_STRING_INVALID
        = "Connection string for IoT Hub is invalid.";

    public const int ERROR_CODE4_INSTRUMENT_CONFIG_CORRUPTED = 1002;
    public const string DESCRIPTION4_INSTRUMENT_CONFIG_CORRUPTED
        = "Instrument configure file content is corrupted.";

    public const int ERROR_CODE4_APPLICATION_CANNOT_STARTED = 1003;
    public const string DESCRIPTION4_APPLICATION_CANNOT_STARTED
        = "The sync client application cannot be started.";

    /// <summary>
    /// StatusFileUtils tracks this code and 1006 with flags, and it skips their removal when no add
    /// came first.
    /// </summary>
    public const int ERROR_CODE4_APP_LOGS_UPLOAD_FAILURE = 1004;
    public const string DESCRIPTION4_APP_LOGS_UPLOAD_FAILURE
        = "Failed to upload the application log(s).";

    public const int ERROR_CODE4_INSTRUMENT_CONFIG_NOT_EXIST = 1005;
    public const string DESCRIPTION4_INSTRUMENT_CONFIG_NOT_EXIST
        = "Instrument configure file does not exist.";

    public const int ERROR_CODE4_FILES_UPLOAD_FAILURE = 1006;
    public const string DESCRIPTION4_FILES_UPLOAD_FAILURE
        = "Failed to upload the file(s).";
}
