using System.IO;

namespace MeldaLin.Connect.Common.Utils;

public static class DirectoryUtils
{
    public static long CalcDirectorySizeInBytes(this string sourceDirectory, bool recurse = true) => CalcDirectorySizeImpl(new DirectoryInfo(sourceDirectory), recurse);

    private static long CalcDirectorySizeImpl(DirectoryInfo directoryInfo, bool recurse = true)
    {
        long size = 0;

        // Add file sizes.
        FileInfo[] filesInfo = directoryInfo.GetFiles();
        foreach (FileInfo fileInfo in filesInfo)
        {
            System.Threading.Interlocked.Add(ref size, fileInfo.Length);
        }

        // Add subdirectory sizes.
        if (recurse)
        {
            var arrDirs = directoryInfo.GetDirectories("*.*", SearchOption.TopDirectoryOnly);

            System.Threading.Tasks.Parallel.For<long>(0, arrDirs.Length, () => 0, (i, loop, subtotal) =>
            {
                if ((arrDirs[i].Attributes & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint)
                {
                    return 0;
                }

                subtotal += CalcDirectorySizeImpl(arrDirs[i]);
                return subtotal;
            },
             (x) => System.Threading.Interlocked.Add(ref size, x)
              );
        }

        return size;
    }
}
