namespace MeldaLin.Connect.Data;

/// <summary>Defines a data collector factory interface.</summary>
public interface IDataCollectorFactory
{
    /// <summary>
    /// Creates a new <see cref="IDataCollector" />.
    /// </summary>
    /// <param name="oblerelConnectId">The HDMetadata OblerelConnectId to use.</param>
    /// <param name="product">The HDMetadata Product to use.</param>
    /// <param name="configurationPath">The configuration path to data collector.</param>
    /// <returns> An <see cref="IDataCollector" />.</returns>
    IDataCollector Create(string oblerelConnectId, string product, string configurationPath);
}
