using System.Reflection;
using miravex;

namespace Miravex.Tests;

/// <summary>
/// The rules the jobs rest on: version comparison, the assembly of a ranged download, the pruning of the download cache.
/// </summary>
[Collection("miravex")]
public class RuleTests
{
    private readonly MiravexEnvironment environment;

    public RuleTests(MiravexEnvironment environment)
    {
        this.environment = environment;
        // Each test starts from an empty download folder, so part or patch files left by an
        // earlier test can't be counted here.
        MiravexEnvironment.ClearDownloads();
    }

    [Theory]
    [InlineData("1.10.0.0", "1.9.0.0", true)]
    [InlineData("1.1.0.0", "1.1.0.0", false)]
    [InlineData("1.0.9.9", "1.1.0.0", false)]
    public void NewerVersion_ComparesNumerically(string latest, string current, bool upgrade)
    {
        // IsNeedToUpgrade is non-public and static, so it is reached by reflection and invoked
        // with a null target. Renaming it or changing its parameters makes GetMethod return null
        // and the test throw.
        var isNeedToUpgrade = typeof(UpdateIcon).GetMethod("IsNeedToUpgrade", BindingFlags.NonPublic | BindingFlags.Static);

        Assert.Equal(upgrade, (bool)isNeedToUpgrade.Invoke(null, new object[] { latest, current }));
    }

    [Fact]
    public async Task RangedDownload_JoinsTheSixteenPartsInOrder_KeepsThePackagesExtension_AndLeavesNoPartFiles()
    {
        using var run = new ProgramRun();
        var package = Path.Combine(MiravexEnvironment.PackageFolder, "Odd-1.0.0.0.bin");
        // 100,003 = 16 × 6,250 + 3, so the sixteen parts can't all be the same size, and the
        // remainder has to land in the joined file.
        var bytes = Enumerable.Range(0, 100_003).Select(i => (byte)(i * 7 % 251)).ToArray();   // not a multiple of 16
        File.WriteAllBytes(package, bytes);

        var file = await PatchFile.DownloadFileInParallel(environment.Server.Url + "packages/Odd-1.0.0.0.bin?sv=2024-01-01&sig=a%2Fb");

        Assert.Equal(bytes, File.ReadAllBytes(file));
        Assert.Equal(".bin", Path.GetExtension(file)); // a signed URL's query is no part of the file name
        // Part files are found in the temp folder by PartFilePrefix. Any left after the join fail
        // the test.
        Assert.Empty(Directory.GetFiles(Path.GetTempPath(), PatchFile.PartFilePrefix + "*"));
        File.Delete(package);
    }

    [Fact]
    public void DownloadCache_DropsOlderVersionsAndMissingFiles_AndStartupCleanupKeepsOnlyCachedPatches()
    {
        var older = NewPatch();
        var latest = NewPatch();
        var orphan = NewPatch();
        DownloadCache.AddOrUpdate("app-a", "1.9.0.0", older);
        DownloadCache.AddOrUpdate("app-a", "1.10.0.0", latest);
        // This path is never created, so PruneStaleEntries has to drop the entry.
        DownloadCache.AddOrUpdate("app-b", "1.0.0.0", Path.Combine(Path.GetTempPath(), "miravex_patch_gone.exe"));

        DownloadCache.RemoveOlderVersions("app-a", "1.10.0.0");
        DownloadCache.PruneStaleEntries();
        // Only latest is still cached here. The cleanup has to delete older and orphan, which was
        // never added to the cache.
        Program.CleanupOrphanedPatchFiles();

        Assert.Equal(new[] { latest }, DownloadCache.GetAllCachedFilePaths());
        Assert.True(DownloadCache.TryGetCachedFile("app-a", "1.10.0.0", out var cached) && cached == latest);
        Assert.False(File.Exists(older));
        Assert.False(File.Exists(orphan));
        Assert.True(File.Exists(latest));
    }

    private static string NewPatch()
    {
        // The PatchFilePrefix name is what lets the startup cleanup find these files in the temp
        // folder.
        var file = Path.Combine(Path.GetTempPath(), PatchFile.PatchFilePrefix + Path.GetRandomFileName() + ".exe");
        File.WriteAllText(file, "package");
        return file;
    }
}
