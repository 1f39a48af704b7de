/*
 * Holds one shared integer constant, KnownErrorCode, set to 10001.
 */
namespace MeldaLin.Connect.Sync
{
    internal static class SyncJobConstants
    {
        public const int KnownErrorCode = 10001;
    }
}
