namespace MeldaLin.Connect.Collectors.Common
{
    public class TimedCollectorConfiguration
    {
        public string Name { get; set; }

        public string CollectionTimeFile { get; set; }

        /// <summary>
        /// Delay in milliseconds before the first tick. Zero fires immediately.
        /// </summary>
        public int DueTime { get; set; }

        /// <summary>
        /// Milliseconds. The default 3600000 is one hour.
        /// </summary>
        public int Interval { get; set; } = 3600000;

        /// <summary>
        /// An empty or blank Folder sends results to the reporter instead of to files.
        /// </summary>
        public string Folder { get; set; } = "%MELDALIN_CONNECT_TRANSFER%info";

        public bool ReportEmptyValue { get; set; } = true;

        /// <summary>
        /// This feature will stop collector if the data directory reach to specified size.
        /// </summary>

        public double MaxSpoolSizeInMb { get; set; } = 1000;
    }
}
