using System.Collections.Generic;

namespace MeldaLin.Connect.Common;

/// <summary>
/// Encapsulates the desired properties and their associated values.
/// </summary>
public class DesiredPropertyChangedArgs
{
    /// <summary>
    /// Created empty with each instance and has no setter, so callers fill it rather than replace
    /// it.
    /// </summary>
    public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();
}
