namespace MeldaLin.Connect.Data;

using System.Collections.Generic;
using System.Threading.Tasks;

/// <summary>Defines a data collector.</summary>
public interface IDataCollector
{
    /// <summary>Gets the data collector name.</summary>
    string Name { get; }

    /// <summary>Gets the list of tables to exclude when collecting data.</summary>
    IList<string> Exclude { get; }

    /// <summary>Gets the folder where the collected data is stored.</summary>
    string Folder { get; }

    /// <summary>Collects data and invokes an output handler upon completion.</summary>
    /// <returns>A <see cref="Task" /> that represents the asynchronous operation.</returns>
    Task<bool> CollectDataAsync();
}
