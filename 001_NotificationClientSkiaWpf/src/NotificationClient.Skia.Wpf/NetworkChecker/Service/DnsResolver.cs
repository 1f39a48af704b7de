using ProxyFramework.Helpers;
using ProxyFramework.Models;
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace NotificationClient.Skia.Wpf.NetworkChecker.Service
{
    /// <summary>
    /// Resolves a host for the network check: by this machine's DNS, else, behind a manual proxy,
    /// leaves the name to the proxy (method "TCP": the proxy resolves it on CONNECT).
    /// </summary>
    public static class DnsResolver
    {
        public class Result
        {
            public string[] IPs { get; }
            public string Method { get; }

            public Result(string[] ips, string method)
            {
                IPs = ips;
                Method = method;
            }
        }

        public static Result ResolveWithFallback(string hostName, NetworkCredential? proxyCredential = null)
        {
            try
            {
                var addresses = Dns.GetHostAddresses(hostName);
                if (addresses.Length > 0)
                    return new Result(addresses.Select(a => a.ToString()).ToArray(), "DNS");
            }
            catch (Exception ex) when (ex is SocketException || ex is ArgumentException)
            {
                // Not resolved here; a proxy may still reach it
            }

            var settings = ProxyHelper.GetSavedProxySettings();
            if (settings?.ProxyType == ProxyType.Manual && !string.IsNullOrWhiteSpace(settings.ProxyAddress))
                return new Result(new[] { hostName }, "TCP");

            return new Result(Array.Empty<string>(), "DNS");
        }
    }
}
