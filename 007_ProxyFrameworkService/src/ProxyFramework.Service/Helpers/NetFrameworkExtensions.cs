#if NETFRAMEWORK
using System.Net;
using System.Net.Http;

namespace ProxyFramework.Helpers
{
    /// <summary>
    /// The members of newer .NET that ProxyFramework's files call and .NET Framework 4.8 lacks, for the net48 build (miravex).
    /// </summary>
    internal static class NetFrameworkExtensions
    {
        extension(HttpClient)
        {
            /// <summary>
            /// The process-wide proxy of HttpClient: on .NET Framework a handler without a proxy of its own uses
            /// WebRequest.DefaultWebProxy.
            /// </summary>
            public static IWebProxy DefaultProxy
            {
                get => WebRequest.DefaultWebProxy;
                set => WebRequest.DefaultWebProxy = value;
            }
        }
    }
}
#endif
