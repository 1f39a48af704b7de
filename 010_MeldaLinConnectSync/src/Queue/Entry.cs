/*
 * Holds the state of one queued file or directory: its name, containing folder, sync policy, why
 * it was queued, and timestamps plus a failure count that callers read and change through paired
 * getters and setters. The constructor seeds every timestamp from the added time and, for changed
 * files, pushes back the time the entry becomes eligible by the policy delay. CanProcess and
 * HasFileName let a caller find entries that are due and that match a name.
 */
using System;
using MeldaLin.Connect.Sync;

namespace MeldaLin.Connect.Sync
{
    internal class Entry
    {
        private readonly string _fileOrDirectoryName;
        private readonly string _folder;
        private readonly ISyncFolderPolicy _syncPolicy;
        private AddToQueueReason _reason;
        private DateTime _processingStartTime;
        private DateTime _processFromTime;
        private DateTime _addedTime;
        private int _failedProcessCount;
        private bool _taskId;
        public string GetFileOrDirectoryName()
        {
            return _fileOrDirectoryName;
        }

        public string GetFolder()
        {
            return _folder;
        }
        public ISyncFolderPolicy GetSyncFolderPolicy()
        {
            return _syncPolicy;
        }
        public AddToQueueReason GetAddReason()
        {
            return _reason;
        }
        public void SetAddReason(AddToQueueReason reason)
        {
            _reason = reason;
        }

        public DateTime GetProcessingStartTime()
        {
            return _processingStartTime;
        }
        public void SetProcessingStartTime(DateTime dateTime)
        {
            _processingStartTime = dateTime;
        }
        public DateTime GetProcessFromTime()
        {
            return _processFromTime;
        }
        public void SetProcessFromTime(DateTime dateTime)
        {
            _processFromTime = dateTime;
        }
        public DateTime GetAddedTime()
        {
            return _addedTime;
        }
        public void SetAddedTime(DateTime dateTime)
        {
            _addedTime = dateTime;
        }
        public int GetFailedProcessCount()
        {
            return _failedProcessCount;
        }
        public void SetFailedProcessCount(int failedProcessCount)
        {
            _failedProcessCount = failedProcessCount;
        }

        public bool GetTaskId()
        {
            return _taskId;
        }
        public void SetTaskId(bool taskId)
        {
            _taskId = taskId;
        }

        public Entry(string fileOrDirectoryName, string folder, ISyncFolderPolicy syncPolicy, DateTime addedTime, AddToQueueReason reason)
        {
            this._fileOrDirectoryName = fileOrDirectoryName;
            this._folder = folder;
            this._syncPolicy = syncPolicy;
            this.SetAddedTime(addedTime);
            this.SetProcessingStartTime(addedTime);
            this.SetProcessFromTime(addedTime);
            this.SetAddReason(reason);
            // Only a FileIsChanged reason is deferred, by the policy's Delay in milliseconds; for
            // example, added at 12:00:00.000 with Delay 500 gives a process-from time of
            // 12:00:00.500.
            if (reason == AddToQueueReason.FileIsChanged)
                this.SetProcessFromTime(GetProcessFromTime().AddMilliseconds(syncPolicy.Delay));
        }

        /// <summary>
        /// Ordinal, case-insensitive comparison, so "a.txt" matches "A.TXT" without
        /// culture-specific rules.
        /// </summary>
        public bool HasFileName(string fileOrDirectoryName)
        {
            return( string.Compare(GetFileOrDirectoryName(), fileOrDirectoryName, StringComparison.OrdinalIgnoreCase) == 0);
        }

        /// <summary>
        /// The bound is inclusive, so an entry is due exactly at its process-from time.
        /// </summary>
        public bool CanProcess(DateTime currentTime)
        {
            return (GetProcessFromTime() <= currentTime);
        }
    }
}
