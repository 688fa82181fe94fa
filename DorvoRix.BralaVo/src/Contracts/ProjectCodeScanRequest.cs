/*
 * Request body carrying a single scanned project code string.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class ProjectCodeScanRequest
    {
        public string Code { get; set; }
    }
}
