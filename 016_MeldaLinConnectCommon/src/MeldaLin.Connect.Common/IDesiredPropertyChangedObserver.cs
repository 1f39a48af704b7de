using System.Collections.Generic;
using System.Threading.Tasks;

namespace MeldaLin.Connect.Common;

/// <summary>
/// Specifies the contract for receiving the desired properties which handled by the observer.
/// </summary>
public interface IDesiredPropertyChangedObserver
{
    /// <summary>
    /// Gets all desired properties handled by the observer.
    /// </summary>
    IList<string> ObservedProperties { get; }

    /// <summary>
    /// Receives the changed desired property asynchronously.
    /// </summary>
    /// <param name="arg">The arguments of desired properties.</param>
    /// <returns></returns>
    Task OnPropertyChangedAsync(DesiredPropertyChangedArgs arg);
}
