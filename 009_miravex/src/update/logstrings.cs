/*
 * Keeps the updater's log message templates as compile-time string constants, most with
 * composite-format placeholders such as {0} that callers fill with arguments in index order.
 */
namespace miravex
{
    internal static class LogStrings
    {
        public const string LOG_START = "Start";

        /// <summary>
        /// The $ prefix without interpolation holes keeps these strings constant, and each doubled
        /// brace becomes one literal brace, so the stored text contains a {0} placeholder for later
        /// formatting rather than an interpolated value.
        /// </summary>
        public const string LOG_DOWNLOADING_FROM = $"Downloading new version from '{{0}}'.";
        public const string LOG_DOWNLOADED_TO = $"New version downloaded to '{{0}}'.";

        /// <summary>
        /// Arguments go in order, key then error; passing fewer than two to string.Format throws
        /// FormatException.
        /// </summary>
        public const string LOG_FAILED_TO_GET_REGISTRY_VALUE = $"Failed to get registry value. Key:{{0}}, Error: {{1}}.";
        public const string LOG_FAILED_VERSION_CHECK = $"Failed to check for the latest version : '{{0}}'.";
        public const string LOG_FAILED_TO_GET_COMPONENT_CONFIG = $"Failed to get components configuration. Error: {{0}}.";
        public const string LOG_FAILED_TO_GET_COMPONENT_VERSION = $"Failed to get component version. Error: '{{0}}'.";
        public const string LOG_FAILED_TO_CONFIGURE = $"Failed to configure scheduled task: {{0}}.";
        /// <summary>
        /// {0} is the installer and {1} the error text.
        /// </summary>
        public const string LOG_FAILED_TO_DELETE = $"Failed to delete upgrade installer {{0}} : {{1}}.";
        public const string LOG_FAILED_TO_LAUNCH = $"Failed to launch update process : {{0}}.";
        public const string LOG_FAILED_TO_DOWNLOAD = $"Failed to download update : {{0}}.";
        public const string LOG_FAILED = "failed";

        public const string LOG_FATAL_ERROR = $"Fatal Error : {{0}}.";
        public const string LOG_ERROR = $"Error : {{0}}.";

        public const string LOG_CURRENT_VERSION = $"Current version is '{{0}}'.";
        public const string LOG_LATEST_VERSION = $"Latest version is '{{0}}'.";

        /// <summary>
        /// The o specifier gives a DateTime or DateTimeOffset argument the round-trip ISO 8601
        /// pattern, with date, T separator, time to fractional seconds and offset or zone marker.
        /// </summary>
        public const string LOG_LAST_UPGRADED_ON = $"Last upgraded on {{0:o}}.";
        public const string LOG_LAST_UPGRADE = $"Last upgrade {{0}}";

        public const string LOG_TRANSFER_SETTINGS = $"Transfer settings from previous version.";
        public const string LOG_DELETE_INSTALLER = $"Delete upgrade installer {{0}}.";
        public const string LOG_NO_UPDATE = $"No update necessary";
        public const string LOG_SUCCEEDED = $"succeeded";

        public const string LOG_CONFIGURE_TASK = $"Configure scheduled task to restart tray application.";

        /// <summary>
        /// The expected hash comes first and the found hash second, so swapping the arguments
        /// inverts the message.
        /// </summary>
        public const string LOG_HASH_MISMATCH = $"Download hash mismatch : expected '{{0}}' : found '{{1}}'.";
        public const string LOG_VALUE_CANNOT_BE_EMPTY = $"Value cannot be null or white space.";

        public const string LOG_QUIT = $"Quit";
        public const string LOG_EXIT = $"Exit";

        public const string LOG_CHECK_FOR_UPDATES = $"Check for updates.";
        public const string LOG_UPDATE_CHECK = $"Update check took {{0}} ms.";
        /// <summary>
        /// {0} names the interval and {1} gives its value.
        /// </summary>
        public const string LOG_TIME_INTERVAL_IS = $"{{0}} time interval is {{1}}.";

        public const string LOG_INSTALL_UPDATE = $"Install Update.";
        public const string LOG_UPDATE = $"Update";
        public const string LOG_UPDATE_AVAILABLE = $"Update Available.";
        public const string LOG_UPDATE_ACTIVE = $"Active.";

        /// <summary>
        /// Plain strings with single braces hold the same {0} placeholders as the $ forms with
        /// doubled braces.
        /// </summary>
        public const string LOG_NO_LANGUAGE_PACK = "There is no language pack is found for language ID: {0}.";
        public const string LOG_SET_LANGUAGE = "Set language to: {0}.";
        public const string LOG_INSTALLED_LANGUAGE_ID = "Installed language ID: {0}.";
        public const string LOG_ERR_LOAD_INSTALLED_LANGUAGE = "There is an error occurred while getting installed language. Error: {0}.";

        /// <summary>
        /// Five arguments: part index, part count, first byte, last byte, total; 1, 4, 0, 1023,
        /// 1024 gives "Part 1/4: Download started (bytes 0-1023, 1024 bytes total)."
        /// </summary>
        public const string LOG_PART_DOWNLOAD_STARTED = $"Part {{0}}/{{1}}: Download started (bytes {{2}}-{{3}}, {{4}} bytes total).";
        public const string LOG_PART_DOWNLOAD_PROGRESS = $"Part {{0}}/{{1}}: Progress — {{2}}/{{3}} bytes downloaded.";
        public const string LOG_PART_DOWNLOAD_COMPLETE = $"Part {{0}}/{{1}}: Download complete ({{2}} bytes).";

        public const string LOG_CALLING_URL = "Calling URL: {0}";
        public const string LOG_BLOB_DOWNLOAD_ATTEMPT = "Attempting direct blob download: {0}";
        public const string LOG_BLOB_DOWNLOAD_SUCCEEDED = "Direct blob download verified successfully.";
        /// <summary>
        /// The first two arguments fill the parenthesis and {2} is the function URL used as the
        /// fallback.
        /// </summary>
        public const string LOG_BLOB_DOWNLOAD_FALLBACK = "Direct blob download failed ({0}: {1}), falling back to function URL: {2}";
    }
}
