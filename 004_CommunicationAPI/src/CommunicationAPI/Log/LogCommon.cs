using CommunicationAPI.Errors;

namespace CommunicationAPI.Log
{
    /// <summary>
    /// Log text of an instrument error.
    /// </summary>
    internal static class LogCommon
    {
        /// <summary>
        /// For the file log: display code, full code and description.
        /// </summary>
        public static string GenerateErrorLogString(InstrumentError error)
        {
            return string.Format("{0} (0x{1:X8}) {2}", error.DisplayErrorCode, error.FullCode, error.Description);
        }

        /// <summary>
        /// For the system log: display code and description.
        /// </summary>
        public static string GenerateErrorSystemLogString(InstrumentError error)
        {
            return string.Format("{0} {1}", error.DisplayErrorCode, error.Description);
        }
    }
}
