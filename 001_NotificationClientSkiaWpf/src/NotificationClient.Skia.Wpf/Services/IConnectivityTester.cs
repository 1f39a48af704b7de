/*
 * Asynchronous reachability check of a URL, with a timeout defaulting to 30 seconds.
 */
using System.Threading.Tasks;

namespace NotificationClient.Services
{
    public interface IConnectivityTester
    {
        Task<bool> TestConnectivityAsync(string testUrl,int timeoutSeconds = 30);
    }
}
