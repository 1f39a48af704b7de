/*
 * Shared key names for the column and row parts of table data.
 */
namespace MeldaLin.Connect.Common.Constants;

public static class TableConsts
{
    public const string KEY_COLUMNS = "columns";
    public const string KEY_ROWS = "rows";
}
