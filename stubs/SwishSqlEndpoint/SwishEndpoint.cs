// Stand-in for the Swish SQL endpoint (an outside instrument program) that 013's SwishDataCollector queries.
// An HTTP server on 127.0.0.1: a POST whose query string holds the SQL in the parameter "sql"
// (the collector's Source is http://127.0.0.1:<port>/query?sql=) runs that query, read-only, on a SQLite file
// and answers {"columns":[name, ...],"rows":[[value, ...], ...]}; a query that fails answers 400 {"error":"..."}.
using System.Net;
using System.Text.Json;
using System.Web;
using Microsoft.Data.Sqlite;

namespace SwishSqlEndpoint;

public sealed class SwishEndpoint : IDisposable
{
    private readonly HttpListener listener = new();
    private readonly string connectionString;

    public SwishEndpoint(string databaseFile, int port)
    {
        connectionString = new SqliteConnectionStringBuilder { DataSource = databaseFile, Mode = SqliteOpenMode.ReadOnly }.ToString();
        Url = $"http://127.0.0.1:{port}/";
        listener.Prefixes.Add(Url);
        listener.Start();
        _ = Task.Run(ServeAsync);
    }

    public string Url { get; }

    public void Dispose() => listener.Close();

    private async Task ServeAsync()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception) when (!listener.IsListening)
            {
                return;
            }

            using var response = context.Response;
            object answer;
            if (context.Request.HttpMethod != "POST")
            {
                response.StatusCode = 405;
                answer = new { error = "POST the query." };
            }
            else
            {
                try
                {
                    answer = RunQuery(HttpUtility.ParseQueryString(context.Request.Url!.Query)["sql"] ?? string.Empty);
                }
                catch (SqliteException e)
                {
                    response.StatusCode = 400;
                    answer = new { error = e.Message };
                }
            }

            response.ContentType = "application/json";
            await response.OutputStream.WriteAsync(JsonSerializer.SerializeToUtf8Bytes(answer));
        }
    }

    private object RunQuery(string sql)
    {
        using var connection = new SqliteConnection(connectionString);
        connection.Open();
        using var command = connection.CreateCommand();
        command.CommandText = sql;
        using var reader = command.ExecuteReader();
        var columns = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToArray();
        var rows = new List<object?[]>();
        while (reader.Read())
        {
            rows.Add(Enumerable.Range(0, reader.FieldCount).Select(i => reader.IsDBNull(i) ? null : reader.GetValue(i)).ToArray());
        }

        return new { columns, rows };
    }
}
