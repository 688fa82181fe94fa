/*
 * Looks up a tag by scan type and scanned code.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class TagInfoRequest
    {
        public AssetInfoScanType ScanType { get; set; }
        public string Code { get; set; }
    }
}
