/*
 * Loads a configuration from JSON text, then answers per-host questions: the list of hosts and,
 * for each, its expected test result, category and status, with a settable profile.
 */
using NotificationClient.Skia.Wpf.NetworkChecker.Models;
using System.Collections.Generic;

namespace NotificationClient.Skia.Wpf.NetworkChecker.Interfaces
{
    public interface IConfigLoader
    {
        void LoadConfig(string jsonContent);
        List<string> GetHosts();
        TestResult GetExpectedResult(string hostName);
        string GetCategory(string hostName);
        string GetStatus(string hostName);
        void SetProfile(string profile);
    }
}
