using System.Collections.Generic;

namespace MeldaLin.Connect.Collectors.Common
{
    /// <summary>
    /// This service using for monitor disk space used (use MaxSpoolSize configuration)
    /// </summary>

    public interface ICollectorFileService
    {
        IList<string> CollectorPaths { get; set; }

        void AddPath(string path);

        /// <summary>
        /// Total size in MB of all registered paths, rounded to two decimals.
        /// </summary>
        double GetCollectorDirectorySize();
    }
}
