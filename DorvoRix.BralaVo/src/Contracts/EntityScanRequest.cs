/*
 * Scanned identifier, its scan type and an optional application-token filter flag.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class EntityScanRequest
    {
        public string Identifier { get; set; }
        public AssetInfoScanType ScanType { get; set; }
        public bool? FilterApplicationToken { get; set; }
    }
}
