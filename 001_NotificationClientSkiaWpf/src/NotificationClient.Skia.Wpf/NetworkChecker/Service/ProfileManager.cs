/*
 * Loads a JSON host configuration and answers per-host questions about it: which hosts to test,
 * their category and status, and the result expected under the current proxy profile. LoadConfig
 * must run before GetHosts, which throws otherwise; the other lookups fall back to defaults
 * ("unknown", "running", an all-Pass expectation) when nothing is loaded. A host key matches
 * either exactly or, when it holds one asterisk, by the prefix and suffix around it, and the first
 * matching key in enumeration order decides. SetProfile chooses which expectation block
 * GetExpectedResult applies.
 */
using Newtonsoft.Json;
using NotificationClient.Skia.Wpf.NetworkChecker.Interfaces;
using NotificationClient.Skia.Wpf.NetworkChecker.Models;
using System.Collections.Generic;
using System.Linq;

namespace NotificationClient.Skia.Wpf.NetworkChecker.Service
{
    public class ProfileManager : IConfigLoader
    {
        private Config _config;
        /// <summary>
        /// Compared case-sensitively against the names of ProxyType.None and ProxyType.Manual; any
        /// other value, such as the AutoDetect name, leaves the default expectation unchanged.
        /// </summary>
        private string _currentProfile;

        public ProfileManager()
        {
            _currentProfile = nameof(ProxyFramework.Models.ProxyType.None);
        }

        public void LoadConfig(string jsonContent)
        {
            // Replaces any previously loaded config, so every later lookup reads the new host set.
            _config = JsonConvert.DeserializeObject<Config>(jsonContent);
        }

        public List<string> GetHosts()
        {
            if (_config == null)
                throw new System.InvalidOperationException("Configuration not loaded");

            // Only a status of "ignore" in any casing drops a host; a missing status counts as
            // "running", so "Ignore" is dropped while null is kept.
            return _config.Hosts
                .Where(h => (h.Value.Status?.ToLower() ?? "running") != "ignore")
                .Select(h => h.Key)
                .ToList();
        }

        public TestResult GetExpectedResult(string hostName)
        {
            // Default when no key matches: empty IP and network, SSL and connection Pass, no
            // expected fail code.
            TestResult result = new TestResult("", "", "Pass", "Pass", null, string.Empty);

            if (_config != null && _config.Hosts != null)
            {
                foreach (var host in _config.Hosts.Keys)
                {
                    if (host.Contains("*"))
                    {
                        var parts = host.Split('*');
                        // Key "api.*.net" splits into "api." and ".net", so "api.eu.net" matches;
                        // a key with two asterisks splits into three parts and never matches, nor
                        // is it compared exactly.
                        if (parts.Length == 2 && hostName.StartsWith(parts[0]) && hostName.EndsWith(parts[1]))
                        {
                            var hostConfig = _config.Hosts[host];
                            if (hostConfig != null)
                            {
                                if ((_currentProfile == nameof(ProxyFramework.Models.ProxyType.None) && hostConfig.NoProxy != null) ||
                                    (_currentProfile == nameof(ProxyFramework.Models.ProxyType.Manual) && hostConfig.ExplicitTrustedProxy != null))
                                {
                                    // The guard above makes sure the block chosen here (NoProxy
                                    // for None, ExplicitTrustedProxy for Manual) is non-null.
                                    var profile = _currentProfile == nameof(ProxyFramework.Models.ProxyType.None) ? hostConfig.NoProxy : hostConfig.ExplicitTrustedProxy;
                                    result = ApplyProfileExpectation(result, profile);
                                }
                            }
                            // Stops at the first matching key even when no override was applied,
                            // so a later exact key for the same host is never consulted.
                            break;
                        }
                    }
                    else if (host == hostName)
                    {
                        var hostConfig = _config.Hosts[host];
                        if (hostConfig != null)
                        {
                            if ((_currentProfile == nameof(ProxyFramework.Models.ProxyType.None) && hostConfig.NoProxy != null) ||
                                (_currentProfile == nameof(ProxyFramework.Models.ProxyType.Manual) && hostConfig.ExplicitTrustedProxy != null))
                            {
                                var profile = _currentProfile == nameof(ProxyFramework.Models.ProxyType.None) ? hostConfig.NoProxy : hostConfig.ExplicitTrustedProxy;
                                result = ApplyProfileExpectation(result, profile);
                            }
                        }
                        break;
                    }
                }
            }

            return result;
        }

        public string GetCategory(string hostName)
        {
            if (_config != null && _config.Hosts != null)
            {
                foreach (var host in _config.Hosts.Keys)
                {
                    if (host.Contains("*"))
                    {
                        var parts = host.Split('*');
                        if (parts.Length == 2 && hostName.StartsWith(parts[0]) && hostName.EndsWith(parts[1]))
                        {
                            // Uses the same first-match rule as GetExpectedResult; a null entry or
                            // category gives "unknown".
                            return _config.Hosts[host]?.Category ?? "unknown";
                        }
                    }
                    else if (host == hostName)
                    {
                        return _config.Hosts[host]?.Category ?? "unknown";
                    }
                }
            }
            return "unknown";
        }

        public string GetStatus(string hostName)
        {
            if (_config != null && _config.Hosts != null)
            {
                foreach (var host in _config.Hosts.Keys)
                {
                    if (host.Contains("*"))
                    {
                        var parts = host.Split('*');
                        if (parts.Length == 2 && hostName.StartsWith(parts[0]) && hostName.EndsWith(parts[1]))
                        {
                            // Lowercased so callers can compare against "ignore" and "running"; a
                            // missing status gives "running", matching the default in GetHosts.
                            return _config.Hosts[host]?.Status?.ToLower() ?? "running";
                        }
                    }
                    else if (host == hostName)
                    {
                        return _config.Hosts[host]?.Status?.ToLower() ?? "running";
                    }
                }
            }
            return "running";
        }

        public void SetProfile(string profile)
        {
            _currentProfile = profile;
        }

        private TestResult ApplyProfileExpectation(TestResult baseResult, ProfileExpectations profile)
        {
            // Each non-null profile field overrides the base, but ExpectedFailCode is always taken
            // from the profile, even when null; IP is kept from the base.
            return new TestResult(
                baseResult.IP,
                profile.Network ?? baseResult.Network,
                profile.SSL ?? baseResult.SSL,
                profile.Connection ?? baseResult.Connection,
                profile.ExpectedFailCode,
                string.Empty // DnsResolutionMethod unknown at config-expectation time
            );
        }

        public delegate void Logger(string message);
    }
}
