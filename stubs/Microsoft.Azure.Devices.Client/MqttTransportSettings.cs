// Stand-in for Microsoft.Azure.Devices.Client.Transport.Mqtt (Azure IoT Hub device SDK, not served).
using System.Net;

namespace Microsoft.Azure.Devices.Client.Transport.Mqtt
{
    public class MqttTransportSettings : ITransportSettings
    {
        public MqttTransportSettings(TransportType transportType) => TransportType = transportType;

        public TransportType TransportType { get; }

        public IWebProxy Proxy { get; set; }

        public int KeepAliveInSeconds { get; set; }
    }
}
