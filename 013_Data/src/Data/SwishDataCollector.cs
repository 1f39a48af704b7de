namespace MeldaLin.Connect.Data;

using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>Provides an implementation of the <see cref="SqliteDataCollector" /> class for the Swish data source.</summary>
public class SwishDataCollector : SqliteDataCollector
{
    private readonly IHttpClientFactory clientFactory;

    /// <summary>Initializes a new instance of the <see cref="SwishDataCollector" /> class.</summary>
    /// <param name="configuration">The configuration for this collector.</param>
    /// <param name="logger">The logger for this collector.</param>
    /// <param name="clientFactory">The HttpClient factory.</param>
    public SwishDataCollector(IConfiguration configuration, ILogger logger, IHttpClientFactory clientFactory)
        : base(configuration, logger)
    {
        // The constructor requires a client factory because every query is sent over HTTP.
        this.clientFactory = clientFactory ?? throw new ArgumentNullException(nameof(clientFactory));
    }

    /// <inheritdoc />
    protected override Task BeginCollectingDataAsync()
    {
        // Each query is a separate HTTP request, so there is nothing to open here.
        return Task.CompletedTask;
    }

    /// <inheritdoc />
    protected override Task EndCollectingDataAsync()
    {
        // There is nothing to release, because each response is disposed inside SelectDataAsync.
        return Task.CompletedTask;
    }

    /// <inheritdoc />
    protected override async Task<JObject> SelectDataAsync(string query)
    {
        using var response = await this.PostQueryAsync(query).ConfigureAwait(false);
        // A non-success status throws, which ends the whole collection. GetScalarAsync is the
        // exception, since it catches the error and returns its default.
        response.EnsureSuccessStatusCode();

        await using var content = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
        using var textReader = new StreamReader(content);
        using var jsonTextReader = new JsonTextReader(textReader);
        return await JObject.LoadAsync(jsonTextReader).ConfigureAwait(false);
    }

    /// <summary>Performs an HTTP POST request using the specified query on the Swish database.</summary>
    /// <param name="query">The SELECT query.</param>
    /// <returns>An HTTPResponse.</returns>
    private Task<HttpResponseMessage> PostQueryAsync(string query)
    {
        var client = this.clientFactory.CreateClient();
        // The query travels in the URL, and the POST body is empty.
        return client.PostAsync(this.QueryUrl(query), null);
    }

    /// <summary>Builds the correct URL for an query.</summary>
    /// <param name="query">The SELECT query.</param>
    /// <returns>The URL.</returns>
    private Uri QueryUrl(string query)
    {
        // Source is used as a plain prefix, and no separator is added. It must already end where
        // the encoded query belongs. Spaces encode as '+'.
        return new Uri($"{this.Source}{HttpUtility.UrlEncode(query)}");
    }
}
