using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Net;
using System.Net.Http;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using MeldaLin.Connect.Common;
using MeldaLin.Connect.Common.Utils;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using miravex.Components;
using System.Linq;
using miravex.Proxy;

namespace miravex
{
    internal static partial class UpdateServer
    {
        static ILogger Logger { get { return Program.Logger; } }

        /// <summary>
        /// This method is to retrieve component information from update server.
        /// </summary>
        /// <param name="country"></param>
        /// <param name="productLine"></param>
        /// <param name="instrumentId"></param>
        public static async Task<List<ComponentConfigInformation>> GetComponentsConfigInfo(string country, string productLine, string instrumentId)
        {
            Guard.NotEmpty(country, "country");
            Guard.NotEmpty(productLine, "productLine");
            Guard.NotEmpty(instrumentId, "instrumentId");

            // Read once per call and stamped on every returned entry, replacing whatever the reply
            // holds for these fields.
            var osBuildNumber = GetOSBuildNumber();
            var teamViewerVersion = GetTeamViewerVersion();

            Logger.LogDebug(string.Format("GetComponentsConfigInfo Country:{0}", country));
            Logger.LogDebug(string.Format("GetComponentsConfigInfo productLine:{0}", productLine));
            Logger.LogDebug(string.Format("GetComponentsConfigInfo instrumentId:{0}", instrumentId));
            Logger.LogDebug(string.Format("GetComponentsConfigInfo OS:{0}", osBuildNumber));
            Logger.LogDebug(string.Format("GetComponentsConfigInfo OS:{0}", teamViewerVersion));

            try
            {
                var updateUri = ApiUris.GetUpdateServerUri();
                var apiVersion = Properties.Settings.Default.ApiVersion;
                var url = $"{updateUri}/update/{apiVersion}/apps-config?Country={country}&ProductLine={productLine}&InstanceId={instrumentId}";
                Logger.LogDebug(string.Format("Calling URL: {0}", url));
                // Each reply entry is rebuilt; InstrumentId comes from the argument, not from the
                // server.
                return (await RestfulApiHelper.GetAsync<List<ComponentConfigInformation>>(url)).Select(x => new ComponentConfigInformation()
                {
                    ApplicationId = x.ApplicationId,
                    InstrumentId = instrumentId,
                    Name = x.Name,
                    OSBuildNumber = osBuildNumber,
                    RegistryPath = x.RegistryPath,
                    TeamViewerVersion = teamViewerVersion,
                }).ToList();
            }
            catch (Exception ex)
            {
                Logger.LogWarning(string.Format("Failed to get components configuration. Error: {0}.", ex.Message));
                // Logged as a warning, then rethrown; callers must handle the failure.
                throw;
            }
        }

        /// <summary>
        /// Query TeamViewer version from registry (check 32-bit key and native key).
        /// There seems to be TV entry/entries under both native and 32-bit keys at some systems.
        /// In package TV install overrides the version info also in native key..
        /// => Just use the first non-null after reading first 32-bit and then native key.
        /// </summary>
        private static string GetTeamViewerVersion()
        {
            // The 32-bit path is tried first; the native key is read only if it yields no Version
            // value.
            string[] registryPaths = new string[] { @"SOFTWARE\WOW6432Node\TeamViewer", @"SOFTWARE\TeamViewer" };
            foreach (string registryPath in registryPaths)
            {
                try
                {
                    using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(registryPath))
                    {
                        if (registryKey != null)
                        {
                            object temp = registryKey.GetValue("Version");

                            if (temp != null)
                            {
                                // Keeps the first space-separated token, e.g. "15.2.3 P" becomes
                                // "15.2.3".
                                string version = temp.ToString().Trim().Split(' ')[0];

                                // Add '.0' to the version for registry as in CSInteropNET. It will be used
                                //  for comparison with versions file in update master.
                                if (version.Split('.').Length == 3)
                                {
                                    version += ".0";
                                }

                                return version;
                            }
                        }
                    }
                }
                catch
                {
                    // Something went wrong
                }
            }

            // No version entry was found - return "zero"
            return "0";
        }

        /// <summary>
        /// This method is to check update from update server.
        /// </summary>
        /// <param name="componentConfigInformation"></param>
        /// <param name="clientVersion"></param>
        public static async Task<CheckVersionReply> CheckForUpdate(ComponentConfigInformation componentConfigInformation, string clientVersion)
        {
            // Check-version always uses API v2, not the ApiVersion setting used for apps-config.
            var updateUrl = ApiUris.GetUpdateServerUri();
            using (var client = new WebClient())
            {
                // The await sits inside the using, so the WebClient is disposed only after the
                // check completes.
                return await CheckVersion(client, updateUrl, "v2", componentConfigInformation, clientVersion);
            }
        }

        /// <summary>
        /// This method is to download update package and verify package hash.
        /// </summary>
        /// <param name="downloadUrl">Download URL: either a direct blob SAS URL or an Azure Function URL (legacy).</param>
        /// <param name="updatePackageHash">Hash of the downloaded bootstrapper executable.</param>
        /// <param name="newVersion">Latest available version (for progress dialog).</param>
        public static async Task<string> DownloadUpdate(string downloadUrl, string updatePackageHash, string newVersion = null)
        {
            // Only the part before '?' is logged, keeping tokens in the query out of the log.
            Logger.LogDebug("Downloading patch" + (newVersion != null ? " v" + newVersion : string.Empty) + " — URL: " + RedactQuery(downloadUrl));

            // If the URL carries a blobUrl query parameter, download the blob directly and skip the function.
            var blobUrl = TryExtractBlobUrl(downloadUrl);
            // Null when there is no blobUrl parameter or the URL cannot be parsed; then only the
            // function URL is tried.
            if (blobUrl != null)
            {
                Logger.LogDebug($"Attempting direct blob download: {RedactQuery(blobUrl)}");
                try
                {
                    var downloadedFile = await PatchFile.DownloadFileInParallel(blobUrl);
                    Logger.LogDebug($"New version downloaded to '{downloadedFile}'.");
                    VerifyFileHash(downloadedFile, updatePackageHash);
                    Logger.LogInformation("Direct blob download verified successfully.");
                    return downloadedFile;
                }
                catch (ApplicationException)
                {
                    // Any ApplicationException propagates here, not only a hash mismatch, and
                    // skips the function-URL fallback.
                    throw;  // hash mismatch — propagate
                }
                catch (Exception ex)
                {
                    // Any other error falls through to the function URL below.
                    Logger.LogWarning($"Direct blob download failed ({ex.GetType().Name}: {ex.Message}), falling back to function URL: {RedactQuery(downloadUrl)}");
                    // fall through to function URL below
                }
            }

            Logger.LogDebug(string.Format("Calling URL: {0}", RedactQuery(downloadUrl)));
            // Function-URL path: same download and hash check, but failures now reach the caller.
            var file = await PatchFile.DownloadFileInParallel(downloadUrl);
            Logger.LogDebug($"New version downloaded to '{file}'.");
            VerifyFileHash(file, updatePackageHash);
            return file;
        }

        /// <summary>
        /// Removes the query part (which may hold access tokens) from a URL before it is logged.
        /// </summary>
        private static string RedactQuery(string url)
        {
            if (string.IsNullOrEmpty(url))
                return url;
            int index = url.IndexOf('?');
            return index < 0 ? url : url.Substring(0, index);
        }

        /// <summary>
        /// On a mismatch or any error while hashing, the file is deleted before rethrowing, so an
        /// unverified package is not left on disk. Delete errors are swallowed so the original
        /// exception surfaces.
        /// </summary>
        private static void VerifyFileHash(string fileName, string expectedHash)
        {
            try
            {
                var fileHash = ComputeFileHash(fileName);
                // Case-insensitive, so an uppercase hex hash from the server matches the lowercase
                // hex from ComputeFileHash.
                if (!string.Equals(fileHash, expectedHash, StringComparison.OrdinalIgnoreCase))
                    throw new ApplicationException($"Download hash mismatch : expected '{expectedHash}' : found '{fileHash}'.");
            }
            catch (Exception)
            {
                try { File.Delete(fileName); } catch { }
                throw;
            }
        }

        /// <summary>
        /// If the URL contains a <c>blobUrl</c> query parameter (Azure Function proxy pattern), extracts and
        /// returns the decoded blob URL for direct download, bypassing the Function wrapper.
        /// Returns <c>null</c> if the URL is not recognisable as an Azure Function proxy URL.
        /// </summary>
        private static string TryExtractBlobUrl(string downloadUrl)
        {
            try
            {
                // A relative or malformed URL throws here and yields null through the empty catch.
                var uri = new Uri(downloadUrl);
                foreach (var param in uri.Query.TrimStart('?').Split('&'))
                {
                    var kv = param.Split(new[] { '=' }, 2);
                    if (kv.Length == 2 && kv[0].Equals("blobUrl", StringComparison.OrdinalIgnoreCase))
                        return Uri.UnescapeDataString(kv[1]);
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// This method is to call update server API to get update information anonymously.
        /// </summary>
        /// <param name="client"></param>
        /// <param name="updateUrl"></param>
        /// <param name="apiVersion"></param>
        /// <param name="componentConfigInformation"></param>
        /// <param name="clientVersion"></param>
        /// <returns name="CheckVersionReply">Returns null if no update is available.</returns>
        private static async Task<CheckVersionReply> CheckVersion(WebClient client, string updateUrl, string apiVersion, ComponentConfigInformation componentConfigInformation, string clientVersion)
        {
            try
            {
                // A blank URL throws ArgumentException, which the catch below turns into a null
                // result.
                ValidateUpdateUrl(updateUrl);

                    // Sets the process-wide protocol list, affecting all later connections made by
                    // this process.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                    var url = $"{updateUrl}/update/{apiVersion}/check-version?ClientVersion={clientVersion}&InstanceId={componentConfigInformation.InstrumentId}&TVVersion={componentConfigInformation.TeamViewerVersion}&OSBuildNumber={componentConfigInformation.OSBuildNumber}";
                    Logger.LogDebug(string.Format("Calling URL: {0}", url));
                    var result = await client.DownloadStringTaskAsync(new Uri(url));
                    return JsonConvert.DeserializeObject<CheckVersionReply>(result);
            }
            catch (WebException ex)
            {
                // A 404 whose body names this instance and version means the client is current, so
                // it is logged at debug only.
                if (IsThereNoUpdateOnServerException(ex, componentConfigInformation.InstrumentId, clientVersion))
                {
                    Logger.LogDebug(string.Format("Latest version is '{0}'.", clientVersion));
                }
                else
                {
                    Logger.LogWarning(string.Format("Failed to check for the latest version : '{0}'.", ex.Message));
                }
            }
            catch(Exception ex)
            {
                Logger.LogWarning(string.Format("Failed to check for the latest version : '{0}'.", ex.Message));
            }

            // Null covers both "no update" and every failure; callers cannot tell them apart.
            return null;
        }

        /// <summary>
        /// Server responses 404 if there is no update for this component on the specific instrument.
        /// </summary>
        /// <param name="ex">WebException</param>
        /// <param name="instrumentId">Instrument ID.</param>
        /// <param name="clientVersion">Client Version.</param>
        private static bool IsThereNoUpdateOnServerException(WebException ex, string instrumentId, string clientVersion)
        {
            // Only HTTP error replies are inspected; connection failures and timeouts count as
            // real errors.
            if (ex.Status == WebExceptionStatus.ProtocolError)
            {
                try
                {
                    HttpWebResponse response = (HttpWebResponse)ex.Response;
                    if (response != null && response.StatusCode == HttpStatusCode.NotFound)
                    {
                            var respStream = response.GetResponseStream();
                            if (respStream != null)
                            {
                                using (var reader = new StreamReader(respStream))
                                {
                                    string message = reader.ReadToEnd();
                                    // Both values must appear in the body, so a 404 for another
                                    // reason is not taken as "up to date".
                                    return message.Contains(instrumentId) && message.Contains(clientVersion);
                                }
                            }
                    }
                }
                catch (Exception)
                {
                    // This is occur if site does not respond or respond 404 not found.
                }
            }

            return false;
        }

        private static void ValidateUpdateUrl(string updateUrl)
        {
            if (string.IsNullOrWhiteSpace(updateUrl))
            {
                throw new ArgumentException("Value cannot be null or white space.", nameof(updateUrl));
            }
        }

        private static void ValidateApplicationId(string applicationId)
        {
            if (string.IsNullOrWhiteSpace(applicationId))
            {
                throw new ArgumentException("Value cannot be null or white space.", nameof(applicationId));
            }
        }

        /// <summary>
        /// This method is to download update package to the temp folder.
        /// </summary>
        /// <param name="client"></param>
        /// <param name="downloadUrl"></param>
        /// <exception cref="ApplicationException">Applicatoin Exception.</exception>
        private static async Task<string> DownloadUpdate(WebClient client, string downloadUrl)
        {
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                var tempPath = Path.GetTempPath();

                // Random name avoids collisions in the temp folder; the extension comes from the
                // URL, e.g. ".../setup.exe" gives "k3j2h1g0.p9q.exe".
                string file = Path.Combine(tempPath, Path.GetRandomFileName() + Path.GetExtension(downloadUrl));

                await client.DownloadFileTaskAsync(new Uri(downloadUrl), file);

                return file;
            }
            catch (Exception ex)
            {
                // Every failure is wrapped as ApplicationException, keeping the message but not
                // the original type.
                throw new ApplicationException(string.Format("Failed to download update : {0}.", ex.Message));
            }
        }

        /// <summary>
        /// This method is to compute the package hash for checking.
        /// </summary>
        /// <param name="fileName"></param>
        private static string ComputeFileHash(string fileName)
        {
            var sb = new StringBuilder();
            // FileShare.Read lets other readers open the file while it is hashed.
            using (var fileStream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                using (var managed = new SHA1Managed())
                {
                    // SHA-1 as lowercase hex, two digits per byte: 20 bytes give 40 characters.
                    byte[] hash = managed.ComputeHash(fileStream);
                    foreach (byte x in hash)
                        sb.Append(x.ToString("x2", System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// Json.NET maps reply fields by member name, so renaming a field, including LastestVersion,
    /// stops it being filled.
    /// </summary>
    public class CheckVersionReply
    {
        public string AppId;
        public string LastestVersion;
        public string DownloadUrl;
        public string UpdatePackageHash;
        public string ReleaseNoteUrl;
    }
}
