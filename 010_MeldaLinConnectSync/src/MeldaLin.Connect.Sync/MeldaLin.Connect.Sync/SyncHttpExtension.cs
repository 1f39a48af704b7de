/*
 * Sends an HTTP request through one static HttpClient shared by all calls. It returns the status
 * code together with the raw response body.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace MeldaLin.Connect.Sync
{
    internal static class SyncHttpExtension
    {
        private static readonly HttpClient httpClient = new HttpClient();

        internal class Request
        {
            public HttpStatusCode HttpResponseCode { get; set; }
            public string Json { get; set; }
        }

        public static async Task<Request> SendRequestAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            using (var response = await httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false))
            {
                // The body is read whatever the status, so error replies come back as a code and
                // text rather than an exception. The response is disposed after the body is read.
                var json = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                return new Request() { HttpResponseCode = response.StatusCode, Json = json };
            }
        }
    }
}
