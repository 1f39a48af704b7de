using NotificationClient.Shared.Services;

namespace NotificationClient.Tests;

/// <summary>
/// The network mapper fetches enrollments/iothubUrl from the notification server and falls back to its cache.
/// </summary>
public class NetworkMapperTests
{
    /// <summary>
    /// The cache is under the temporary config folder that TestEnvironment sets, so deleting it
    /// touches no real configuration.
    /// </summary>
    private static readonly string CacheFile = Path.Combine(TestEnvironment.ConfigFolder, "networkmapper_cache.json");

    [Fact]
    public async Task NetworkMapper_FetchesAndCaches_ThenUsesTheCacheWhenTheServerIsDown()
    {
        const string hosts = """{"hosts":{"hub.devices.example":{"Category":"azure"}}}""";
        var service = new NetworkMapperService(Serilog.Core.Logger.None);
        using (var server = new LocalServer(path => path == "/enrollments/iothubUrl" ? (200, hosts) : (404, string.Empty)))
        {
            Environment.SetEnvironmentVariable("MELDALIN_CONNECT_NOTIFICATION_SERVER", server.Url);
            Assert.Contains("hub.devices.example", await service.GetNetworkMapperJsonAsync());
        }
        // This is read after the server is disposed, which shows the first fetch already wrote the
        // cache.
        var cached = File.ReadAllText(CacheFile);
        Assert.Contains("hub.devices.example", cached);

        // With the server gone, the async getter and the sync getter both return the cached text
        // unchanged.
        Assert.Equal(cached, await service.GetNetworkMapperJsonAsync());
        Assert.Equal(cached, service.GetNetworkMapperJson());
    }

    [Fact]
    public async Task NetworkMapper_WithoutCache_FailsOnAnErrorAnswer()
    {
        // With no cache, the 500 answer leaves nothing to fall back on, so both getters throw
        // FileNotFoundException.
        File.Delete(CacheFile);
        using var server = new LocalServer(_ => (500, "{}"));
        Environment.SetEnvironmentVariable("MELDALIN_CONNECT_NOTIFICATION_SERVER", server.Url);
        var service = new NetworkMapperService(Serilog.Core.Logger.None);

        await Assert.ThrowsAsync<FileNotFoundException>(service.GetNetworkMapperJsonAsync);
        Assert.Throws<FileNotFoundException>(service.GetNetworkMapperJson);
    }
}
