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
    }
}
