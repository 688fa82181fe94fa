using DorvoRix.Enums;
using DorvoRix.Models;
using DorvoRix.BralaVo.Contracts;

namespace Enrollment.Utils.Mapping
{
    /// <summary>
    /// Fills identifier and scan type; other fields of a passed-in request are left unchanged.
    /// </summary>
    public class ScanResultToAssetInfoRequestMapper : IMapper<ScanResult, AssetInfoRequest>
    {
        public AssetInfoRequest Map(ScanResult from, AssetInfoRequest to = null)
        {
            if (to == null)
            {
                to = new AssetInfoRequest();
            }

            to.Identifier = from.Value;
            to.ScanType = ScanSourceToAssetInfoScanTypeMapper(from.Source);

            return to;
        }

        /// <summary>
        /// NFC is sent as NFC, and so is any source not listed, so new ScanSource values fall back
        /// to NFC; barcodes and QR codes go out as QR.
        /// </summary>
        public static AssetInfoScanType ScanSourceToAssetInfoScanTypeMapper(ScanSource from)
        {
            return from switch
            {
                ScanSource.Rfid => AssetInfoScanType.NFC,
                ScanSource.NFC => AssetInfoScanType.NFC,
                ScanSource.BARCODE => AssetInfoScanType.QR,
                ScanSource.QR => AssetInfoScanType.QR,
                _ => AssetInfoScanType.NFC
            };
        }
    }
}
