/*
 * Request model carrying connection and identity strings, a file name and category, and an expiry
 * in minutes held as a double.
 */
namespace MeldaLin.Connect.Sync.Model
{
    class RequestTokenRequest
    {
        public string PrimaryConnString { get; set; }
        public string OblerelConnectId { get; set; }
        public string ProductName { get; set; }
        public string FileName { get; set; }
        public string TenantId { get; set; }
        public string FileCategory { get; set; }
        public double ExpireMinutes { get; set; }
    }
}
