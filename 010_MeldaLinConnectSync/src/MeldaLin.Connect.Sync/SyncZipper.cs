/*
 * Packs a single file or stream into a one-entry zip archive written to the caller's stream. Both
 * public methods go through CreateZipArchive. That method checks its arguments, names the entry by
 * the file name without directories, applies CompressionLevel when it is set, copies the source
 * in, and rewinds both streams.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace MeldaLin.Connect.Sync
{
    public class SyncZipper :ISyncZipper
    {
        public CompressionLevel? CompressionLevel { get; set; }

        public void CreateZipArchiveFromFile(Stream zipStream, string fileName)
        {
            using (Stream sourceStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                var lastAccessTime = File.GetLastWriteTime(fileName);
                // Zip entries store DOS timestamps, and ZipArchiveEntry.LastWriteTime rejects
                // years outside 1980 to 2107. A write time in 1601 therefore falls back to 1 Jan
                // 1980.
                if (lastAccessTime.Year < 1980 || lastAccessTime.Year > 2107)
                {
                    lastAccessTime = new DateTime(1980, 1, 1, 0, 0, 0);
                }
                CreateZipArchive(zipStream, fileName, sourceStream, lastAccessTime);

            }
        }

        public void CreateZipArchiveFromStream(Stream zipStream, string fileName, Stream sourceStream)
        {
            CreateZipArchive(zipStream, fileName, sourceStream);
        }
        private void CreateZipArchive(Stream zipStream, string fileName, Stream sourceStream, DateTimeOffset? lastWriteTime = null)
        {
            if (zipStream == null)
                throw new ArgumentNullException("zipStream");
            if (fileName == null)
                throw new ArgumentNullException("fileName");
            if (sourceStream == null)
                throw new ArgumentNullException("sourceStream");

            var fn = Path.GetFileName(fileName);
            // With leaveOpen set to true, zipStream stays usable after the archive is disposed,
            // which is what writes the archive's central directory.
            using (var zip = new ZipArchive(zipStream, ZipArchiveMode.Create, true))
            {
                var entry = CompressionLevel.HasValue ? zip.CreateEntry(fn, CompressionLevel.Value) : zip.CreateEntry(fn);
                if (lastWriteTime != null)
                {
                    entry.LastWriteTime = lastWriteTime.Value;
                }
                using (var destinationStream = entry.Open())
                {
                    // Copying starts at sourceStream's current position, so only the rest of an
                    // unrewound stream is zipped.
                    sourceStream.CopyTo(destinationStream);
                }
            }
            // Both streams must be seekable here, or the assignment throws.
            sourceStream.Position = 0;
            zipStream.Position = 0;
        }
    }
}
