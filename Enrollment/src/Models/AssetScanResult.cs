using DorvoRix.Models;

namespace Enrollment.Models
{
    /// <summary>
    /// A code scanned to look up an asset (and so its location).
    /// </summary>
    public class AssetScanResult : ScanResult
    {
    }
}
