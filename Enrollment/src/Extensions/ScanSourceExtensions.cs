using DorvoRix.Enums;
using DorvoRix.BralaVo.Contracts;

namespace Enrollment.Extensions
{
    public static class ScanSourceExtensions
    {
        /// <summary>
        /// The back end knows QR, NFC and BLE only; the inventory, manual and menu sources all map to
        /// QR rather than throwing.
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
