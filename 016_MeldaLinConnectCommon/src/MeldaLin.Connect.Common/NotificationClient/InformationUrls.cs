namespace MeldaLin.Connect.Common;

/// <summary>
/// Help pages of the notification client, per locale.
/// </summary>
public static class InformationUrls
{
    private const string BaseUrl = "https://www.oblerel.com/connect/help/";
    private const string DefaultLocale = "en-US";

    /// <summary>
    /// Gets the help page for <paramref name="locale"/> (a culture name such as "de-DE"), or the en-US page.
    /// </summary>
    public static string GetUrl(string locale) => BaseUrl + (string.IsNullOrWhiteSpace(locale) ? DefaultLocale : locale.Trim());
}
