/*
 * Gives the upload the path of the file to read. When the queue item's PreserveFile is false, the
 * item's own path is returned as it stands. When it is true, the file is first copied once to a
 * GUID-named file in the temp folder, and that copy's path is cached for later reads. Dispose
 * deletes the copy and swallows any error.
 */
using MeldaLin.Connect.Common;
using System;
using System.IO;

namespace MeldaLin.Connect.Sync
{
    class SyncUploadSource : IDisposable
    {
        private readonly SyncQueueItem _item;
        private string _tempPath;

        public SyncUploadSource(SyncQueueItem item)
        {
            this._item = item
                ?? throw new ArgumentNullException(nameof(item));
        }

        public void Dispose()
        {
            if (!this._item.PreserveFile)
            {
                return;
            }

            // Nothing to delete when Filename was never read, because no copy was made.
            if (this._tempPath == null)
            {
                return;
            }

            try
            {
                File.Delete(this._tempPath);
            }
            catch (Exception)
            {
            }
        }

        public string Filename
        {
            get
            {
                if (!this._item.PreserveFile)
                {
                    return this._item.File;
                }

                if (this._tempPath != null)
                {
                    return this._tempPath;
                }

                using (new Stopwatch())
                {
                    this._tempPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
                    File.Copy(this._item.File, this._tempPath);
                    return this._tempPath;
                }
            }
        }
    }
}
