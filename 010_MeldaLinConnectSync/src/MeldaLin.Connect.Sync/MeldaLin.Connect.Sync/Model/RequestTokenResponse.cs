/*
 * Response model that exposes only an integer ErrorCode property.
 */
namespace MeldaLin.Connect.Sync.Model
{
   class RequestTokenResponse
    {
        public int ErrorCode { get; set; }      
    }
}
