/*
 * Holds the per-folder settings that decide how a watched folder's files are treated, filled
 * either through the setters or by Configure from a configuration section. Configure reads each
 * setting by its property name and hands the Exclude subsection to the exclusion list. That list
 * is created once in the constructor and exposed as the same instance.
 */
using MeldaLin.Connect.Common;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace MeldaLin.Connect.Sync
{
    public class SyncFolderPolicy : ISyncFolderPolicy
    {
        private readonly SyncExclusionList _exclude;
        private bool _createIfMissing;
        private bool _ignoreSubdirectories;
        private bool _preserveFilesAfterUpload;
        private bool _renameFilesWithHash;
        private bool _flatten;
        private int _delay;
        private string _prefix;
        private bool _includeEmptyFiles;
        private long _fileSizeLimit;
        private string _storageAccessTier;
        private string _hashFolder;
        /// <summary>
        /// Starts true, so a policy that is never configured zips; Configure also falls back to
        /// true when the Zip key is missing.
        /// </summary>
        private bool _zip = true;
        private string _category;

        public SyncFolderPolicy(ILogger logger)
        {
            _exclude = new SyncExclusionList(logger);
        }

        public bool CreateIfMissing
        {
            get => _createIfMissing;
            set => _createIfMissing = value;
        }

        public bool IgnoreSubdirectories
        {
            get => _ignoreSubdirectories;
            set => _ignoreSubdirectories = value;
        }

        public bool PreserveFilesAfterUpload
        {
            get => _preserveFilesAfterUpload;
            set => _preserveFilesAfterUpload = value;
        }

        public bool RenameFilesWithHash
        {
            get => _renameFilesWithHash;
            set => _renameFilesWithHash = value;
        }

        public bool Flatten
        {
            get => _flatten;
            set => _flatten = value;
        }

        public int Delay
        {
            get => _delay;
            set => _delay = value;
        }

        public string Prefix
        {
            get => _prefix;
            set => _prefix = value;
        }

        /// <summary>
        /// No setter: the list object is fixed, and Configure fills it from the Exclude section.
        /// </summary>
        public ISyncExclusionList Exclude => _exclude;

        public bool IncludeEmptyFiles
        {
            get => _includeEmptyFiles;
            set => _includeEmptyFiles = value;
        }

        public long FileSizeLimit
        {
            get => _fileSizeLimit;
            set => _fileSizeLimit = value;
        }

        public string StorageAccessTier
        {
            get => _storageAccessTier;
            set => _storageAccessTier = value;
        }

        public string HashFolder
        {
            get => _hashFolder;
            set => _hashFolder = value;
        }

        public bool Zip
        {
            get => _zip;
            set => _zip = value;
        }

        public string Category
        {
            get => _category;
            set => _category = value;
        }

        /// <summary>
        /// A null configuration returns the policy unchanged. Otherwise every setting is
        /// overwritten, so a key absent from the section resets it to the type's default (false, 0
        /// or null) or to the fallback given below, not to its earlier value.
        /// </summary>
        public SyncFolderPolicy Configure(IConfiguration configuration)
        {
            if (configuration == null)
            {
                return this;
            }

            CreateIfMissing = configuration.GetValue<bool>(nameof(CreateIfMissing));
            IgnoreSubdirectories = configuration.GetValue<bool>(nameof(IgnoreSubdirectories));
            PreserveFilesAfterUpload = configuration.GetValue<bool>(nameof(PreserveFilesAfterUpload));
            RenameFilesWithHash = configuration.GetValue<bool>(nameof(RenameFilesWithHash));
            Flatten = configuration.GetValue<bool>(nameof(Flatten));
            Delay = configuration.GetValue<int>(nameof(Delay));
            Prefix = CommonUtils.ExpandVariables(configuration.GetValue<string>(nameof(Prefix)), false);
            _exclude.Configure(configuration.GetSection("Exclude"));
            IncludeEmptyFiles = configuration.GetValue<bool>(nameof(IncludeEmptyFiles));
            // Read as int and widened to long, so only limits within the int range can come from
            // configuration; a missing key gives 0.
            FileSizeLimit = configuration.GetValue<int>(nameof(FileSizeLimit));
            // Missing keys fall back to "cool" for the access tier here and to an empty string
            // rather than null for HashFolder below.
            StorageAccessTier = configuration.GetValue<string>(nameof(StorageAccessTier), "cool");
            HashFolder = configuration.GetValue<string>(nameof(HashFolder), string.Empty);
            Zip = configuration.GetValue<bool>(nameof(Zip), true);
            Category = configuration.GetValue<string>(nameof(Category));
            return this;
        }
    }
}
