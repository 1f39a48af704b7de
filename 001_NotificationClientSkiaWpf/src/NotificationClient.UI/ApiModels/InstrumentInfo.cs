/*
 * Shape of instrument.json as read by DataGridDataSource, which uses the connect id and primary
 * connection string in the nested block for its warning and snooze calls.
 */
namespace NotificationClient.ApiModels
{
    public class InstrumentInfo
    {
        public OblerelConnectInfo OblerelConnect { get; set; } = new OblerelConnectInfo();
    }

    public class OblerelConnectInfo
    {
        public string OblerelConnectId { get; set; }
        public string TenantId { get; set; }
        public string SerialNumber { get; set; }
        public string Product { get; set; }
        public string BrokerUrl { get; set; }
        public string PrimaryConnString { get; set; }
        public string AesString { get; set; }
    }
}
