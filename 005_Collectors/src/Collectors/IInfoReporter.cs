namespace MeldaLin.Connect.Collectors.Common
{
    public interface IInfoReporter
    {
        ///<summary>
        /// Name: "Location-business-service", such as "Beijing-alarm-keybox"
        /// Value: Actual value
        /// </summary>
        void Report(string name, string value);
    }

    /// <summary>
    /// Holds the reporter used by collectors without a Folder. Reporter is null until
    /// SetInfoReporter is called.
    /// </summary>
    public interface IInfoReporterProvider
    {
        IInfoReporter Reporter { get; }
        void SetInfoReporter(IInfoReporter reporter);
    }
}
