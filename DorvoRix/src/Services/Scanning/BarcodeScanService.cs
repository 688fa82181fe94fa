/*
 * Opens the ZXing mobile camera scanner and returns its decoded Result, creating a new
 * MobileBarcodeScanner on every call. The parameterless overload keeps the default overlay and
 * shows the translated "SC_ViewFinder" caption at the bottom. The other overload lets the caller
 * choose the overlay and both captions.
 */
using DorvoRix.Services.Resource;
using System;
using System.Threading.Tasks;
using ZXing;
using ZXing.Mobile;

namespace DorvoRix.Services.Scanning
{
    public class BarcodeScanService: IBarcodeScanService
    {
        private readonly IResourceService resourceService;

        public BarcodeScanService()
        {
            resourceService = IoCContainer.Container.GetRequiredService<IResourceService>();
        }


        /// <summary>
        /// Starts the Barcode Scanner
        /// </summary>
        public async Task<Result> Scan()
        {
            MobileBarcodeScanner scanner = new MobileBarcodeScanner();
            
            scanner.BottomText = resourceService.GetTranslation("SC_ViewFinder");
            Result scanResult = await scanner.Scan();

            return scanResult;
        }

        public async Task<Result> Scan(bool useDefaultOverlay, string topText, string bottomText)
        {
            MobileBarcodeScanner scanner = new MobileBarcodeScanner();

            // The flag is inverted here: passing false sets UseCustomOverlay to true.
            scanner.UseCustomOverlay = !useDefaultOverlay;
            scanner.TopText = topText;
            // Only a null bottomText falls back to the translated caption; an empty string is
            // shown as given. A null topText is passed through unchanged.
            scanner.BottomText = bottomText ?? resourceService.GetTranslation("SC_ViewFinder");

            return await scanner.Scan();
        }
    }
}
