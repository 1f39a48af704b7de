/*
 * Binds a settable path and policy, opened asynchronously and closed synchronously.
 */
using System.Threading.Tasks;

namespace MeldaLin.Connect.Sync
{
    public interface ISyncFolderWatcher
    {
        string Path { get; set; }
        ISyncFolderPolicy Policy { get; set; }
        Task OpenAsync();
        void Close();
    }
}
