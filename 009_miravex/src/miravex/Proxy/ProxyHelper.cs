/*
 * Wraps the proxy library's saved-proxy helpers so that most failures stay inside this class. Each
 * method forwards to the library and, on an exception, falls back to something usable: a new
 * default settings object, a null proxy, an unchanged request, an error text, or a plain
 * HttpClient. Clearing stored settings is the one call that logs and then rethrows. Logging goes
 * through the optional logger, and nothing is logged when it is null.
 */
using Microsoft.Extensions.Logging;
using ProxyFramework.Helpers;
using ProxyFramework.Models;
using ProxyFramework.Storage;
using System;
using System.Net;
using System.Net.Http;

namespace miravex.Proxy
{
    public static class ProxyHelper
    {
        /// <summary>
        /// Returns saved ProxySettings (WinInetProxySettings/ManualProxySettings) or a default ProxySettings if none.
        /// </summary>
        public static ProxySettings GetSavedProxySettings(ILogger logger = null)
        {
            try
            {
                return ProxyFramework.Helpers.ProxyHelper.GetSavedProxySettings();
            }
            catch (Exception ex)
            {
                // A fresh ProxySettings gives callers default settings instead of an exception.
                logger?.LogWarning(ex, "Failed to load saved proxy settings.");
                return new ProxySettings();
            }
        }

        /// <summary>
        /// Returns an IWebProxy built from saved settings (ManualProxy, PAC or WPAD), or null if DirectConnection / Auto-detect.
        /// </summary>
        public static IWebProxy GetSavedWebProxy(ILogger logger = null)
        {
            try
            {
                return ProxyFramework.Helpers.ProxyHelper.GetSavedWebProxy();
            }
            catch (Exception ex)
            {
                logger?.LogWarning(ex, "Failed to create IWebProxy from saved settings.");
                // A null result also stands for a direct connection, so callers can tell a failure
                // apart only through the logged warning.
                return null;
            }
        }

        /// <summary>
        /// Applies saved proxy (if any) to a WebRequest. Silently skips if PAC/WPAD or DirectConnection.
        /// </summary>
        public static void ApplySavedProxyToWebRequest(WebRequest request, ILogger logger = null)
        {
            // A null request returns before the library is reached.
            if (request == null) return;
            try
            {
                ProxyFramework.Helpers.ProxyHelper.ApplySavedProxyToWebRequest(request);
            }
            catch (Exception ex)
            {
                // On failure the request keeps whatever proxy it already had.
                logger?.LogWarning(ex, "Failed to apply saved proxy to WebRequest.");
            }
        }

        public static string GetProxyConfigurationSummary(ILogger logger = null)
        {
            try
            {
                return ProxyFramework.Helpers.ProxyHelper.GetProxyConfigurationSummary();
            }
            catch (Exception ex)
            {
                // Here the error is returned as text, for example "Error reading proxy settings: "
                // followed by the exception message, and is neither logged nor thrown.
                return "Error reading proxy settings: " + ex.Message;
            }
        }

        public static void ClearProxySettings(ILogger logger = null)
        {
            try
            {
                ProxyCredentialManager.ClearProxySettings();
                logger?.LogInformation("Stored proxy settings cleared via ProxyHelper.");
            }
            catch (Exception ex)
            {
                logger?.LogError(ex, "Failed to clear stored proxy settings via ProxyHelper.");
                // Unlike the other methods, this failure reaches the caller after it has been
                // logged.
                throw;
            }
        }

        /// <summary>
        /// Creates an HttpClient configured with saved proxy settings.
        /// </summary>
        /// <param name="timeout">Timeout; default 30s.</param>
        public static HttpClient CreateRequest(TimeSpan? timeout = null, ILogger logger = null)
        {
            try
            {
                var client = ProxyFramework.Helpers.ProxyHelper.CreateHttpClientWithSavedProxy();
                // A null timeout becomes 30 seconds, while a given value such as
                // TimeSpan.FromSeconds(10) is used as it is.
                client.Timeout = timeout ?? TimeSpan.FromSeconds(30);
                return client;
            }
            catch (Exception ex)
            {
                logger?.LogWarning(ex, "Failed to create HttpClient with saved proxy settings; falling back to no-proxy client.");
                // The fallback client is built without the saved proxy settings but follows the
                // same timeout rule.
                var fallback = new HttpClient();
                fallback.Timeout = timeout ?? TimeSpan.FromSeconds(30);
                return fallback;
            }
        }
    }
}
