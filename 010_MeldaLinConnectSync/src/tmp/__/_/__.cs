using MeldaLin.Connect.Common;
using System;
using System.IO;

namespace 읳
{
    class TemporaryFileCopy : IDisposable
    {
        private readonly 잋 _item;
        private string _tempPath;

        public TemporaryFileCopy(잋 item)
        {
            this._item = item
                ?? throw new ArgumentNullException(nameof(item));
        }

        public void Dispose()
        {
            if (!this._item.으())
            {
                return;
            }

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

        public string GetFilePath()
        {
            if (!this._item.으())
            {
                return this._item.읳();
            }

            if (this._tempPath != null)
            {
                return this._tempPath;
            }

            using (new Stopwatch())
            {
                this._tempPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
                File.Copy(this._item.읳(), this._tempPath);
                return this._tempPath;
            }
        }
    }
}
