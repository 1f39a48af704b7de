namespace MeldaLin.Connect.Common;

/// <summary>
/// Defines a desired property changed event handling contract.
/// </summary>
public interface IDesiredPropertyChangedObservable
{
    /// <summary>
    /// Adds a desired property changed event observer.
    /// </summary>
    /// <param name="observer"></param>
    void AddDesiredPropertyChangedObserver(IDesiredPropertyChangedObserver observer);

    /// <summary>
    /// Removes a desired property changed event observer.
    /// </summary>
    /// <param name="observer"></param>
    void RemoveDesiredPropertyChangedObserver(IDesiredPropertyChangedObserver observer);
}
