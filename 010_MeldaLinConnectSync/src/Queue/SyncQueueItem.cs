using System;

namespace MeldaLin.Connect.Sync
{
    /// <summary>
    /// A file waiting in the upload queue of <see cref="SyncExecutive"/>. The rules are those of the queue
    /// <see cref="Entry"/>: due at the time it was added, plus the policy's delay for a changed file; the file name
    /// is matched ignoring case; <see cref="RetryCount"/> is the failed process count.
    /// </summary>
    internal class SyncQueueItem : Entry
    {
        /// <summary>
        /// False until SetPreserveFile is called. Until then SyncUploadSource uploads the file in
        /// place.
        /// </summary>
        private bool _preserveFile;
        private string _error;

        public SyncQueueItem(string file, string folder, ISyncFolderPolicy policy, DateTime time, AddToQueueReason reason)
            : base(file, folder, policy, time, reason)
        {
        }

        public string File => GetFileOrDirectoryName();

        public string Folder => GetFolder();

        public ISyncFolderPolicy Policy => GetSyncFolderPolicy();

        public AddToQueueReason AddingReason => GetAddReason();

        public DateTime AddedTime => GetAddedTime();

        /// <summary>
        /// Time is when processing started. DueTime is the earliest time the item may be processed.
        /// </summary>
        public DateTime Time => GetProcessingStartTime();

        public DateTime DueTime => GetProcessFromTime();

        public string Error => _error;

        /// <summary>
        /// Setting overwrites the failed process count; it does not add to it.
        /// </summary>
        public int RetryCount
        {
            get => GetFailedProcessCount();
            set => SetFailedProcessCount(value);
        }

        /// <summary>
        /// Whether the file is left in place and a copy of it is uploaded (see <see cref="SyncUploadSource"/>).
        /// </summary>
        public bool PreserveFile => _preserveFile;

        public bool Matches(string file) => HasFileName(file);

        public bool IsDue(DateTime now) => CanProcess(now);

        /// <summary>
        /// Adds a reason: once the file is seen changed, it stays a changed file.
        /// </summary>
        public void AddReason(AddToQueueReason reason) => SetAddReason(GetAddReason() | reason);

        public void SetTime(DateTime time) => SetProcessingStartTime(time);

        public void SetDueTime(DateTime time) => SetProcessFromTime(time);

        public void SetPreserveFile(bool preserveFile) => _preserveFile = preserveFile;

        /// <summary>
        /// Prepends, so the newest message comes first. Example: "B" and then "A" gives "AB". With
        /// no earlier error the result is just the message, because concatenating null adds
        /// nothing.
        /// </summary>
        public void AddErrorMessageBegin(string message) => _error = message + _error;
    }
}
