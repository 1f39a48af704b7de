/*
 * Writes a zip archive into a given stream, from a named file or from a supplied source stream.
 */
using System.IO;
using System.IO.Compression;

namespace MeldaLin.Connect.Sync
{
    public interface ISyncZipper
    {
        void CreateZipArchiveFromFile(Stream zipStream, string fileName);
        void CreateZipArchiveFromStream(Stream zipStream, string fileName, Stream sourceStream);
    }
}
