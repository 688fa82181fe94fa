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
            ScanSource.InventoryScan => AssetInfoScanType.Inventory,
            ScanSource.ManualEntryDialog => AssetInfoScanType.Unknown,
            ScanSource.MainMenuScan => AssetInfoScanType.Unknown,
            ScanSource.InventoryScanReverse => AssetInfoScanType.Permission,
            _ => AssetInfoScanType.Unknown
        };
    }
}
