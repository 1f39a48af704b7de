using System.Data.Common;
using MeldaLin.Connect.Common.Constants;
using Newtonsoft.Json.Linq;

namespace MeldaLin.Connect.Common;

public static class DbCommandExtensions
{
    /// <summary>
    /// Runs the command and returns its result as a JSON object: the column names under <c>columns</c>
    /// and each row, as an array of values in column order, under <c>rows</c>.
    /// </summary>
    public static async Task<JObject> SerializeTableAsync(this DbCommand command)
    {
        await using var reader = await command.ExecuteReaderAsync().ConfigureAwait(false);
        var columns = new JArray();
        for (var index = 0; index < reader.FieldCount; index++)
        {
            columns.Add(reader.GetName(index));
        }

        var rows = new JArray();
        while (await reader.ReadAsync().ConfigureAwait(false))
        {
            var row = new JArray();
            for (var index = 0; index < reader.FieldCount; index++)
            {
                row.Add(reader.IsDBNull(index) ? JValue.CreateNull() : JToken.FromObject(reader.GetValue(index)));
            }

            rows.Add(row);
        }

        return new JObject
        {
            { TableConsts.KEY_COLUMNS, columns },
            { TableConsts.KEY_ROWS, rows },
        };
    }
}
