/*
 * Lets BaseCollector read a section from an accessor it resolved by runtime type.
 */
using Microsoft.Extensions.Configuration;

namespace MeldaLin.Connect.Collectors.Common
{
    public interface IConfigurationAccessor
    {
        IConfigurationSection Configuration { get; }
    }
}
