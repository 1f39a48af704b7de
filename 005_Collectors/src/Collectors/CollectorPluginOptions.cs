/*
 * Bound from the collector section. System collectors load for any product, while product
 * collectors are keyed by product name.
 */
using System.Collections.Generic;

namespace MeldaLin.Connect.Collectors.Common
{
    public class CollectorPluginOptions
    {
        public List<CollectorOptions> SystemCollectors { get; set; } = new List<CollectorOptions>();

        public Dictionary<string, List<CollectorOptions>> ProductCollectors = new();
    }
}
