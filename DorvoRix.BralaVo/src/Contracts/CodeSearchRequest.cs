/*
 * Same two fields as AssetScan: an identifier string and its scan type.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class CodeSearchRequest
    {
        public string Identifier { get; set; }
        public AssetInfoScanType ScanType { get; set; }
    }
}
