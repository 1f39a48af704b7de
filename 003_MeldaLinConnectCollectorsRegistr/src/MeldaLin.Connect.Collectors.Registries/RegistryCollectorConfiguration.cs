/*
 * Collector settings listing the registry keys to read, each with its output name.
 */
using MeldaLin.Connect.Collectors.Common;
using System.Collections.Generic;

namespace MeldaLin.Connect.Collectors.Registries;

public class RegistryCollectorConfiguration : TimedCollectorConfiguration
{
    public List<RegistryCollectorItem> Paths { get; set; }
}
