/*
 * Read-only per-folder settings: switches for creation, subdirectories, keeping files, hashing,
 * flattening and zipping. It also holds a delay, name prefix, exclusions, empty-file and size
 * limits, storage tier, hash folder and category.
 */
namespace MeldaLin.Connect.Sync
{
    public interface ISyncFolderPolicy
    {
        bool CreateIfMissing { get; }
        bool IgnoreSubdirectories { get; }
        bool PreserveFilesAfterUpload { get; }
        bool RenameFilesWithHash { get; }
        bool Flatten { get; }
        int Delay { get; }
        string Prefix { get; }
        ISyncExclusionList Exclude { get; }
        bool IncludeEmptyFiles { get; }
        long FileSizeLimit { get; }
        string StorageAccessTier { get; }       // Blob storage access tier
        string HashFolder { get; }
        bool Zip { get; }
        string Category { get; }
    }
}
