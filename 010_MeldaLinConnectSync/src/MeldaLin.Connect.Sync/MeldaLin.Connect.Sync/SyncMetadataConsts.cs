/*
 * Lowercase key names for metadata dictionaries. For example, "ctime" and "mtime" hold the
 * creation and last write times.
 */
namespace MeldaLin.Connect.Sync.Constants
{
    public static class MetadataConsts
    {
        public const string KEY_SOURCE = "source";
        public const string KEY_FOLDER = "folder";
        public const string KEY_PREFIX = "prefix";
        public const string KEY_CREATION_TIME = "ctime";
        public const string KEY_LAST_WRITE_TIME = "mtime";
        public const string KEY_CATEGORY = "category";
        public const string KEY_INSTANCEID = "instanceid";
    }
}
