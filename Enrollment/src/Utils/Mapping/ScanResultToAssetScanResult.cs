/*
 * Copies a scan result's value and source into an asset scan result, reusing a passed-in target
 * when one is given.
 */
using Enrollment.Models;
using DorvoRix.Models;

namespace Enrollment.Utils.Mapping
{
    public class ScanResultToAssetScanResult : IMapper<ScanResult, AssetScanResult>
    {
        public AssetScanResult Map(ScanResult from, AssetScanResult to = null)
        {
            if (to == null)
            {
                to = new AssetScanResult();
            }

            to.Value = from.Value;
            to.Source = from.Source;

            return to;
        }
    }
}
