/*
 * Supplies the network mapper JSON as a string, offering both an awaitable and a blocking way to
 * get it.
 */
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using NotificationClient.Skia.Wpf.NetworkChecker.Models;
using Microsoft.Win32;
namespace NotificationClient.Shared.Services
{
    public interface INetworkMapperService
    {
        Task<string> GetNetworkMapperJsonAsync();
        string GetNetworkMapperJson();
    }
}
