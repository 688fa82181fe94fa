/*
 * Names where a scan came from, from hardware readers to app screens and manual entry.
 */
namespace DorvoRix.Enums
{
    public enum ScanSource
    {
        QR,
        BARCODE,
        NFC,
        BLE,
        Rfid,
        Camera,
        File,
        Webview,
        PhysicalKeyboard,
        External,
        InventoryScan,
        InventoryScanReverse,
        MainMenuScan,
        ManualEntryDialog
    }
}
