using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using ZXing;

namespace DorvoRix.Services.Scanning
{
    public interface IBarcodeScanService
    {
        /// <summary>
        /// Returns ZXing's decoded Result, which holds the text and the barcode format.
        /// </summary>
        Task<Result> Scan();

        /// <summary>
        /// Scans with the scanner's own overlay (useDefaultOverlay) or none, showing topText above
        /// and bottomText under the viewfinder; a null bottomText shows the default hint.
        /// </summary>
        Task<Result> Scan(bool useDefaultOverlay, string topText, string bottomText);
    }
}
