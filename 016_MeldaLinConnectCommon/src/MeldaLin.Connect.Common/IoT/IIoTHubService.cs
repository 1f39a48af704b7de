using System.Net;

namespace MeldaLin.Connect.Common.IoT
{
    /// <summary>
    /// The device's connection to the IoT Hub: cloud-to-device messages in, device-to-cloud messages out.
    /// </summary>
    public interface IIoTHubService : IDisposable
    {
        event EventHandler<string>? MessageReceived;

        /// <summary>
        /// The proxy argument may be left out; it then defaults to null.
        /// </summary>
        Task Connect(string connectionString, IWebProxy? proxy = null);

        Task SendMessageToIoTHubAsync(string message);
    }
}
