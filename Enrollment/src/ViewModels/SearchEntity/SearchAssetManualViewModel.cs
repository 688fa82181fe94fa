/*
 * Looks up a code that was typed in or scanned, then acts on it according to LinkEntity.Behaviour.
 * Typed codes go from SearchTagCommand through SearchTag, which fetches tag info from the gateway.
 * Scans raised by the base class arrive through TagScanEventHandler and HandleScanningAsync. Both
 * paths meet in ProcessInfo, which opens the matching details page, tries to link the code to
 * LinkEntity's asset or consumable, or publishes the result through MessagingCenter. TryLink
 * rejects unlinkable tag types and, when a link is refused, hands a soft-limit override retry to
 * the limit service.
 */
using System;
using Enrollment.Models;
using Enrollment.Resources;
using Enrollment.Services.Limit;
using Enrollment.Services.Location;
using Enrollment.ViewModels.Base;
using Enrollment.ViewModels.DetailsAsset;
using Enrollment.ViewModels.DetailsConsumable;
using Enrollment.ViewModels.DetailsSku;
using Enrollment.ViewModels.DetailsTag;
using DorvoRix.ViewModels.PopUps;
using DorvoRix.Services.DevicePermission;
using DorvoRix.Services.Internet;
using DorvoRix.Services.Navigation;
using DorvoRix.Services.Resource;
using DorvoRix.Services.Scanning;
using DorvoRix.Services.Scanning.ACR;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Windows.Input;
using Enrollment.Extensions;
using Enrollment.Utils;
using ICommand = System.Windows.Input.ICommand;

namespace Enrollment.ViewModels.SearchEntity
{
    public class SearchAssetManualViewModel : TagScanBaseViewModel
    {
        /// <summary>
        /// Same IBralaVoService instance that is passed to the base constructor, held here under
        /// its own name for the lookup and link calls.
        /// </summary>
        readonly IBralaVoService gateway;
        readonly INavigationService navigation;
        readonly ILimitService limitService;
        readonly ILocationService locationService;
        readonly Mapper mapper;
        /// <summary>
        /// Bound text for the manual search; SearchTag receives whatever value it holds at the
        /// moment the command executes.
        /// </summary>
        public string TagNumber { get; set; }
        /// <summary>
        /// Decides what ProcessInfo does with a result and, for linking, which asset or consumable
        /// is the target; it is read without a null check, so it must be set before any search or
        /// scan is handled.
        /// </summary>
        public LinkEntityConfig LinkEntity { get; set; }
        public SearchAssetManualViewModel(
            INavigationService navigation,
            IBralaVoService bralaVoService,
            Mapper mapper,
            ILimitService limitService,
            IBarcodeScanService barcodeScanService,
            IDevicePermissionService devicePermissionService,
            IResourceService resourceService,
            INoInternetService noInternetService,
            IExternalReaderService externalReaderService,
            ILocationService locationService) :
            base(navigation, barcodeScanService, bralaVoService, mapper,
                devicePermissionService, resourceService, noInternetService,
                externalReaderService)
        {
            gateway = bralaVoService;
            this.navigation = navigation;
            this.mapper = mapper;
            this.limitService = limitService;
            this.locationService = locationService;

            // Every scan result the base class raises goes to HandleScanningAsync, which turns
            // failure flags into popups before anything reaches ProcessInfo.
            TagScanEventHandler += async (s, e) =>
            {
                await HandleScanningAsync(s, e);
            };
        }

        /// <summary>
        /// Each read of this property creates a new Command instance that wraps the same search.
        /// </summary>
        public ICommand SearchTagCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await SearchTag(TagNumber);
                });
            }
        }

        /// <summary>
        /// Looks up the typed code with ScanType QR (a typed code). Only a successful gateway response is
        /// processed; any failure shows a generic error that closes after 2000 ms.
        /// </summary>
        private async Task SearchTag(string tagNumber)
        {
            (BralaVoResponse response, TagInfoResponse responseData) = 
                await gateway.PostTagInfo(new TagInfoRequest { Code = tagNumber, ScanType = AssetInfoScanType.QR});
            // The typed code becomes the result's Value, which TryLink later sends as the
            // ScanValue of the link request.
            if (response.Success)
            {
                TagScanResult scanResult = new TagScanResult
                {
                    Value = tagNumber,
                    TagInfoResponse = responseData
                };

                await ProcessInfo(scanResult);
            }
            else
            {
                await navigation.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Resources.Strings.errorMessage, null,
                    Resources.Strings.alertError, closeOnYes: true, closeDialogAfter: 2000));
            }
        }

        private async Task ProcessInfo(TagScanResult scanResult)
        {
            // Any behaviour other than the three handled cases throws ArgumentOutOfRangeException.
            switch (LinkEntity.Behaviour)
            {
                case SearchBehaviour.ShowDetail:
                    var scanFound = scanResult.TagInfoResponse;
                    // A LinkedItemType that matches no case leaves the current page as it is and
                    // shows no message.
                    switch (scanFound.LinkedItemType)
                    {
                        case LinkType.ASSET:
                            // Handed to CheckScanBehaviour with the scan's error flags; called
                            // with true it overwrites the unit's last location id and description
                            // with the current location before opening the asset details, and
                            // called with false it opens them unchanged.
                            Action<bool> changeLocation = async (ChangeLocation) =>
                            {
                                if (ChangeLocation)
                                {
                                    scanResult.TagInfoResponse.Unit.LastCostStockLocation =
                                        locationService.CurrentLocation.Id;
                                    scanResult.TagInfoResponse.Unit.LastCostStockLocationDescription =
                                        locationService.CurrentLocation.Description;
                                }

                                await navigation.NavigateToAsync<DetailsAssetInfoViewModel>(true, scanResult);
                            };

                            await CheckScanBehaviour(scanResult.TagInfoResponse.Unit, changeLocation, scanResult.ShowError, scanResult.ErrorOptionTransfer);
                            break;
                        case LinkType.CONSUMABLE:
                            await navigation.NavigateToAsync<DetailsConsumableInfoViewModel>(true, scanResult);
                            break;
                        case LinkType.SKU:
                            // The response's Sku is mapped first to StockKeepingUnitMo and then to
                            // DetailsSkuModel, and the page opens in EDIT flow with the whole scan
                            // result kept as context.
                            await navigation.NavigateToAsync<DetailsSkuViewModel>(true,
                                new SkuDetailsData
                                {
                                    ConsumableResult = scanResult,
                                    PageFlow = PageFlow.EDIT,
                                    Sku = mapper.MapThis<StockKeepingUnitMo>(scanResult.TagInfoResponse.Sku)
                                        .To<DetailsSkuModel>(),
                                });
                            
                            break;
                        case LinkType.NONE:
                            await navigation.NavigateToAsync<DetailsTagInfoViewModel>(true, scanResult);
                            break;
                    }

                    break;
                case SearchBehaviour.TryLink:
                    
                    // The asset is targeted when LinkEntity.Asset is set, otherwise the
                    // consumable; for example, Asset null and Consumable Id 42 gives TargetType
                    // CONSUMABLE and TargetId 42. One of the two must be set, because
                    // Consumable.Id is read whenever Asset is null.
                    TagLinkRequest tagLinkRequest = new TagLinkRequest
                    {
                        ScanType = AssetInfoScanType.QR,
                        ScanValue = scanResult.Value,
                        TargetType = LinkEntity.Asset != null ? LinkTargetType.ASSET : LinkTargetType.CONSUMABLE,
                        TargetId = LinkEntity.Asset?.Id ?? LinkEntity.Consumable.Id
                    };

                    await TryLink(scanResult, tagLinkRequest);

                    break;
                case SearchBehaviour.MessagingCenter:
                    // Subscribers receive this only if they listen for exactly this message name
                    // with SearchAssetManualViewModel as the sender type.
                    MessagingCenter.Send(this, "SearchAssetManualScanned", scanResult);
                    break;
                default: throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Runs the local tag checks first, then posts the link; overrideSoftLimit is false on the
        /// first call and true only when the limit service's retry callback reruns it.
        /// </summary>
        private async Task TryLink(TagScanResult scanResult, TagLinkRequest tagLinkRequest, bool overrideSoftLimit = false)
        {
            // The checks apply only when a lookup produced tag info; with no TagInfoResponse the
            // link request is posted straight away.
            if (scanResult != null && scanResult.TagInfoResponse != null)
            {
                var entityFound = scanResult.TagInfoResponse;

                // For an A_TAG, an asset target is refused only when the tag is activatable but
                // not active, while a consumable target is always refused; each refusal shows an
                // error and returns before any gateway call.
                if (TagType.A_TAG.Equals(entityFound.TagType))
                {
                    if (LinkEntity.Asset != null)
                    {
                        if (entityFound.Activatable && !entityFound.Active)
                        {
                            await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Strings.errorLinkDeactivatedTag, null,
                                Strings.alertError, closeOnYes: true, closeDialogAfter: 2000));
                            
                            return;
                        }
                    }
                    else if (LinkEntity.Consumable != null)
                    {
                        await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Strings.errorLinkATagToConsumable, null,
                            Strings.alertError, closeOnYes: true, closeDialogAfter: 2000));
                        
                        return;
                    }
                }
                else if (TagType.A_TRACK.Equals(entityFound.TagType))
                {
                    // A_TRACK follows the same pattern, with IsNotActive deciding the asset case;
                    // tag types other than A_TAG and A_TRACK skip these checks entirely.
                    if (LinkEntity.Asset != null)
                    {
                        if (entityFound.IsNotActive())
                            {
                                await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Strings.errorLinkDeactivatedTrack, null,
                                    Strings.alertError, closeOnYes: true, closeDialogAfter: 2000));
                                
                                return;
                            }
                    }
                    else if (LinkEntity.Consumable != null)
                    {
                        await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Strings.errorLinkATrackToConsumable, null,
                            Strings.alertError, closeOnYes: true, closeDialogAfter: 2000));
                        
                        return;
                    }
                }
            }


            // The flag is written onto the same request object, so a retry resends the identical
            // request with only the override changed.
            tagLinkRequest.OverrideSoftLimit = overrideSoftLimit;

            (BralaVoResponse responseLink, TagLinkResponse resultLink) = await gateway.PostTagLink(tagLinkRequest);

            // There are two levels of success: responseLink covers the call itself, and resultLink
            // tells whether the server accepted the link. A failed call shows the generic error,
            // while a refused link goes to the limit service.
            if (responseLink.Success)
            {
                if (resultLink.Success)
                {
                    // A result without tag info gets an empty TagInfoResponse so the link outcome
                    // and the linked entity can be recorded on it.
                    if (scanResult.TagInfoResponse == null)
                        scanResult.TagInfoResponse = new TagInfoResponse();

                    scanResult.TagInfoResponse.Linked = true;

                    if (LinkEntity.Asset != null)
                    {
                        //iDTags start with "7C" but there are some them that were enrolled with 
                        //reversed uid without the "7C" byte. To find them we can search with "7C" added.
                        if (TagType.A_TAG.Equals(scanResult.TagInfoResponse.TagType)
                            && scanResult.TagInfoResponse.TagIdentifier != null
                            && scanResult.TagInfoResponse.TagIdentifier.StartsWith("C6C4"))
                                {
                                    // Example: an A_TAG identifier of "C6C4AB" becomes "7CC6C4AB";
                                    // identifiers with any other prefix are left unchanged.
                                    scanResult.TagInfoResponse.TagIdentifier = "7C" + scanResult.TagInfoResponse.TagIdentifier;
                                }
                        
                        // The scanned code is written onto the LinkEntity asset object itself,
                        // which then becomes the response's Unit, so the details page shows the
                        // newly linked code.
                        LinkEntity.Asset.Code = scanResult.Value;
                        scanResult.TagInfoResponse.Unit = LinkEntity.Asset;
                        scanResult.TagInfoResponse.LinkedItemType = LinkType.ASSET;
                        // The earlier entity and asset detail pages are dropped from the back
                        // stack before the refreshed asset details page opens.
                        await navigation.RemoveLastFromBackStackAsync(typeof(EntityDetailViewModel));
                        await navigation.RemoveLastFromBackStackAsync(typeof(DetailsAssetInfoViewModel));
                        await navigation.NavigateToAsync<DetailsAssetInfoViewModel>(false, scanResult);
                    }
                    else if (LinkEntity.Consumable != null)
                    {
                        
                        // Mirrors the asset branch for consumables and removes the same two page
                        // types from the back stack before opening the consumable details.
                        LinkEntity.Consumable.Code = scanResult.Value;
                        scanResult.TagInfoResponse.Consumable = LinkEntity.Consumable;
                        scanResult.TagInfoResponse.LinkedItemType = LinkType.CONSUMABLE;
                        await navigation.RemoveLastFromBackStackAsync(typeof(EntityDetailViewModel));
                        await navigation.RemoveLastFromBackStackAsync(typeof(DetailsAssetInfoViewModel));
                        await navigation.NavigateToAsync<DetailsConsumableInfoViewModel>(false, scanResult);
                    }
                }
                else
                {
                    // The limit service gets the refusal reason and a callback that reruns TryLink
                    // with overrideSoftLimit true; whether the callback runs is up to that
                    // service. On a rerun the tag checks above are repeated before the request is
                    // posted again.
                    await limitService.HandleResponseReason(resultLink.Reason, async () => 
                        await TryLink(scanResult, tagLinkRequest, overrideSoftLimit: true));

                }
            }
            else
            {
                await navigation.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Resources.Strings.errorMessage, null,
                    Resources.Strings.alertError, closeOnYes: true, closeDialogAfter: 2000));
            }
        }

        /// <summary>
        /// A null result means the scan itself failed. Otherwise NotFound, NoLocation and
        /// NoPermission are tested in that order and the first flag that is set picks the message,
        /// so a result with both NotFound and NoPermission shows only the not-found popup. Only a
        /// result with none of these flags reaches ProcessInfo.
        /// </summary>
        private async Task HandleScanningAsync(object sender, TagScanResult scanResult)
        {
            if (scanResult != null)
            {
                if (scanResult.NotFound)
                {
                    // Popups are routed through InvokeOnMainThreadAsync so they can be shown even
                    // when the scan event arrives on a thread other than the UI thread.
                    await Device.InvokeOnMainThreadAsync(async() => {
                        await navigation.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Resources.Strings.scanNotFound, null,
                            Resources.Strings.alertError, closeOnYes: true, closeDialogAfter: 2000)); 
                        });
                }
                else if (scanResult.NoLocation)
                {
                    await Device.InvokeOnMainThreadAsync(async() => {
                            await navigation.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Resources.Strings.scanNoLocation, null,
                                Resources.Strings.alertError, closeOnYes: true,
                                closeDialogAfter: 2000)); 
                        });
                }
                else if (scanResult.NoPermission)
                {
                    await Device.InvokeOnMainThreadAsync(async() => {
                        await navigation.ShowPopupAsync<DialogViewModel>(
                            new WarningDialogConfigModel(Resources.Strings.scanNoPermission, null,
                                Resources.Strings.alertError, closeOnYes: true, closeDialogAfter: 2000));
                            });
                }
                else
                {
                    await ProcessInfo(scanResult);
                }
            }
            else
            {
                await Device.InvokeOnMainThreadAsync(async() => {
                    await navigation.ShowPopupAsync<DialogViewModel>(
                        new WarningDialogConfigModel(Resources.Strings.scanFailed, null,
                            Resources.Strings.alertError, closeOnYes: true, closeDialogAfter: 2000));
                });
            }
        }
    }
}
