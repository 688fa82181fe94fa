/*
 * Links scanned tags to the single consumable held in Consumable. Scans raised by the base class
 * reach HandleScanningAsync, which first turns a failed scan or any problem flag into an error
 * popup. Tags that are unknown or not yet linked become a link request aimed at Consumable.
 * TryLink then rejects A_TAG and A_TRACK tags and posts the request. On success it marks the
 * result as linked and opens consumable details; when the server refuses, it hands the reason to
 * the limit service along with a retry that overrides the soft limit.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Enrollment.Models;
using Enrollment.Services.Limit;
using Enrollment.Utils;
using Enrollment.ViewModels.Base;
using Enrollment.ViewModels.DetailsConsumable;
using Enrollment.ViewModels.SearchEntity;
using MvvmHelpers;
using DorvoRix.Services.DevicePermission;
using DorvoRix.Services.Internet;
using DorvoRix.Services.Navigation;
using DorvoRix.Services.Resource;
using DorvoRix.Services.Scanning;
using DorvoRix.Services.Scanning.ACR;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.Utils;
using DorvoRix.ViewModels.PopUps;
using Xamarin.Forms;

namespace Enrollment.ViewModels.TagDetail
{
    public class TagDetectionViewModel : TagScanBaseViewModel
    {
        private readonly INavigationService navigation;
        /// <summary>
        /// This service is used only when the server refuses a link in TryLink.
        /// </summary>
        private readonly ILimitService limitService;

        public ICommand ManualSearchCommand =>
           new Command(async () => await ShowManualSearchAsync());

        private ConsumableMo consumable;
        /// <summary>
        /// Title follows the consumable's description. Null and equal values are ignored, so
        /// setting null keeps the previous consumable and Title is rewritten only on a real change.
        /// </summary>
        public ConsumableMo Consumable
        {
            get => consumable;
            set
            {
                if (value == null || value.Equals(consumable))
                    return;

                SetProperty(ref consumable, value, nameof(Consumable));

                Title = Consumable?.Description;
            }
        }

        public TagDetectionViewModel(INavigationService navigation,
                        IBarcodeScanService barcodeScanService,
                        IBralaVoService bralaVo,
                        Mapper mapper,
                        IDevicePermissionService devicePermissionService,
                        ILimitService limitService,
                        IResourceService resourceService,
                        INoInternetService noInternetService,
                        IExternalReaderService externalReaderService) : base(navigation, barcodeScanService, bralaVo, mapper, devicePermissionService, resourceService, noInternetService, externalReaderService)
        {
            this.navigation = navigation;
            this.limitService = limitService;
            // The handler is attached once for the lifetime of the instance; this class never
            // removes it.
            TagScanEventHandler += async (s, e) => await HandleScanningAsync(s, e);
        }

        /// <summary>
        /// The problem flags are checked in order, and only the first one set produces a popup. For
        /// example, a result with both NotFound and NoLocation shows only scanNotFound. A result
        /// whose TagInfoResponse reports Linked matches no branch, so nothing is shown. A null
        /// result means the scan itself failed.
        /// </summary>
        private async Task HandleScanningAsync(object sender, TagScanResult scanResult)
        {
            if (scanResult != null)
            {
                if (scanResult.NotFound)
                    await Device.InvokeOnMainThreadAsync(async () =>
                        await navigation.ShowPopupAsync<DialogViewModel>(
                            new WarningDialogConfigModel(
                                Resources.Strings.scanNotFound,
                                null,
                                Resources.Strings.alertError,
                                true,
                                2000
                            )
                        )
                    );
                else if (scanResult.NoLocation)
                    await Device.InvokeOnMainThreadAsync(async () =>
                        await navigation.ShowPopupAsync<DialogViewModel>(
                            new WarningDialogConfigModel(
                                Resources.Strings.scanNoLocation,
                                null,
                                Resources.Strings.alertError,
                                true,
                                2000
                            )
                        )
                    );
                else if (scanResult.NoPermission)
                    await Device.InvokeOnMainThreadAsync(async () =>
                        await navigation.ShowPopupAsync<DialogViewModel>(
                            new WarningDialogConfigModel(
                                Resources.Strings.scanNoPermission,
                                null,
                                Resources.Strings.alertError,
                                true,
                                2000
                            )
                        )
                    );
                else if (scanResult.TagInfoResponse == null || !scanResult.TagInfoResponse.Linked)
                {
                    // The request always uses the QR scan type and the scanned value, whatever the
                    // result's Source, and targets the consumable currently held in Consumable.
                    var request = new TagLinkRequest
                    {
                        ScanType = AssetInfoScanType.QR,
                        ScanValue = scanResult.Value,
                        TargetType = LinkTargetType.CONSUMABLE,
                        TargetId = Consumable.Id,
                    };

                    await TryLink(scanResult, request);
                }
            }
            else
            {
                await Device.InvokeOnMainThreadAsync(async () =>
                    await navigation.ShowPopupAsync<DialogViewModel>(
                        new WarningDialogConfigModel(
                            Resources.Strings.scanFailed,
                            null,
                            Resources.Strings.alertError,
                            true,
                            2000
                        )
                    )
                );
            }
        }

        /// <summary>
        /// The first call passes overrideSoftLimit as false. After a refusal, the limit service
        /// receives a callback that runs this method again with the same result and request but
        /// with overrideSoftLimit set to true.
        /// </summary>
        async Task TryLink(TagScanResult scanResult, TagLinkRequest tagLinkRequest, bool overrideSoftLimit = false)
        {
            // The tag type can only be checked when the server already knows the tag. An unknown
            // tag, which has no TagInfoResponse, goes straight to the link request.
            if (scanResult?.TagInfoResponse != null)
            {
                if (TagType.A_TAG.Equals(scanResult.TagInfoResponse.TagType))
                {
                    await navigationService.ShowPopupAsync<DialogViewModel>(
                            new WarningDialogConfigModel(
                                Resources.Strings.errorLinkATagToConsumable,
                                null,
                                Resources.Strings.alertError,
                                true,
                                2000
                            )
                        );
                    return;
                }

                if (TagType.A_TRACK.Equals(scanResult.TagInfoResponse.TagType))
                {
                    await navigationService.ShowPopupAsync<DialogViewModel>(
                            new WarningDialogConfigModel(
                                Resources.Strings.errorLinkATrackToConsumable,
                                null,
                                Resources.Strings.alertError,
                                true,
                                2000
                            )
                        );
                    return;
                }
            }

            // The flag is written onto the same request object on every call, so a retry reuses
            // all the other fields unchanged.
            tagLinkRequest.OverrideSoftLimit = overrideSoftLimit;
            
            // Success is reported at two levels: response tells whether the call itself worked,
            // and tagLinkResponse tells whether the link was accepted.
            var (response, tagLinkResponse) = await bralaVo.PostTagLink(tagLinkRequest);

            if (response.Success)
            {
                if (tagLinkResponse.Success)
                {
                    // A tag that was unknown before linking has no TagInfoResponse, so one is
                    // created to carry the new linked state to the details page.
                    if (scanResult.TagInfoResponse == null)
                    {
                        scanResult.TagInfoResponse = new TagInfoResponse();
                    }

                    scanResult.TagInfoResponse.Linked = true;
                    scanResult.TagInfoResponse.Consumable = Consumable;
                    scanResult.TagInfoResponse.LinkedItemType = LinkType.CONSUMABLE;

                    await navigation.NavigateToAsync<DetailsConsumableInfoViewModel>(false, scanResult);
                }
                else
                {
                    // The refusal reason is passed on with a callback that retries with the soft
                    // limit overridden; whether that callback runs is up to the limit service.
                    await limitService.HandleResponseReason(tagLinkResponse.Reason, async () => await TryLink(scanResult, tagLinkRequest, overrideSoftLimit:true));
                }
            }
            else
            {
                // Because the call itself failed, only a generic error popup is shown and no retry
                // is offered.
                await navigation.ShowPopupAsync<DialogViewModel>(
                        new WarningDialogConfigModel(
                            Resources.Strings.errorMessage,
                            null,
                            Resources.Strings.alertError,
                            true,
                            2000
                        )
                    );
            }
        }

        /// <summary>
        /// Manual search opens in TryLink mode and receives Consumable as well. Unlike
        /// LinkSkuViewModel, this class makes no MessagingCenter subscription here.
        /// </summary>
        async Task ShowManualSearchAsync()
        {
            await RunIsBusyTaskAsync.Execute(async () =>
            {
                await navigation.NavigateToAsync<SearchAssetManualViewModel>(
                     keepLastFromBackStack: true, parameter: new LinkEntityConfig
                     {
                         Behaviour = SearchBehaviour.TryLink,
                         Consumable = Consumable
                     }
                    );
            });
        }
    }
}
