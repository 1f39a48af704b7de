namespace MeldaLin.Connect.Collectors.Common
{
    /// <summary>
    /// One collector entry. Class is resolved by type name, and inside Assamble when that is set.
    /// </summary>
    public class CollectorOptions
    {
        public string Name { get; set; }

        public string Class { get; set; }

        /// <summary>
        /// For example, MeldaLin.Connect.Collectors.Dynamic.Device.ProcessStatism.dll
        /// For system collector, this is null.
        /// </summary>
        public string Assamble { get; set; }
    }
}
