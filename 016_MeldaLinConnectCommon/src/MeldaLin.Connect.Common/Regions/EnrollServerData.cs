namespace MeldaLin.Connect.Common.Regions
{
    /// <summary>
    /// An enrollment server of a country, for one environment.
    /// </summary>
    internal class EnrollServerData
    {
        public string Env { get; set; } = string.Empty;

        public string ServerUrl { get; set; } = string.Empty;
    }
}
