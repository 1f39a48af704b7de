using System.Threading.Tasks;

namespace MeldaLin.Connect.Common.Monitoring;

/// <summary>
/// Defines the contract represents the collector information about queue status.
/// </summary>
public interface IQueueStatusCollector
{
    /// <summary>
    /// Gets the current queue status.
    /// </summary>
    /// <returns></returns>
    Task<string> CollectQueueStatusAsync();
}
