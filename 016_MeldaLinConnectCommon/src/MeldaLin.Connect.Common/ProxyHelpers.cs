using System;
using System.Linq;
using System.Net;

namespace MeldaLin.Connect.Common;

public static class ProxyHelpers
{
    /// <summary>
    /// Gets the default web proxy from current proxy address.
    /// </summary>
    /// <param name="proxyAddress">The proxy URL.</param>
    /// <returns></returns>
    public static IWebProxy GetDefaultProxy(string proxyAddress)
    {
        // A null or blank address means no proxy, and callers get null.
        if (string.IsNullOrWhiteSpace(proxyAddress))
        {
            return null;
        }

        // Parse the username and password from the specified URL and set them to the credential.
        var parsedProxy = ParseProxyCredentialsFromUrl(proxyAddress);
        if (parsedProxy.HasValue)
        {
            return new WebProxy
            {
                Address = new Uri(proxyAddress.Contains("://") ? proxyAddress : "http://" + proxyAddress),
                Credentials = new NetworkCredential(parsedProxy.Value.username, parsedProxy.Value.password),
                BypassProxyOnLocal = true
            };
        }

        // Without credentials, local addresses still bypass the proxy, as in the credentialed
        // branch.
        return new WebProxy(proxyAddress, true);
    }

    /// <summary>
    /// Gets the username and password from the specified URL.
    /// </summary>
    /// <param name="url">The URL to parse.</param>
    /// <returns></returns>
    public static (string username, string password)? ParseProxyCredentialsFromUrl(string url)
    {
        // With no '@' there is no user info, so null is returned.
        if (string.IsNullOrEmpty(url) || !url.Contains('@'))
        {
            return null;
        }

        var segments = url.Split('/', StringSplitOptions.RemoveEmptyEntries);
        var credentials = segments[url.Contains("://") ? 1 : 0]
            .Split('@')[0]
            .Split(':');
        // Both parts are URL-decoded so that escapes such as %40 become literal characters.
        var username = WebUtility.UrlDecode(credentials.FirstOrDefault());
        var password = WebUtility.UrlDecode(credentials.LastOrDefault());

        return (username, password);
    }

    /// <summary>
    /// Redact the password from the specified URL.
    /// </summary>
    /// <param name="url">The URL.</param>
    /// <returns></returns>
    public static string RedactPasswordFromUrl(string url)
    {
        // Input without parsable user info is returned unchanged.
        if (string.IsNullOrEmpty(url) ||
            !url.Contains('@') ||
            !Uri.TryCreate(url.Contains("://") ? url : "http://" + url, UriKind.Absolute, out var parsedUri) ||
            string.IsNullOrWhiteSpace(parsedUri.UserInfo))
        {
            return url;
        }

        var userInfo = parsedUri.UserInfo.Split(':');
        var username = userInfo.FirstOrDefault();
        var password = userInfo.LastOrDefault();
        // Keeps the username and masks each password character, e.g. "u:secret" becomes
        // "u:******".
        var replacedPassword = username + ':' + new string('*', password.Length);

        return url.Replace(parsedUri.UserInfo, replacedPassword);
    }
}
