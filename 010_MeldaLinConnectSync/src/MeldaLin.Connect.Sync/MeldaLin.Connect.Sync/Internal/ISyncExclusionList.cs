/*
 * Collects filename patterns through Add and tests names with IsExcluded.
 */
namespace MeldaLin.Connect.Sync
{
    public interface ISyncExclusionList
    {
        void Add(string pattern);
        bool IsExcluded(string filename);
    }
}
