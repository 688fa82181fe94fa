/*
 * Holds one scanned identifier string together with the scan type it came from.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class AssetScan
    {
        public string Identifier { get; set; }
        public AssetInfoScanType ScanType { get; set; }
    }
}
