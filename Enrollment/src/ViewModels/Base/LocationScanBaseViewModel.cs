/*
 * Turns scanned codes into the stock location of the matching asset. QR and NFC scans go to
 * HandleInternalScanningAsync, and DataWedge messages go to the base HardwareScan. The internal
 * handler looks the code up through bralaVo, plays a good or bad sound and raises
 * LocationScanEventHandler with the location, or with null when none was found. The QR handler is
 * attached once in the constructor, while NFC and DataWedge listening is added in OnAppearing and
 * removed in OnDisappearing.
 */
using Enrollment.Models;
using Enrollment.Resources;
using Enrollment.Utils;
using Plugin.SimpleAudioPlayer;
using DorvoRix.Enums;
using DorvoRix.Interfaces;
using DorvoRix.Models;
using DorvoRix.Services.DevicePermission;
using DorvoRix.Services.Navigation;
using DorvoRix.Services.Resource;
using DorvoRix.Services.Scanning;
using DorvoRix.Services.Scanning.ACR;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.Utils;
using DorvoRix.ViewModels.Base;
using DorvoRix.ViewModels.PopUps;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Enrollment.ViewModels.Base
{
    public class LocationScanBaseViewModel : ScanBaseViewModel
    {
        public readonly IBralaVoService bralaVo;
        private readonly IDevicePermissionService permissionService;
        private readonly Mapper mapper;

        private ISimpleAudioPlayer goodAudioPlayer;
        private ISimpleAudioPlayer badAudioPlayer;

        public event EventHandler<LocationModel> LocationScanEventHandler;
        /// <summary>
        /// Kept in a field so the same delegate instance can be removed again; a new lambda would
        /// not match on removal and would leave the old subscription attached.
        /// </summary>
        private EventHandler<ScanResult> nfcScanResultHandler;
public LocationScanBaseViewModel(
            INavigationService navigation,
            IBarcodeScanService barcodeScanService,
            IBralaVoService bralaVo,
            Mapper mapper,
            IDevicePermissionService permissionService,
            IResourceService resourceService,
            IExternalReaderService externalReaderService
            ) : base(navigation, barcodeScanService, permissionService, resourceService, externalReaderService)
        {
            this.bralaVo = bralaVo;
            this.mapper = mapper;
            this.permissionService = permissionService;

            ShowTagDetected = false;

            // This lambda is not stored, so it stays attached for the lifetime of the view model.
            QRScanEventHandler += async (s, e) => await HandleInternalScanningAsync(s, e);
            nfcScanResultHandler = async (s, e) => await HandleInternalScanningAsync(s, e);

            // Both players are created once and reused for every scan.
            goodAudioPlayer = SoundHelper.GetAudioPlayer(SoundType.GoodScan);
            badAudioPlayer = SoundHelper.GetAudioPlayer(SoundType.BadScan);
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

  
            // NFC and DataWedge scans are only listened for while the page is visible; QR scans
            // stay subscribed from the constructor on. Removing before adding keeps a single
            // subscription when OnAppearing runs more than once without OnDisappearing in between.
            NFCScanEventHandler -= nfcScanResultHandler;
            NFCScanEventHandler += nfcScanResultHandler;
            
            // Unsubscribing first keeps one DataWedge callback per view model when OnAppearing
            // repeats.
            MessagingCenter.Unsubscribe<string>(this, "DataWedge");
            MessagingCenter.Subscribe<string>(this, "DataWedge", (value) =>
            {
                HardwareScan(value);
            });
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
            NFCScanEventHandler -= nfcScanResultHandler;
            MessagingCenter.Unsubscribe<string>(this, "DataWedge");
        }

        private async Task HandleInternalScanningAsync(object sender, ScanResult scanResult)
        {
                AssetScanResult scanresult = mapper
                    .MapThis<ScanResult>(scanResult)
                    .To<AssetScanResult>();
                LocationModel assetLocation = null;
                // A null result or an empty value skips the lookup and the sounds, and subscribers
                // receive null.
                if (scanResult != null && !string.IsNullOrEmpty(scanResult.Value))
                {
                    var (response, assetInfo) = await bralaVo
                    .PostAssetByCode(mapper.MapThis<ScanResult>(scanResult).To<AssetInfoRequest>());

                    // A lookup that succeeds but returns no CostStockLocation counts as a bad
                    // scan.
                    if (response.Success && assetInfo?.CostStockLocation != null)
                    {
                        goodAudioPlayer.Play();
                        assetLocation = new LocationModel(assetInfo.CostStockLocation);
                    }
                    else
                    {
                        badAudioPlayer.Play();
                    }
                }

                // Raised for each scan that reaches this method, with null when no location was
                // found, so handlers must accept null.
                LocationScanEventHandler?.Invoke(this, assetLocation);
        }
    }
}
