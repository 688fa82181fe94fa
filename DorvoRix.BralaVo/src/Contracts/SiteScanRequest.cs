/*
 * Request body carrying one scanned RszRegistrationId string.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class SiteScanRequest
    {
        public string RszRegistrationId { get; set; }
    }
}
