/*
 * Pairs a full registry key path, starting with the hive name, with its output name.
 */
namespace MeldaLin.Connect.Collectors.Registries;

public class RegistryCollectorItem
{
    public string Path { get; set; } = default!;
    public string Name { get; set; } = default!;
}
