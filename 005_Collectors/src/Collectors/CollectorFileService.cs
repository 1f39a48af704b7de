/*
 * Keeps a list of collector data folders and reports their combined size in megabytes, which
 * TimedCollector compares with its spool limit. Folders are added through AddPath, and the size is
 * recomputed from disk on every call.
 */
using MeldaLin.Connect.Common.Utils;
using Microsoft.Extensions.Logging;

using System;
using System.Collections.Generic;
using System.IO;

namespace MeldaLin.Connect.Collectors.Common
{
    public class CollectorFileService : ICollectorFileService
    {
        public IList<string> CollectorPaths { get; set; } = new List<string>();

        private readonly ILogger<CollectorFileService> logger;

        public CollectorFileService(ILogger<CollectorFileService> logger)
        {
            this.logger = logger;
        }

        public void AddPath(string path)
        {
            // The same path string is stored only once, so a folder added twice is not counted
            // twice.
            if (CollectorPaths.Contains(path))
            {
                return;
            }

            CollectorPaths.Add(path);
        }

        public double GetCollectorDirectorySize()
        {
            long spoolSpace = 0;

            foreach (var collectorpath in CollectorPaths)
            {
                // A missing folder is logged and counts as zero instead of failing the whole sum.
                if (!Directory.Exists(collectorpath))
                {
                    logger.LogWarning($"Directory {collectorpath} does not exist.");
                    continue;
                }

                spoolSpace += DirectoryUtils.CalcDirectorySizeInBytes(collectorpath, true);
            }

            // For example, 5,767,168 bytes / 1,048,576 = 5.5 MB. The result is then rounded to two
            // decimals.
            var dirSizeMB = spoolSpace / 1048576.0;//to convert Byte to MB format dividedby 1048576(byte=1024 KB=1024x1024 MB=1048576)

            return Math.Round(dirSizeMB, 2);
        }
    }
}
