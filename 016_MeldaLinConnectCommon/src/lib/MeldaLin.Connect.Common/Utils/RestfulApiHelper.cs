using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Net;
using System.Text;

namespace MeldaLin.Connect.Common.Utils
{
    /// <summary>
    /// Every request passes the scheme check and then the domain allow-list before any request
    /// object is created.
    /// </summary>
    public static class RestfulApiHelper
    {
        /// <summary>
        /// This method sends a GET request to the specified URI and returns the deserialized response.
        /// </summary>
        public static T Get<T>(string uri, string authorization = "")
        {
            // ValidateHttpWebResponse accepts only 200, so a 201 or 204 also ends in a
            // WebException.
            using var httpWebResponse = Get(uri, authorization);
            using var stream = httpWebResponse.GetResponseStream();
            if (stream == null)
            {
                throw new System.InvalidOperationException();
            }

            // The body is always decoded as UTF-8, whatever charset the response declares. An
            // empty body yields default(T).
            return JsonConvert.DeserializeObject<T>(new StreamReader(
                stream,
                Encoding.GetEncoding("utf-8"))
                .ReadToEnd());
        }

        /// <summary>
        /// This method sends an asynchronous GET request to the specified URI and returns the deserialized response.
        /// </summary>
        public static async Task<T> GetAsync<T>(string uri)
        {
            // This overload never sends an Authorization header.
            using var httpWebResponse = await GetAsync(uri);
            using var stream = httpWebResponse.GetResponseStream();
            if (stream == null)
            {
                throw new System.InvalidOperationException();
            }

            return JsonConvert.DeserializeObject<T>(await new StreamReader(
                stream,
                Encoding.GetEncoding("utf-8"))
                .ReadToEndAsync());
        }

        /// <summary>
        /// This method sends a GET request to the specified URI and returns the response.
        /// </summary>
        private static HttpWebResponse Get(string uri, string authorization = "")
        {
            var WebRequest = CreateGetHttpWebRequest(uri);
            if (!string.IsNullOrWhiteSpace(authorization))
                WebRequest.Headers["Authorization"] = authorization ?? "";

            return ValidateHttpWebResponse((HttpWebResponse)WebRequest.GetResponse());
        }

        /// <summary>
        /// This method sends an asynchronous GET request to the specified URI and returns the response.
        /// </summary>
        private static async Task<HttpWebResponse> GetAsync(string uri)
        {
            var WebRequest = CreateGetHttpWebRequest(uri);
            return ValidateHttpWebResponse((HttpWebResponse)await WebRequest.GetResponseAsync());
        }

        /// <summary>
        /// This method creates a GET HttpWebRequest object for the specified URI.
        /// </summary>
        /// <exception cref="System.InvalidOperationException"></exception>
        private static HttpWebRequest CreateGetHttpWebRequest(string uri)
        {
            // The scheme check must stay first: IsAllowedDomain calls new Uri, which would throw
            // on a string that TryCreate rejected.
            if (!IsValidUrl(uri))
            {
                throw new System.InvalidOperationException("The URL is not valid.");
            }
            if (!IsAllowedDomain(uri))
            {
                throw new System.InvalidOperationException("The domain is not allowed.");
            }

            // SecurityProtocol is a process-wide static, and it is reassigned on every request
            // built here.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            var WebRequest = (HttpWebRequest)System.Net.WebRequest.Create(uri);
            WebRequest.Method = "GET";
            WebRequest.ContentType = "application/json";
            return WebRequest;
        }

        /// <summary>
        /// This method validates the HttpWebResponse and returns it if it's valid.
        /// </summary>
        /// <exception cref="System.Net.WebException"></exception>
        private static HttpWebResponse ValidateHttpWebResponse(HttpWebResponse webResponse)
        {
            if (webResponse == null || webResponse.StatusCode != HttpStatusCode.OK)
            {
                throw new WebException();
            }

            return webResponse;
        }

        /// <summary>
        /// This method creates a POST HttpWebRequest object for the specified URI.
        /// </summary>
        /// <exception cref="System.InvalidOperationException"></exception>
        public static HttpWebRequest CreatePostRequest(string uri, string authorization, object parameters)
        {
            if (!IsValidUrl(uri))
            {
                throw new System.InvalidOperationException("The URL is not valid.");
            }
            if (!IsAllowedDomain(uri))
            {
                throw new System.InvalidOperationException("The domain is not allowed.");
            }

            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            var httpWebRequest = (HttpWebRequest)System.Net.WebRequest.Create(uri);
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/json";
            if (!string.IsNullOrWhiteSpace(authorization))
                httpWebRequest.Headers["Authorization"] = authorization ?? "";

            string requestBody = JsonConvert.SerializeObject(parameters);
            var requestBodyBytes = Encoding.UTF8.GetBytes(requestBody);

            // ContentLength counts UTF-8 bytes, not characters: "é" is one char but two bytes.
            httpWebRequest.ContentLength = requestBodyBytes.Length;
            // The body is written here, so the returned request is ready for GetResponse.
            using (var stream = httpWebRequest.GetRequestStream())
            {
                stream.Write(requestBodyBytes, 0, requestBodyBytes.Length);
            }

            return httpWebRequest;
        }

        /// <summary>
        /// This method sends a POST request to the specified URI and returns the response.
        /// </summary>
        public static HttpWebResponse Post(string uri, string authorization, JObject parameters)
        {
            HttpWebRequest webRequest = CreatePostRequest(uri, authorization, parameters);

            try
            {
                // Unlike Get, there is no status validation. Callers must check StatusCode
                // themselves.
                return (HttpWebResponse)webRequest.GetResponse();
            }
            catch (WebException ex)
            {
                var httpResponse = ex.Response as HttpWebResponse;
                if (httpResponse != null)
                {
                    // HTTP error statuses come back as the response. Only failures with no
                    // response at all, such as DNS or connection errors, are rethrown.
                    return httpResponse;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Verifies if a given string is a well-formed absolute URL with an allowed scheme.
        /// </summary>
        /// <param name="uri">The string to check.</param>
        /// <returns>True if the string is a well-formed absolute URL with an allowed scheme, false otherwise.</returns>
        private static bool IsValidUrl(string uri) =>
            Uri.TryCreate(uri, UriKind.Absolute, out Uri? domainUri)
            && (domainUri?.Scheme == Uri.UriSchemeHttp || domainUri?.Scheme == Uri.UriSchemeHttps);

        /// <summary>
        /// This array holds the domains that are allowed when making requests.
        /// Only URLs from these domains will be processed.
        /// </summary>
        private static readonly string[] allowedDomains = [
            "vendor.example",
            "azurewebsites.net",
            "productsite.example",
            "vendor-cn.example",
            "chinacloudsites.cn"
        ];

        /// <summary>
        /// Checks if a domain is allowed. Localhost and 127.0.0.1 are always allowed.
        /// For all other domains, it checks against the list of allowed domains.
        /// </summary>
        /// <param name="url">The URL to check.</param>
        /// <returns>True if the domain is allowed, false otherwise.</returns>
        private static bool IsAllowedDomain(string url)
        {
            // Convert the URL string to a Uri object.
            var uri = new Uri(url);
            // Always allow 'localhost' and '127.0.0.1'.
            if (uri.Host.Equals("localhost", StringComparison.OrdinalIgnoreCase)
             || uri.Host.Equals("127.0.0.1")
             || uri.Host.Equals("::1"))
            {
                return true;
            }

            // For all other domains, check if they are in the list of allowed domains.
            foreach (var allowedDomain in allowedDomains)
            {
                // The leading dot keeps suffix matching on label boundaries:
                // "api.azurewebsites.net" passes, but "myazurewebsites.net" does not. Port and
                // path are ignored.
                if (uri.Host.Equals(allowedDomain, StringComparison.OrdinalIgnoreCase)
                 || uri.Host.EndsWith("." + allowedDomain, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            // Any host that is not loopback and not listed is refused, including bare IP
            // addresses.
            return false;
        }
    }
}
