namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Raw scan that could not be matched to a known asset.
    /// </summary>
    public class InventoryScanMo
    {
        //<summary>
        // Scanned code
        //</summary>
        public string ScanCode { get; set; }

        //<summary>
        // Scan type
        //</summary>
        public AssetInfoScanType ScanType { get; set; }
    }
}
