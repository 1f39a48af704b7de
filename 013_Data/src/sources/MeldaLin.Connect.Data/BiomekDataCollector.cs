/*
 * Reads data from a SQLite database file, opened read-only at the path in Source, with one
 * connection for each collection pass. BeginCollectingDataAsync opens the connection,
 * SelectDataAsync runs each query on it, and EndCollectingDataAsync closes it, so queries only
 * work between those two calls. Timeout starts at DefaultTimeout, can be overridden by
 * configuration, and becomes the command timeout of every query.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Threading.Tasks;
using MeldaLin.Connect.Common;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace MeldaLin.Connect.Data
{
    public class BiomekDataCollector : SqliteDataCollector, IDisposable
    {
        public const int DefaultTimeout = 5000;

        private SQLiteConnection connection;

        public BiomekDataCollector(IConfiguration configuration, ILogger logger)
            : base(configuration, logger)
        {
            // Set here so it also serves as the fallback default when Configure reads the
            // "Timeout" key.
            Timeout = DefaultTimeout;
        }

        ~BiomekDataCollector()
        {
            // On the finalizer path the connection is left alone, because Dispose(false) only
            // releases it when disposing is true.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public int Timeout { get; set; }

        public override IDataCollector Configure()
        {
            // Reads "Timeout" under this collector's own configuration path and keeps the current
            // value when the key is absent, before the base class configures the rest.
            Timeout = Configuration.GetSection(ConfigurationPath).GetValue("Timeout", Timeout);
            return base.Configure();
        }

        protected override Task BeginCollectingDataAsync()
        {
            connection = new SQLiteConnection($"Data Source={Source};Read Only=True");
            return connection.OpenAsync();
        }

        protected override Task EndCollectingDataAsync()
        {
            if (connection == null)
            {
                return Task.CompletedTask;
            }

            // The field is cleared before Close, so a second call returns early.
            var c = connection;
            connection = null;
            c.Close();
            return Task.CompletedTask;
        }

        protected override async Task<JObject> SelectDataAsync(string query)
        {
            // Needs a connection opened by BeginCollectingDataAsync, because connection is null
            // before that call and after EndCollectingDataAsync.
            DbCommand dq = await Task.Run(() => connection.CreateCommand()).ConfigureAwait(false);
            dq.CommandType = CommandType.Text;
            dq.CommandTimeout = Timeout;
            dq.CommandText = query;
            return await dq.SerializeTableAsync().ConfigureAwait(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                connection?.Dispose();
            }
        }
    }
}
