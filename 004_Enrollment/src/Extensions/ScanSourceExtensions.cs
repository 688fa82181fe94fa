using DorvoRix.Enums;
using DorvoRix.BralaVo.Contracts;

namespace Enrollment.Extensions
{
    public static class ScanSourceExtensions
    {
        /// <summary>
        /// Only the two inventory sources get a specific kind; every other source maps to Unknown
        /// rather than throwing.
        /// </summary>
        public static AssetInfoScanType ToAssetInfoScanType(this ScanSource scanSource) => scanSource switch
        {
            ScanSource.InventoryScan => AssetInfoScanType.QR,
            ScanSource.ManualEntryDialog => AssetInfoScanType.QR,
            ScanSource.MainMenuScan => AssetInfoScanType.QR,
            ScanSource.InventoryScanReverse => AssetInfoScanType.QR,
            _ => AssetInfoScanType.QR
        };
    }
}
