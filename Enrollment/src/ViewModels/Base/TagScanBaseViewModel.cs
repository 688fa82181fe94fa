/*
 * Base view model for tag-scanning screens: QR and NFC scan events both go to
 * HandleInternalScanningAsync. That method maps the scan, posts it to bralaVo for tag info, sets
 * flags from the HTTP outcome, plays a good or bad sound and raises TagScanEventHandler. The QR
 * handler is attached once in the constructor. The NFC handler and the DataWedge message
 * subscription are attached in OnAppearing and removed in OnDisappearing, so they act only while
 * the page is shown.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Enrollment.Extensions;
using Enrollment.Models;
using Enrollment.Utils;
using Enrollment.ViewModels.Popups;
using DorvoRix.Enums;
using DorvoRix.Models;
using DorvoRix.Services.DevicePermission;
using DorvoRix.Services.Internet;
using DorvoRix.Services.Navigation;
using DorvoRix.Services.Resource;
using DorvoRix.Services.Scanning;
using DorvoRix.Services.Scanning.ACR;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.Utils;
using DorvoRix.ViewModels.Base;
using Xamarin.Forms;
using Plugin.SimpleAudioPlayer;

namespace Enrollment.ViewModels.Base
{
    public class TagScanBaseViewModel : ScanBaseViewModel
    {
        public readonly IBralaVoService bralaVo;
        private readonly Mapper mapper;
        /// <summary>
        /// The handlers are stored in fields so that the same delegate instance can later be
        /// removed from the event.
        /// </summary>
        private EventHandler<ScanResult> qrScanResultHandler;
        private EventHandler<ScanResult> nfcScanResultHandler;
        private readonly INoInternetService noInternetService;
        private ISimpleAudioPlayer goodAudioPlayer;
        private ISimpleAudioPlayer badAudioPlayer;

        public ICommand NFCScanCommand => new Command(NfcStartListening);

        public TagScanBaseViewModel(INavigationService navigation, IBarcodeScanService barcodeScanService,
            IBralaVoService bralaVo, Mapper mapper, IDevicePermissionService devicePermissionService,
            IResourceService resourceService, INoInternetService noInternetService,
            IExternalReaderService externalReaderService) : base(navigation, barcodeScanService, devicePermissionService,
            resourceService, externalReaderService)
        {
            this.bralaVo = bralaVo;
            this.mapper = mapper;
            this.noInternetService = noInternetService;
            goodAudioPlayer = SoundHelper.GetAudioPlayer(SoundType.GoodScan);
            badAudioPlayer = SoundHelper.GetAudioPlayer(SoundType.BadScan);

            this.qrScanResultHandler = async (object s, ScanResult e) => await HandleInternalScanningAsync(s, e);
            this.nfcScanResultHandler = async (object s, ScanResult e) => await HandleInternalScanningAsync(s, e);
            this.QRScanEventHandler += qrScanResultHandler;
        }

        public event EventHandler<TagScanResult> TagScanEventHandler;

        public override void OnAppearing()
        {
            base.OnAppearing();
            // Removing before adding keeps exactly one subscription, even if OnAppearing runs
            // twice without OnDisappearing in between.
            this.NFCScanEventHandler -= nfcScanResultHandler;
            this.NFCScanEventHandler += nfcScanResultHandler;
            
            // The same unsubscribe-then-subscribe order for the DataWedge message keeps a hardware
            // scan from being handled twice.
            MessagingCenter.Unsubscribe<string>(this, "DataWedge");
            MessagingCenter.Subscribe<string>(this, "DataWedge", value =>
            {
                this.HardwareScan(value);
            });
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
            this.NFCScanEventHandler -= nfcScanResultHandler;
            MessagingCenter.Unsubscribe<string>(this, "DataWedge");
        }

        /// <summary>
        /// Shows the scan behaviour popup, handing it continueWithScan to call later, when an error
        /// must be shown for a known unit; otherwise it continues at once with false.
        /// </summary>
        public async Task CheckScanBehaviour(UnitMo unitMo, Action<bool> continueWithScan, bool showError,
            bool errorOptionTransfer)
        {
            if (showError && unitMo != null)
            {
                var model = new ScanBehaviourModel
                {
                    TransferOption = errorOptionTransfer,
                    ContinueAction = continueWithScan,
                    AssetId = unitMo.Id,
                    AssetDescription = unitMo.Name,
                    SourceLocation = unitMo.LastCostStockLocation,
                    SourceLocationDescription = unitMo.LastCostStockLocationDescription
                };

                await navigationService.ShowPopupAsync<ScanBehaviourPopupViewModel>(model);
                return;
            }

            // Reached when showError is false or unitMo is null.
            continueWithScan?.Invoke(false);
        }

        /// <summary>
        /// When the value is missing, the server call is skipped and the event carries the plainly
        /// mapped result.
        /// </summary>
        private async Task HandleInternalScanningAsync(object sender, ScanResult scanResult)
        {
            var tagScanResult = this.mapper.MapThis(scanResult).To<TagScanResult>();

            if (scanResult != null && !string.IsNullOrEmpty(scanResult.Value))
            {
                var tagInfo = mapper.MapThis(scanResult).To<TagInfoRequest>();

                if (scanResult.Source == ScanSource.QR)
                {
                    // QR codes are upper-cased with the invariant culture before lookup, so "ab12"
                    // is sent as "AB12"; other sources keep their case.
                    tagInfo.Code = tagInfo.Code.ToUpperInvariant();
                }

                var (response, tagResponse) = await bralaVo.PostTagInfo(tagInfo);
                if (response.Success)
                {
                    // A successful response with no body still counts as a good scan, but the tag
                    // info stays unset.
                    if (tagResponse != null)
                    {
                        tagScanResult.TagInfoResponse = tagResponse;
                        tagScanResult.ShowError = tagResponse.ShowError;
                        tagScanResult.ErrorOptionTransfer = tagResponse.ErrorOptionTransfer;
                    }

                    goodAudioPlayer.Play();
                }
                else if (HttpStatusCode.NotFound.Equals(response.StatusCode))
                {
                    // A 404 means either no access to the entity or no such tag; the reason phrase
                    // tells the two apart.
                    if (response.ReasonPhrase.Matches(ReasonPhrase.ERROR_INSUFFICIENT_ENTITY_ACCESS))
                        tagScanResult.NoPermission = true;
                    else
                        tagScanResult.NotFound = true;

                    badAudioPlayer.Play();
                }
                else if (HttpStatusCode.BadRequest.Equals(response.StatusCode))
                {
                    // A 400 sets NoLocation only when the body mentions the location-required
                    // error; otherwise no flag is set, but the event still fires.
                    if(response.Content.Contains(ReasonPhrase.ERROR_LOCATION_REQUIRED.ToString()))
                        tagScanResult.NoLocation = true;
                    
                    badAudioPlayer.Play();
                }
                else if (await noInternetService.HasInternet(true))
                {
                    // Any other failure while online counts as a server error.
                    tagScanResult.serverError = true;
                    
                    badAudioPlayer.Play();
                }
                else
                {
                    // Failures while offline end here, so no result event is raised for them.
                    return;
                }
            }

            this.TagScanEventHandler?.Invoke(this, tagScanResult);
        }
    }
}
