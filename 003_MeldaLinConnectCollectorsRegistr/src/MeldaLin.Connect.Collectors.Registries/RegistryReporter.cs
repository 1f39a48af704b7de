/*
 * Reporter contract receiving one registry item's name, path and JSON-encoded values.
 */
using MeldaLin.Connect.Collectors.Common;

namespace MeldaLin.Connect.Collectors.Registries;

public interface IRegistryReporter : IInfoReporter
{
    void ReportValues(string name, string path, string values);
}
