namespace MeldaLin.Connect.Common.IoT
{
    public interface IOSInfoService
    {
        OSInfo GetOSInfo();
    }

    /// <summary>
    /// The operating system of this machine, as the notification server reports it.
    /// </summary>
    public class OSInfo
    {
        public string? OSName { get; set; }
        public string? OSVersion { get; set; }
        public string? OSArchitecture { get; set; }
        public string? OSEdition { get; set; }
        public string? OSProductName { get; set; }
        public string? OSLicenseChannel { get; set; }
        public string? OSSerialNumber { get; set; }
        public string? OSLicenseStatus { get; set; }
        public string? OSInstallDate { get; set; }
        public string? OSVersionDetails { get; set; }
    }
}
