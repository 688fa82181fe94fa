using DorvoRix.Enums;

namespace DorvoRix.Models
{
    /// <summary>
    /// A value read by one of the scanners (camera, hardware scanner, NFC, BLE) and where it came
    /// from.
    /// </summary>
    public class ScanResult
    {
        public string Value { get; set; }

        public ScanSource Source { get; set; }
    }
}
