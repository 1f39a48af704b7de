namespace MeldaLin.Connect.Data;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using MeldaLin.Connect.Common;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// Provides a skeletal implementation of the <see cref="IDataCollector" /> interface
/// for the SqliteData data source type.
/// </summary>
public abstract class SqliteDataCollector : IDataCollector
{
    /// <summary>The default number of rows to select per table.</summary>
    public const int DefaultLimit = 5000;

    /// <summary>The default instance identifier.</summary>
    public const string DefaultInstance = "00000000-0000-0000-0000-000000000000";
    
    /// <summary>Identifies the data source tables.</summary>
    private const string TablesQuery = """
                                       SELECT [name]
                                       FROM   [sqlite_master]
                                       WHERE  [type] = 'table'
                                       """;

    /// <summary>Identifies the columns of a table.</summary>
    private const string ColumnsQuery = """
                                        SELECT    [name], [type], [pk]
                                        FROM      pragma_table_info('{0}')
                                        ORDER BY  [pk] DESC, [cid]
                                        """;

    /// <summary>Collects the rows of a table.</summary>
    private const string CollectDataQuery = """
                                            SELECT    {0}
                                            FROM      [{1}]
                                            WHERE     [{2}] > {3}
                                            ORDER BY  [{4}]{5}
                                            """;

    /// <summary>
    /// Checks that exactly one row still has the saved threshold as its key. Placeholders are the
    /// columns, the table, the key and the threshold.
    /// </summary>
    private const string CollectDataQueryConfirm = """
                                                   SELECT    {0}
                                                   FROM      [{1}]
                                                   WHERE     [{2}] = {3}
                                                   """;

    /// <summary>Identifier for the if the table is a rowid table.</summary>
    private const string RowidColumn = "rowid";

    /// <summary>The directory which contains the cached state of the data collectors.</summary>
    private const string StateDirectory = "state";
    
    /// <summary>The name of the table which contains the protocol version.</summary>
    private const string VersionTableName = "version";
    
    /// <summary>The version string for the current application.</summary>
    private readonly string version;

    /// <summary>The list of tables to exclude from data collection.</summary>
    private readonly List<string> exclude;

    /// <summary>The instrument instance identifier.</summary>
    private string instance;

    /// <summary>The cached list of tables to process.</summary>
    private List<DataTable> tables;

    /// <summary>
    /// Initializes a new instance of the <see cref="SqliteDataCollector" /> class.
    /// </summary>
    /// <param name="configuration">The configuration for this collector.</param>
    /// <param name="logger">The logger for this collector.</param>
    protected SqliteDataCollector(IConfiguration configuration, ILogger logger)
    {
        this.Configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        this.Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        this.Limit = DefaultLimit;
        this.exclude = [];
        // This is null when there is no entry assembly or version, and is then written as null
        // into the output.
        this.version = Assembly.GetEntryAssembly()?.GetName().Version?.ToString();
    }

    /// <summary>
    /// Gets or sets a value indicating whether to check data collection queries.
    /// </summary>
    public bool CheckCollectDataQuery { get; set; } = true;

    /// <inheritdoc />
    public string Name { get; set; }

    /// <inheritdoc />
    public string Folder { get; set; }

    /// <summary>Gets or sets the database connection string.</summary>
    public string Source { get; set; }
    
    /// <inheritdoc />
    public string Instance { get; set; }

    /// <inheritdoc />
    public IList<string> Exclude => this.exclude;

    /// <inheritdoc />
    public int Limit { get; set; }

    /// <inheritdoc />
    public string OblerelConnectId { get; set; }

    /// <inheritdoc />
    public string Product { get; set; }
    
    /// <inheritdoc />
    public string ConfigurationPath { get; set; }
    
    /// <summary>Gets the configuration.</summary>
    protected IConfiguration Configuration { get; }

    /// <summary>Gets the logger for this collector.</summary>
    protected ILogger Logger { get; }
    
    /// <inheritdoc />
    public async Task<bool> CollectDataAsync()
    {
        // These checks run before the try block, so a missing setting throws without calling
        // BeginCollectingDataAsync or EndCollectingDataAsync.
        if (string.IsNullOrEmpty(this.Name))
        {
            throw new InvalidOperationException("Name is not set.");
        }

        if (string.IsNullOrEmpty(this.Source))
        {
            throw new InvalidOperationException("Data source is not set.");
        }

        if (string.IsNullOrEmpty(this.Instance))
        {
            throw new InvalidOperationException("Instance identifier query is not set.");
        }

        if (string.IsNullOrEmpty(this.Folder))
        {
            throw new InvalidOperationException("Output folder is not set.");
        }

        try
        {
            using var stopwatch = new Stopwatch();

            await this.BeginCollectingDataAsync().ConfigureAwait(false);

            // A failed or empty instance query falls back to DefaultInstance instead of throwing.
            var instanceId = await this.GetScalarAsync<string>(this.Instance, DefaultInstance).ConfigureAwait(false);
            this.Logger.LogDebug("Data source {Name} instance identifier : {InstanceId}", this.Name, instanceId);

            // Must run before the loop, because it builds this.tables and restores thresholds.
            await this.InitializeDataCollectorAsync(instanceId).ConfigureAwait(false);

            var more = false;
            long rows = 0;
            var data = new JObject();
            foreach (var table in this.tables)
            {
                if (this.IsExcluded(table.Name))
                {
                    continue;
                }

                // The version table always starts from 0, so all its rows are collected on every
                // run rather than only new ones.
                if (string.Equals(table.Name, VersionTableName, StringComparison.OrdinalIgnoreCase))
                {
                    table.Threshold = 0;
                }

                var result = new DataResult();
                await this.CollectDataTableAsync(table, result).ConfigureAwait(false);
                // Tables with no new rows are left out of the output entirely.
                if (result.Data is null || result.Rows == 0)
                {
                    continue;
                }

                data.Add(result.Name!, result.Data);
                // One table hitting its limit is enough to report that more data remains.
                more |= result.More;
                rows += result.Rows;
            }

            this.Logger.LogDebug("Data collection from {Name} took {Elapsed} ms.", this.Name, stopwatch.Elapsed.TotalMilliseconds);

            // With nothing collected, no file is written and the state is not saved.
            if (data.Count == 0)
            {
                return false;
            }

            var json = new JObject
            {
                { "oblerelconnectid", this.OblerelConnectId},
                { "product", this.Product },
                { VersionTableName, this.version },
                { "time", stopwatch.Start },
                { "duration", stopwatch.Elapsed },
                { "instance", instance },
                { "more", more },
                { "rows", rows },
                { "data", data },
            };

            // Data is saved before state. If saving the data throws, the state file keeps the old
            // thresholds, which LoadSettings restores next run, so those rows are collected again
            // rather than skipped.
            this.SaveCollectedData(json);
            this.SaveSettings();

            // True tells the caller at least one table has rows left beyond this batch.
            return more;
        }
        finally
        {
            // Runs on success and on any exception raised after validation.
            await this.EndCollectingDataAsync().ConfigureAwait(false);
        }
    }

    /// <inheritdoc />
    public virtual IDataCollector Configure()
    {
        // Keys missing from the section keep their current values. Present ones replace them after
        // variable expansion.
        var section = this.Configuration.GetSection(this.ConfigurationPath);
        this.Name = CommonUtils.ExpandVariables(section.GetValue("Name", this.Name), false);
        this.Source = CommonUtils.ExpandVariables(section.GetValue("Source", this.Source), false);
        this.Instance = CommonUtils.ExpandVariables(section.GetValue("Instance", this.Instance), false);
        this.Limit = section.GetValue("Limit", this.Limit);
        this.Folder = CommonUtils.ExpandVariables(section.GetValue("Folder", this.Folder), false);

        var exclude = section.GetSection("Exclude");
        foreach (var (_, value) in exclude.AsEnumerable(true))
        {
            var table = CommonUtils.ExpandVariables(value, false);
            // Empty names and case-insensitive duplicates are not added, so repeated calls do not
            // grow the list.
            if (!this.IsExcluded(table))
            {
                this.Exclude.Add(table);
            }
        }

        return this;
    }

    /// <summary>Serializes a <see cref="JToken" /> to file.</summary>
    /// <param name="json">The <see cref="JToken" /> to save.</param>
    /// <param name="filename">The name of the file to create.</param>
    private static void SaveJson(JToken json, string filename)
    {
        // CreateText overwrites any existing file. The output is written compact, with no
        // indentation.
        using var file = File.CreateText(filename);
        using var writer = new JsonTextWriter(file)
        {
            Formatting = Formatting.None
        };
        json.WriteTo(writer);
    }

    /// <summary>Initializes the <see cref="DataCollector" />.</summary>
    /// <param name="instanceId">The instrument instance identifier.</param>
    /// <returns>A <see cref="Task" /> that represents the asynchronous operation.</returns>
    private async Task InitializeDataCollectorAsync(string instanceId)
    {
        this.Logger.LogDebug("Initialize data collector : {Name}", this.Name);
        using var stopwatch = new Stopwatch();

        // The table list is rebuilt only on the first run or when the instrument identifier
        // changes. New tables start with threshold 0.
        if (this.instance is null || this.instance != instanceId)
        {
            var tables = new List<DataTable>();
            var tablesQueryResults = await this.SelectDataRowsAsync(TablesQuery).ConfigureAwait(false);
            foreach (var item in tablesQueryResults)
            {
                // The first column of each row is the table name. A null name throws.
                var name = (item[0] ?? throw new InvalidOperationException()).Value<string>();
                await this.InitializeDataCollectorTableAsync(tables, name).ConfigureAwait(false);
            }

            // Tables and instance are replaced together only after every table is inspected. A
            // failure midway keeps the previous cache.
            this.tables = tables;
            this.instance = instanceId;
        }

        // Must follow the instance assignment, because saved thresholds are accepted only when
        // their instance matches this.instance.
        this.LoadSettings();
        this.Logger.LogDebug("  Data collector initialization took {Elapsed} ms : {Name}", stopwatch.Elapsed.TotalMilliseconds, this.Name);
    }

    /// <summary>Initializes a <see cref="DataCollector" /> <see cref="DataTable" />.</summary>
    /// <param name="configuration">The collection of tables.</param>
    /// <param name="table">The name of the table to initialize.</param>
    /// <returns>A <see cref="Task" /> that represents the asynchronous operation.</returns>
    private async Task InitializeDataCollectorTableAsync(ICollection<DataTable> configuration, string table)
    {
        // The name sits inside a quoted SQL string, so single quotes are doubled. For example, o'x
        // becomes o''x.
        var columns = await this.SelectDataRowsAsync(string.Format(CultureInfo.InvariantCulture, ColumnsQuery, table?.Replace("'", "''", StringComparison.Ordinal))).ConfigureAwait(false);
        if (columns.Count == 0)
        {
            this.Logger.LogDebug("  Ignore table with no columns : {Table}", table);
            return;
        }

        string key;
        // Rows are ordered by pk descending, so the first row shows the key size. 0 means no
        // primary key, 1 a single-column key, and 2 or more a composite key; PRIMARY KEY(a, b)
        // gives 2 and is ignored.
        switch (((JArray)columns[0]).Value<int>(2))
        {
            case 0:
                key = RowidColumn;
                break;
            case 1:
                var keyType = ((JArray)columns[0]).Value<string>(1);
                switch (keyType?.ToLowerInvariant())
                {
                    // The type must be exactly "integer" after lowercasing. A key declared as
                    // "int" falls to the default case and the table is skipped.
                    case "integer":
                        key = ((JArray)columns[0]).Value<string>(0);
                        break;
                    case "text":
                        // A text key cannot serve as a numeric threshold, so these tables are read
                        // in rowid order instead.
                        key = RowidColumn;
                        break;
                    default:
                        this.Logger.LogDebug("  Ignore table with {KeyType} primary key : {Table}", keyType, table);
                        return;
                }

                break;
            default:
                this.Logger.LogDebug("  Ignore table with multi-part primary key : {Table}", table);
                return;
        }

        this.Logger.LogDebug("  Add table with primary key {Key} : {Table}", key, table);
        configuration.Add(new DataTable { Name = table, Key = key });
    }

    /// <summary>Collects the rows in a <see cref="DataCollector" /> <see cref="DataTable" />.</summary>
    /// <param name="table">The table to collect.</param>
    /// <param name="result">The object to update with the result information.</param>
    /// <returns>A <see cref="Task" /> that represents the asynchronous operation.</returns>
    private async Task CollectDataTableAsync(DataTable table, DataResult result)
    {
        using var stopwatch = new Stopwatch();
        var query = await this.GetCollectDataTableQuery(table).ConfigureAwait(false);
        var json = await this.SelectDataAsync(query).ConfigureAwait(false);
        var rows = 0;

        // The response is expected to hold a "columns" array of names and a "rows" array of row
        // arrays. Anything else counts as zero rows.
        if (json.ContainsKey("rows") && json["rows"] is not null && json["rows"]!.Type == JTokenType.Array &&
            json.ContainsKey("columns") && json["columns"] is not null && json["columns"]!.Type == JTokenType.Array)
        {
            var values = json["rows"]!.Value<JArray>()!;
            rows = values.Count;
            if (rows > 0)
            {
                var columns = json["columns"]!.Value<JArray>()!;
                for (var index = 0; index < columns.Count; index++)
                {
                    // The new threshold is the key in the last row, which is the highest because
                    // the query sorts by key ascending. Names match case-sensitively. If no column
                    // matches, the threshold stays unchanged.
                    if (string.Equals(columns[index].Value<string>(), table.Key, StringComparison.Ordinal))
                    {
                        table.Threshold = values[values.Count - 1].Value<JArray>()![index]!.Value<long>();
                        break;
                    }
                }
                result.Name = table.Name;
                result.Data = json;
                result.Rows = rows;
                // A full batch counts as more even if nothing remains. With Limit 5000 and exactly
                // 5000 new rows, the next run returns none.
                result.More = rows == this.Limit || json.ContainsKey("limit");
            }
        }

        this.Logger.LogDebug("  Data collection for {Table} returned {RowCount} rows and took {Elapsed} ms.", table.Name, rows, stopwatch.Elapsed.TotalMilliseconds);
    }

    /// <summary>
    /// Example: key id, threshold 120, Limit 5000 gives SELECT * FROM [t] WHERE [id] &gt; 120 ORDER
    /// BY [id] limit 5000. Closing brackets are doubled to keep names inside [] quoting.
    /// </summary>
    private async Task<string> GetCollectDataTableQuery(DataTable table)
    {
        await this.CollectDataTableQueryConfirm(table).ConfigureAwait(false);
        return string.Format(
            CultureInfo.InvariantCulture,
            CollectDataQuery,
            table.Key == RowidColumn ? "[rowid], *" : "*",
            table.Name?.Replace("]", "]]", StringComparison.Ordinal),
            table.Key?.Replace("]", "]]", StringComparison.Ordinal),
            table.Threshold,
            table.Key?.Replace("]", "]]", StringComparison.Ordinal),
            this.Limit > 0 ? $" limit {this.Limit}" : string.Empty);
    }

    private async Task CollectDataTableQueryConfirm(DataTable table)
    {
        // Skipped at threshold 0, when nothing has been collected yet. A count other than one only
        // logs a warning, and collection continues from the same threshold.
        if(this.CheckCollectDataQuery && table.Threshold > 0)
        {
            var query =  string.Format(
                CultureInfo.InvariantCulture,
                CollectDataQueryConfirm,
                table.Key == RowidColumn ? "[rowid], *" : "*",
                table.Name?.Replace("]", "]]", StringComparison.Ordinal),
                table.Key?.Replace("]", "]]", StringComparison.Ordinal),
                table.Threshold);

            var json = await this.SelectDataAsync(query).ConfigureAwait(false);
            if (json.ContainsKey("rows") && json["rows"] is not null && json["rows"]!.Type == JTokenType.Array &&
                json.ContainsKey("columns") && json["columns"] is not null && json["columns"]!.Type == JTokenType.Array)
            {
                var values = json["rows"]!.Value<JArray>()!;
                if (values.Count != 1)
                {
                    this.Logger.LogWarning(
                        "Suspect instrument data reset, error in CollectDataQuery for Table: [{Table}] and Key: [{Key}], there should be 1 record in stead of {Rows} with value {Values}", table.Name, table.Key, values.Count,
                        table.Threshold);
                }
            }
        }
    }

    /// <summary>Selects the value from the first row, first column as a scalar value.</summary>
    /// <param name="query">The query result to parse.</param>
    /// <param name="defaultValue">The default value if no data could be selected.</param>
    /// <typeparam name="T">The target type of the value.</typeparam>
    /// <returns>A <see cref="Task" /> that represents the asynchronous operation.</returns>
    private async Task<T> GetScalarAsync<T>(string query, T defaultValue)
    {
        // Any failure, including an HTTP error, is logged at debug level and yields defaultValue,
        // as does an empty result.
        try
        {
            var rows = await this.SelectDataRowsAsync(query).ConfigureAwait(false);
            if (rows.Count > 0)
            {
                return rows[0].Value<JArray>()![0]!.Value<T>();
            }
        }
        catch (Exception error)
        {
            this.Logger.LogDebug(error, "Error in scalar query : {Query}", query);
        }

        return defaultValue;
    }

    /// <summary>Determines whether the specified table is to be excluded from data collection.</summary>
    /// <param name="table">The name of the table to check for exclusion.</param>
    /// <returns><c>true</c> if the table is to be excluded from data collection, otherwise <c>false</c>.</returns>
    private bool IsExcluded(string table)
    {
        // Null or empty names count as excluded. Matching ignores case.
        return string.IsNullOrEmpty(table) ||
               this.exclude.FindIndex(t => t.Equals(table, StringComparison.OrdinalIgnoreCase)) != -1;
    }

    /// <summary>Saves collected data to a <see cref="DataCollector"/> output folder.</summary>
    /// <param name="json">The collected data.</param>
    private void SaveCollectedData(JToken json)
    {
        using var stopwatch = new Stopwatch();
        // The file is written to the temp folder first, so the output folder never holds a partly
        // written file.
        var temporaryFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        SaveJson(json, temporaryFile);
        var checksum = CommonUtils.HashFile(temporaryFile);
        // The file is named by its content hash, so identical content maps to the same name.
        // File.Move throws if that file already exists.
        var finalFile = Path.Combine(this.Folder, checksum + ".json");
        Directory.CreateDirectory(this.Folder);
        File.Move(temporaryFile, finalFile);
        this.Logger.LogDebug("Save collected data to {File} in {Elapsed} ms.", finalFile, stopwatch.Elapsed.TotalMilliseconds);
    }

    /// <summary>Saves collector settings to the state folder.</summary>
    private void SaveSettings()
    {
        using var stopwatch = new Stopwatch();
        // The state file holds time, instance, and one property per table mapping its name to its
        // threshold.
        var json = new JObject
        {
            { "time", stopwatch.Start },
            { "instance", this.instance },
        };
        foreach (var table in this.tables)
        {
            json.Add(table.Name, table.Threshold);
        }

        var directory = Path.Combine(AppContext.BaseDirectory ?? throw new InvalidOperationException(), StateDirectory);
        Directory.CreateDirectory(directory);
        // The name is uppercased, so collector names differing only in case share one state file.
        var filename = Path.Combine(directory, this.Name.ToUpperInvariant() + ".json");
        SaveJson(json, filename);
        this.Logger.LogDebug("Save settings took {Elapsed} ms : {Name}", stopwatch.Elapsed.TotalMilliseconds, this.Name);
    }

    /// <summary>Loads collector settings from the state folder.</summary>
    private void LoadSettings()
    {
        var filename = Path.Combine(
            AppContext.BaseDirectory ?? throw new InvalidOperationException(),
            StateDirectory,
            this.Name.ToUpperInvariant() + ".json");
        if (!File.Exists(filename))
        {
            return;
        }

        try
        {
            using var file = File.OpenText(filename);
            using var reader = new JsonTextReader(file);
            var json = JObject.Load(reader);
            // Thresholds saved for another instrument instance are ignored.
            if (!json.ContainsKey("instance") || json["instance"].Value<string>() != this.instance)
            {
                return;
            }

            // Tables missing from the file keep their current threshold.
            foreach (var table in this.tables.Where(table => json.ContainsKey(table.Name)))
            {
                table.Threshold = (json[table.Name] ?? throw new InvalidOperationException()).Value<long>();
            }
        }
        catch (Exception ex)
        {
            // A read or parse failure is logged and leaves the thresholds as they were.
            this.Logger.LogWarning(ex, "Unable to open settings for {Name}.", this.Name);
        }
    }

    /// <summary>Selects the rows part of the query result as a collection of rows.</summary>
    /// <param name="query">The query result to parse.</param>
    /// <returns>A <see cref="Task" /> that represents the asynchronous operation.</returns>
    private async Task<JArray> SelectDataRowsAsync(string query)
    {
        var json = await this.SelectDataAsync(query).ConfigureAwait(false);
        // A missing or non-array rows value yields an empty array instead of throwing.
        return json.ContainsKey("rows") && json["rows"] is not null && json["rows"]!.Type == JTokenType.Array
            ? json["rows"]!.Value<JArray>()!
            : [];
    }

    /// <summary>
    /// Threshold is the highest key value already collected. Only rows with a greater key are
    /// selected next.
    /// </summary>
    private sealed class DataTable
    {
        public string Name { get; set; }

        public string Key { get; set; }

        public long Threshold { get; set; }
    }

    /// <summary>
    /// The outcome for one table. Data stays null when no rows were returned.
    /// </summary>
    private sealed class DataResult
    {
        public string Name { get; set; }

        public JObject Data { get; set; }

        public bool More { get; set; }

        public long Rows { get; set; }
    }

    /// <summary>Prepares the collector to collect data.</summary>
    protected abstract Task BeginCollectingDataAsync();

    /// <summary>Cleans up after a collection has concluded.</summary>
    protected abstract Task EndCollectingDataAsync();

    /// <summary>Performs a SELECT query on the Swish database.</summary>
    /// <param name="query">The SELECT query.</param>
    /// <returns>A <see cref="Task" /> that represents the asynchronous operation.</returns>
    protected abstract Task<JObject> SelectDataAsync(string query);
}
