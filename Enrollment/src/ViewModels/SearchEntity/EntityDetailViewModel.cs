/*
 * Backs a detail screen for one selected unit or consumable and links newly scanned tags to it.
 * Setting Entity routes the object to Unit or Consumable, whose setters fill the title, type name
 * and, through LoadAvatar, the avatar image. Scan results arrive through the TagScanEventHandler
 * subscribed in the constructor and go to HandleScanningAsync, which warns on failed, unknown or
 * already linked scans and otherwise builds a TagLinkRequest for TryLink. TryLink rejects
 * disallowed tag and target pairings, posts the link, and on success attaches the entity to the
 * scan result and offers navigation to its details page. The manual search and info commands open
 * other screens with the current Unit and Consumable, and the NFC command shows a scan popup.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Enrollment.Extensions;
using Enrollment.Models;
using Enrollment.Resources;
using Enrollment.Services.Limit;
using Enrollment.ViewModels.Base;
using Enrollment.ViewModels.DetailsAsset;
using Enrollment.ViewModels.DetailsConsumable;
using Enrollment.ViewModels.Popups;
using Enrollment.Views.DetailsAsset;
using Enrollment.Views.DetailsConsumable;
using DorvoRix.Models;
using DorvoRix.Services.DevicePermission;
using DorvoRix.Services.Internet;
using DorvoRix.Services.Logging;
using DorvoRix.Services.Navigation;
using DorvoRix.Services.Resource;
using DorvoRix.Services.Scanning;
using DorvoRix.Services.Scanning.ACR;
using DorvoRix.Styles;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.Utils;
using DorvoRix.ViewModels.Base;
using DorvoRix.ViewModels.PopUps;
using Xamarin.Forms;

namespace Enrollment.ViewModels.SearchEntity
{
    /// <summary>
    /// Whichever of Unit or Consumable is set decides the link target type, which details page
    /// opens after linking, and which tag pairing rules apply in TryLink.
    /// </summary>
    public class EntityDetailViewModel : TagScanBaseViewModel
    {
        /// <summary>
        /// Kept for avatar loading, while the link post in TryLink goes through the inherited
        /// bralaVo member.
        /// </summary>
        readonly IBralaVoService gatewayService;
        /// <summary>
        /// Used only when the server refuses a link, to handle the refusal reason and possibly
        /// retry with the soft limit overridden.
        /// </summary>
        private readonly ILimitService limitService;
        private readonly Utils.Mapper mapper;

        /// <summary>
        /// Each read of these command properties builds a new Command instance.
        /// </summary>
        public ICommand ManualSearchCommand => new Command(async () => await ShowManualSearchAsync());
        public ICommand NFCScanCommand => new Command(async () => await NFCSearchAsync());
        public ICommand ShowInfoCommand => new Command(async () => await ShowInfo());

        private object entity;
        /// <summary>
        /// Generic entry point that takes either entity kind and forwards it to the matching typed
        /// property.
        /// </summary>
        public object Entity
        {
            get => entity;
            set
            {
                // Null is ignored, so an earlier Entity, Unit or Consumable stays in place.
                if (value == null)
                {
                    return;
                }

                // Setting an equal object again returns early, which avoids reloading the title
                // and avatar.
                if (value.Equals(entity))
                {
                    return;
                }

                SetProperty(ref entity, value);

                // Objects of any other type are stored in Entity but set neither Unit nor
                // Consumable.
                switch (Entity)
                {
                    case UnitMo asset:
                        Unit = asset;
                        break;
                    case ConsumableMo consumable:
                        Consumable = consumable;
                        break;
                }
            }
        }

        private UnitMo unit;
        public UnitMo Unit
        {
            get => unit;
            set
            {
                SetProperty(ref unit, value);
                // Title and type name follow the unit each time it is assigned, even when
                // SetProperty saw no change.
                Title = Unit.Name;
                EntityTypeName = Unit.EntityTypeDescription;

                // Only the large avatar id is checked here, and LoadAvatar then fetches that id in
                // the MEDIUM format.
                if (Unit.AvatarLarge.HasValue)
                    LoadAvatar(Unit.AvatarLarge);
            }
        }

        private ConsumableMo consumable;
        public ConsumableMo Consumable
        {
            get => consumable;
            set
            {
                SetProperty(ref consumable, value);

                // Consumables show their Description as the title, where units show Name.
                Title = Consumable.Description;
                EntityTypeName = Consumable.EntityTypeDescription;

                if (Consumable.AvatarLarge.HasValue)
                    LoadAvatar(Consumable.AvatarLarge);
            }
        }

        private string entityTypeName;
        public string EntityTypeName
        {
            get => entityTypeName;
            set => SetProperty(ref entityTypeName, value);
        }

        /// <summary>
        /// Holds the "image_not_found.jpg" placeholder from construction until LoadAvatar replaces
        /// it.
        /// </summary>
        private ImageSource avatar;
        public ImageSource Avatar
        {
            get => avatar;
            set => SetProperty(ref avatar, value);
        }

        public EntityDetailViewModel(INavigationService navigationService, IBarcodeScanService barcodeScanService, IBralaVoService gatewayService, Utils.Mapper mapper, IDevicePermissionService devicePermissionService, ILimitService limitService, IResourceService resourceService, INoInternetService noInternetService, IExternalReaderService externalReaderService) : base(navigationService, barcodeScanService, gatewayService, mapper, devicePermissionService, resourceService, noInternetService, externalReaderService)
        {
            this.gatewayService = gatewayService;
            this.mapper = mapper;
            this.limitService = limitService;

            // The placeholder is set before any entity arrives, so the screen and the info page
            // always have an image to show.
            Avatar = ImageHelper.Instance().Get("image_not_found.jpg");

            // Every tag scan reported by the base class is routed to HandleScanningAsync for the
            // whole life of this view model.
            TagScanEventHandler += async (s, e) => await HandleScanningAsync(s, e);
        }

        /// <summary>
        /// Fire and forget: callers in the property setters do not wait for it, so Avatar changes
        /// later when the request completes.
        /// </summary>
        async void LoadAvatar(long? id)
        {
            if (id == null)
                return;

            // The gateway returns a request status and the avatar payload as a tuple.
            var (request, avatar) = await gatewayService.GetAvatar(id.Value, AvatarFormatMo.MEDIUM.ToString());

            // On a failed request or an avatar without data the current image is kept, usually the
            // placeholder.
            if (!request.Success)
                return;

            if (avatar?.Data != null)
            {
                // The factory creates a fresh MemoryStream over the same bytes each time it is
                // called, so the image can be read more than once.
                Avatar = ImageSource.FromStream(() => new MemoryStream(avatar.Data));
            }
        }

        /// <summary>
        /// RunIsBusyTaskAsync wraps the navigation, presumably to mark the view model busy while it
        /// runs.
        /// </summary>
        private async Task ShowManualSearchAsync()
        {
            await RunIsBusyTaskAsync.Execute(async () =>
            {
                // The manual search page gets the TryLink behaviour plus both entity references,
                // one of which is normally null.
                await navigationService.NavigateToAsync<SearchAssetManualViewModel>(true, new LinkEntityConfig()
                {
                    Behaviour = SearchBehaviour.TryLink,
                    Asset = Unit,
                    Consumable = Consumable
                });
            });
        }

        /// <summary>
        /// Only opens the NFC scan popup.
        /// </summary>
        private async Task NFCSearchAsync()
        {
            await navigationService.ShowPopupAsync<ScanNfcViewModel>();
        }

        /// <summary>
        /// The checks run in a fixed order, so a result flagged both NotFound and NoPermission
        /// shows only the not-found warning.
        /// </summary>
        private async Task HandleScanningAsync(object sender, Models.TagScanResult scanResult)
        {
            // Each warning is shown on the main thread because scan events may arrive from another
            // thread, and each closes with closeDialogAfter set to 2000.
            if (scanResult == null)
            {
                await Xamarin.Forms.Device.InvokeOnMainThreadAsync(async () =>
                {
                    await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(
                        message: Strings.scanFailed,
                        title: Strings.alertError,
                        closeDialogAfter: 2000)
                    );
                });
            }
            else if (scanResult.NotFound)
            {
                await Xamarin.Forms.Device.InvokeOnMainThreadAsync(async () =>
                {
                    await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(
                        message: Strings.scanNotFound,
                        title: Strings.alertError,
                        closeDialogAfter: 2000)
                    );
                });
            }
            else if (scanResult.NoLocation)
            {
                await Xamarin.Forms.Device.InvokeOnMainThreadAsync(async () =>
                {
                    await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(
                        message: Strings.scanNoLocation,
                        title: Strings.alertError,
                        closeDialogAfter: 2000)
                    );
                });
            }
            else if (scanResult.NoPermission)
            {
                await Xamarin.Forms.Device.InvokeOnMainThreadAsync(async () =>
                {
                    await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(
                        message: Strings.scanNoPermission,
                        title: Strings.alertError,
                        closeDialogAfter: 2000)
                    );
                });
            }
            else if (scanResult.TagInfoResponse == null || !scanResult.TagInfoResponse.Linked)
            {
                // A scan with no tag info, or tag info not marked Linked, is treated as a free
                // tag; for example with Unit null and a consumable of Id 7 the request targets
                // CONSUMABLE with TargetId 7.
                var tagLinkRequest = new TagLinkRequest
                {
                    ScanType = mapper.MapThis<ScanResult>(scanResult).To<AssetInfoRequest>().ScanType,
                    ScanValue = scanResult.Value,
                    TargetType = Unit != null ? LinkTargetType.ASSET : LinkTargetType.CONSUMABLE,
                    TargetId = Unit?.Id ?? Consumable.Id,
                    IdentifierType = scanResult.IsIxdalin
                        ? TagIdentifierType.IXDALIN
                        : TagIdentifierType.DRAVEREN
                };

                // The first attempt runs without overriding the soft limit.
                await TryLink(scanResult, tagLinkRequest);
            }
            else
            {
                // Reached only when TagInfoResponse exists and is already Linked.
                await Xamarin.Forms.Device.InvokeOnMainThreadAsync(async () =>
                {
                    await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(
                        message: Strings.alreadyLinked,
                        title: Strings.alertError,
                        closeDialogAfter: 2000)
                    );
                });
            }
        }

        /// <summary>
        /// The guard only runs when the scan carries tag info, so scans without TagInfoResponse
        /// skip straight to posting the link.
        /// </summary>
        async Task TryLink(TagScanResult scanResult, TagLinkRequest tagLinkRequest, bool overrideSoftLimit = false)
        {
            //Check before linking tag to disable reactivated tags
            if (scanResult != null && scanResult.TagInfoResponse != null)
            {
                //When tag is RFID
                if (TagType.A_TAG.Equals(scanResult.TagInfoResponse.TagType))
                {
                    //The scanned reactivated tag will be linked to a unit
                    if (this.Unit != null)
                    {
                        //"If it's his first time being activated the disabled lock is not necessary"
                        if (scanResult.TagInfoResponse.Activatable && !scanResult.TagInfoResponse.Active)
                        {
                            //It's a RFID tag that's being reactivated, not allowed
                            await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(
                                message: Strings.errorLinkDeactivatedTag,
                                title: Strings.alertError,
                                closeDialogAfter: 2000)
                            );
                            return;
                        }

                    }
                    //The scanned tag will be linked to a consumable
                    else if (this.Consumable != null)
                    {
                        //Linking a RFID tag to a consumable is not allowed
                        await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(
                            message: Strings.errorLinkATagToConsumable,
                            title: Strings.alertError,
                            closeDialogAfter: 2000)
                        );
                        return;
                    }
                }
                //When tag is Track
                else if (TagType.A_TRACK.Equals(scanResult.TagInfoResponse.TagType))
                {
                    //The scanned lock will be linked to a unit
                    if (this.Unit != null)
                    {
                        //If track is deactivated show the popup and do not proceed with the activation
                        if (scanResult.TagInfoResponse.IsNotActive())
                        {
                            await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(
                                message: Strings.errorLinkDeactivatedTrack,
                                title: Strings.alertError,
                                closeDialogAfter: 2000)
                            );
                            return;
                        }

                    }
                    //The scanned lock will be linked to a consumable
                    else if (this.Consumable != null)
                    {
                        //Linking a Track tag to a consumable is not allowed
                        await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(
                            message: Strings.errorLinkATrackToConsumable,
                            title: Strings.alertError,
                            closeDialogAfter: 2000)
                        );
                        return;
                    }
                }
            }

            // Set on the shared request object, so a retry from the limit handler sends the same
            // request with the flag turned on.
            tagLinkRequest.OverrideSoftLimit = overrideSoftLimit;

            // The tuple holds the transport status (response) and the server's link decision
            // (linkResponse); both must succeed for a link.
            var (response, linkResponse) = await bralaVo.PostTagLink(tagLinkRequest);

            // A failed transport shows the generic error, while a refused link goes to the limit
            // service.
            if (response.Success)
            {
                if (linkResponse.Success)
                {
                    // Scans of unknown tags carry no tag info, so one is created to hold the link
                    // state passed to the details page.
                    if (scanResult.TagInfoResponse == null)
                    {
                        scanResult.TagInfoResponse = new TagInfoResponse();
                    }

                    // Marking the result Linked means a later scan of the same tag reaches the
                    // already-linked warning.
                    scanResult.TagInfoResponse.Linked = true;
                    if (this.Unit != null)
                    {
                        //Fix for BOschtag with this prefix
                        if(TagType.A_TAG.Equals(scanResult.TagInfoResponse.TagType) && scanResult.TagInfoResponse.TagIdentifier != null && scanResult.TagInfoResponse.TagIdentifier.StartsWith("C6C4"))
                        {
                            // A tag identifier starting with "C6C4" on an A_TAG gets "7C"
                            // prepended before it is handed to the details page.
                            scanResult.TagInfoResponse.TagIdentifier = "7C" + scanResult.TagInfoResponse.TagIdentifier;
                        }
                        // The unit's Code is overwritten with the scanned value, so the detail
                        // pages see the newly linked tag as its code.
                        Unit.Code = scanResult.Value;
                        scanResult.TagInfoResponse.Unit = Unit;
                        scanResult.TagInfoResponse.LinkedItemType = LinkType.ASSET;
                        // The success dialog closes with closeDialogAfter set to 2000; navigation
                        // to the details page happens only through its ok callback.
                        await navigationService.ShowPopupAsync<DialogViewModel>(new SuccessDialogConfigModel(
                            message: Strings.alertSucces,
                            okCallback: async () =>
                            {
                                // The false argument differs from the true used by the other
                                // navigations in this class, and the scan result is passed as the
                                // page parameter.
                                await navigationService.NavigateToAsync<DetailsAssetInfoViewModel>(false, scanResult);
                            },
                            title: "",
                            doubleAction: false,
                            closeDialogAfter: 2000)
                        );
                    }
                    else if (this.Consumable != null)
                    {
                        // Mirrors the unit branch but has no identifier prefix step and opens the
                        // consumable details page instead.
                        Consumable.Code = scanResult.Value;
                        scanResult.TagInfoResponse.Consumable = Consumable;
                        scanResult.TagInfoResponse.LinkedItemType = LinkType.CONSUMABLE;
                        await navigationService.ShowPopupAsync<DialogViewModel>(new SuccessDialogConfigModel(
                            message: Strings.alertSucces,
                            okCallback: async () =>
                            {
                                await navigationService.NavigateToAsync<DetailsConsumableInfoViewModel>(false, scanResult);
                            },
                            title: "",
                            doubleAction: false,
                            closeDialogAfter: 2000)
                        );
                    }
                }
                else
                {
                    // The callback retries TryLink with overrideSoftLimit true, so the pairing
                    // checks run again before the second post.
                    await this.limitService.HandleResponseReason(linkResponse.Reason, async () => await TryLink(scanResult, tagLinkRequest, overrideSoftLimit: true));
                }
            }
            else
            {
                // Only the outer request failure reaches this generic error, with no retry.
                await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(
                    message: Strings.errorMessage,
                    title: Strings.alertError,
                    closeDialogAfter: 2000)
                );
            }
        }

        /// <summary>
        /// Sends the current Avatar, which is the placeholder if no avatar has loaded yet.
        /// </summary>
        async Task ShowInfo()
        {
            await RunIsBusyTaskAsync.Execute(async () =>
            {
                // The info page receives both entity references, one of which is normally null,
                // together with the image.
                await navigationService.NavigateToAsync<EntityInfoViewModel>(true,
                    new EntityInfoDataModel
                    {
                        Unit = Unit,
                        Consumable = Consumable,
                        Avatar = Avatar
                    }
                );
            });
        }
    }
}
