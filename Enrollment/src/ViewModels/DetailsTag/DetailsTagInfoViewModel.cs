/*
 * Drives the detail page for one scanned tag: it takes a TagScanResult, derives the page title
 * from its TagInfoResponse, and sets the visibility and capability flags on the shared
 * TagDetailModel that the page binds to. Commands open other pages for searching, linking, battery
 * entry and configuration updates. The battery and configuration pages report back through
 * MessagingCenter; each handler writes the result into both tagInfoResponse and
 * scanResult.TagInfoResponse, then reruns OnTagInfoResponse to refresh the flags. That refresh can
 * open a confirmation popup that leads to a forced configuration update, and OnPopped drops any
 * subscriptions still pending.
 */
using Enrollment.Models;
using Enrollment.Models.BLE;
using Enrollment.Services.Location;
using Enrollment.Services.Permission;
using DorvoRix.Enums;
using DorvoRix.Interfaces;
using DorvoRix.Services.Navigation;
using DorvoRix.Services.Scanning.ACR;
using DorvoRix.Styles;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.Utils;
using DorvoRix.ViewModels.PopUps;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using DlgModel = DorvoRix.ViewModels.PopUps.DialogViewModel;

namespace Enrollment.ViewModels.DetailsTag
{
    /// <summary>
    /// Implements IPagePopped so that OnPopped can remove MessagingCenter subscriptions left open
    /// by pages that never sent their result.
    /// </summary>
    public class DetailsTagInfoViewModel : MvvmHelpers.BaseViewModel, IPagePopped
    {
        #region PrivateFields

        /// <summary>
        /// Injected services. The permission service is cast to UserPermissionService when its Link
        /// and Unlink flags are read.
        /// </summary>
        private readonly INavigationService navigationService;
        private readonly IUserPermissionService userPermissionService;
        private readonly ILocationService locationService;
        private readonly IExternalReaderService externalReaderService;

        /// <summary>
        /// ScanResult and TagInfoResponse are normally set in that order, because the
        /// TagInfoResponse setter reads ScanResult.Value.
        /// </summary>
        private TagScanResult scanResult;
        private TagInfoResponse tagInfoResponse;

        #endregion

        #region Properties

        public TagScanResult ScanResult
        {
            get => scanResult;
            set
            {
                // A null value, or one equal to the current scan, is ignored, so the title and tag
                // details are not derived again.
                if (value == null || value.Equals(scanResult))
                {
                    return;
                }

                _ = SetProperty(ref scanResult, value);

                // The title starts as the scanned value; the TagInfoResponse setter below may
                // replace it with a unit or consumable name.
                Title = ScanResult.Value;
                // When the scan carries no tag info, the previous TagInfoResponse and flags stay
                // in place.
                if (ScanResult.TagInfoResponse != null)
                {
                    TagInfoResponse = ScanResult.TagInfoResponse;
                }
            }
        }

        public TagInfoResponse TagInfoResponse
        {
            get => tagInfoResponse;
            set
            {
                // The result of SetProperty is discarded, so the derivation below runs even when
                // the same response is assigned again. The value's members are read without a null
                // check, so a non-null value is expected.
                _ = SetProperty(ref tagInfoResponse, value);

                if (TagInfoResponse.Linked && TagInfoResponse.Unit != null)
                {
                    Title = TagInfoResponse.Unit.Name;
                    if (TagInfoResponse.Unit.EntityTypeDescription != null)
                    {
                        Tag.EntityTypeName = TagInfoResponse.Unit.EntityTypeDescription;
                    }
                }

                // This check comes after the unit check, so when both a linked unit and a
                // consumable are present, the consumable description becomes the title.
                if (TagInfoResponse.Consumable != null)
                {
                    Title = TagInfoResponse.Consumable.Description;
                    if (TagInfoResponse.Consumable.EntityTypeDescription != null)
                    {
                        Tag.EntityTypeName = TagInfoResponse.Consumable.EntityTypeDescription;
                    }
                }

                // Depends on ScanResult having been set first.
                Tag.TagName = ScanResult.Value;

                // Recomputes every flag on Tag from the response just stored.
                OnTagInfoResponse();
            }
        }

        public IUserPermissionService UserPermissionService => userPermissionService;

        public TagDetailModel Tag { get; set; }

        /// <summary>
        /// Each property read creates a new Command. Activate and update-config both run
        /// UpdateConfig without forcing.
        /// </summary>
        public ICommand ActivateCommand => new Command(async () => await UpdateConfig());

        public ICommand UpdateConfigCommand => new Command(async () => await UpdateConfig());

        public ICommand ShowSearchAssetCommand => new Command(async () => await SearchAsset());

        public ICommand ShowSearchConsumableCommand => new Command(async () => await SearchConsumable());

        public ICommand LinkEntityCommand => new Command(async () => await LinkEntity());

        public ICommand LinkSkuCommand => new Command<object>(async (sku) => await LinkSku());

        public ICommand SetBatteryCommand => new Command(async () => await SetBattery());

        #endregion

        #region LifeCycle

        public DetailsTagInfoViewModel(INavigationService navigationService,
                                       IUserPermissionService userPermissionService,
                                       ILocationService locationService,
                                       IExternalReaderService externalReaderService)
        {
            this.navigationService = navigationService;
            this.userPermissionService = userPermissionService;
            this.locationService = locationService;
            this.externalReaderService = externalReaderService;
            // Tag is created here so that the property setters can write to it. It shows a
            // placeholder image until real data arrives.
            Tag = new TagDetailModel
            {
                Avatar = ImageHelper.Instance().Get("image_not_found.jpg")
            };
            Title = Resources.Strings.tagDetails;
        }

        #endregion

        #region Config

        /// <summary>
        /// forced is true only when the user accepts the out-of-date prompt raised by
        /// OnTagInfoResponse. In that case the target configuration and firmware are passed to the
        /// update page as predefined choices.
        /// </summary>
        private async Task UpdateConfig(bool forced = false)
        {
            // Tags that need a battery value are refused until one is entered through SetBattery.
            // A warning is shown and nothing is navigated.
            if (Tag.CanSetBattery && string.IsNullOrEmpty(Tag.CurrentBattery))
            {
                await navigationService.ShowPopupAsync<DlgModel>(new WarningDialogConfigModel(Resources.Strings.noBattery, null, Resources.Strings.alertError, false, 2000));
                return;
            }

            var config = new ConfigUpdateModel
            {
                ScanResult = scanResult
            };

            // The predefined fields are copied from the target values on
            // scanResult.TagInfoResponse, which is expected to be non-null here.
            if (forced)
            {
                config.PredefinedConfig = true;
                config.PredifinedSettings = scanResult.TagInfoResponse.TargetConfigurationCrc;
                config.PredifinedSettingsName = scanResult.TagInfoResponse.TargetConfigurationDescription;
                config.PredifinedFirmware = scanResult.TagInfoResponse.TargetFirmwareVersion;
                config.PredifinedFirmwareName = scanResult.TagInfoResponse.TargetFirmwareDescription;
            }

            // A_TAG tags, and any scan that came from NFC, go to the NFC update page; every other
            // scan goes to the BLE update page.
            if (scanResult.TagInfoResponse.TagType.Equals(TagType.A_TAG) || scanResult.Source == ScanSource.NFC)
            {
                await navigationService.NavigateToAsync<ViewModels.DetailsAsset.UpdateNfcConfigViewModel>(true, config);
                // Removing before adding keeps repeated UpdateConfig calls from stacking duplicate
                // handlers. The subscription is made only after the navigation call returns.
                MessagingCenter.Unsubscribe<Enrollment.ViewModels.DetailsAsset.UpdateNfcConfigViewModel, BleConfig>(this, "ConfigUpdate");
                MessagingCenter.Subscribe<Enrollment.ViewModels.DetailsAsset.UpdateNfcConfigViewModel, BleConfig>(this, "ConfigUpdate",
                (viewModel, result) =>
                {
                    // The handler unsubscribes itself, so only one ConfigUpdate result is handled
                    // per navigation.
                    MessagingCenter.Unsubscribe<Enrollment.ViewModels.DetailsAsset.UpdateNfcConfigViewModel, BleConfig>(this, "ConfigUpdate");
                    if (!string.IsNullOrEmpty(result.FileName))
                    {
                        // Strips the extensions from the reported file name, so "cfgA.bin" becomes
                        // "cfgA". Replace removes these substrings wherever they appear in the
                        // name.
                        var currentConfig = result.FileName.Replace(".tns", "").Replace(".bin", "");
                        tagInfoResponse.CurrentConfiguration = currentConfig;
                        scanResult.TagInfoResponse.CurrentConfiguration = currentConfig;
                        // This CRC text on Tag is replaced by the stripped name when
                        // OnTagInfoResponse runs at the end of this handler.
                        Tag.CurrentConfiguration = result.Crc.ToString();
                        if (result.Crc.HasValue)
                        {
                            tagInfoResponse.CurrentConfigurationCrc = result.Crc;
                            scanResult.TagInfoResponse.CurrentConfigurationCrc = result.Crc;
                            // Only the NFC path marks the tag active when a CRC comes back; the
                            // BLE handler below does not.
                            TagInfoResponse.Active = true;
                            scanResult.TagInfoResponse.Active = true;
                        }
                    }

                    if (result.FirmwareVersion.HasValue)
                    {
                        tagInfoResponse.CurrentFirmwareVersion = result.FirmwareVersion;
                        scanResult.TagInfoResponse.CurrentFirmwareVersion = result.FirmwareVersion;
                    }

                    // Refreshes the flags. If the tag is still out of date, the confirmation
                    // prompt can appear again.
                    OnTagInfoResponse();
                });
            }
            else
            {
                // BLE counterpart of the NFC branch above, with the same
                // unsubscribe-then-subscribe order and the same self-removing handler.
                await navigationService.NavigateToAsync<Enrollment.ViewModels.DetailsAsset.BleUpdateConfigViewModel>(true, config);
                MessagingCenter.Unsubscribe<Enrollment.ViewModels.DetailsAsset.BleUpdateConfigViewModel, BleConfig>(this, "ConfigUpdate");
                MessagingCenter.Subscribe<Enrollment.ViewModels.DetailsAsset.BleUpdateConfigViewModel, BleConfig>(this, "ConfigUpdate",
                (viewModel, result) =>
                {
                    MessagingCenter.Unsubscribe<Enrollment.ViewModels.DetailsAsset.BleUpdateConfigViewModel, BleConfig>(this, "ConfigUpdate");
                    if (!string.IsNullOrEmpty(result.FileName))
                    {
                        var currentConfig = result.FileName.Replace(".tns", "").Replace(".bin", "");
                        tagInfoResponse.CurrentConfiguration = currentConfig;
                        scanResult.TagInfoResponse.CurrentConfiguration = currentConfig;
                        Tag.CurrentConfiguration = result.Crc.ToString();
                        if (result.Crc.HasValue)
                        {
                            tagInfoResponse.CurrentConfigurationCrc = result.Crc;
                            scanResult.TagInfoResponse.CurrentConfigurationCrc = result.Crc;
                        }
                    }

                    if (result.FirmwareVersion.HasValue)
                    {
                        tagInfoResponse.CurrentFirmwareVersion = result.FirmwareVersion;
                        scanResult.TagInfoResponse.CurrentFirmwareVersion = result.FirmwareVersion;
                    }

                    OnTagInfoResponse();
                });
            }
        }

        #endregion

        #region Actions

        /// <summary>
        /// Opens the asset search in link mode, showing only unlinked assets and carrying the
        /// current scan so the search page can link to it.
        /// </summary>
        private async Task SearchAsset()
        {
            await RunIsBusyTaskAsync.Execute(async () =>
            {
                await navigationService.NavigateToAsync<SearchEntity.SearchAssetViewModel>(true, new AssetSearchEntity
                {
                    ShowUnlinkedOnly = true,
                    Behaviour = SearchBehaviour.TryLink,
                    TagScanResult = ScanResult
                });
            });
        }

        /// <summary>
        /// Same as SearchAsset, but opens the consumables search.
        /// </summary>
        private async Task SearchConsumable()
        {
            await RunIsBusyTaskAsync.Execute(async () =>
            {
                await navigationService.NavigateToAsync<SearchEntity.SearchConsumablesViewModel>(true, new AssetSearchEntity
                {
                    ShowUnlinkedOnly = true,
                    Behaviour = SearchBehaviour.TryLink,
                    TagScanResult = ScanResult
                });
            });
        }

        #endregion

        #region Events

        /// <summary>
        /// async void, so callers such as the setters and message handlers continue without waiting
        /// for the popup at the end.
        /// </summary>
        private async void OnTagInfoResponse()
        {
            // NFC is treated as available on every platform except iOS.
            var nfc = Device.RuntimePlatform != Device.iOS;
            var isLocationAvailable = locationService.CurrentLocation != null && !locationService.CurrentLocation.IsNone();

            // Out of date means a target CRC exists and differs from the current one. For example,
            // target 5 with current 7 or null is out of date, while a null target never is.
            var isConfigOutOfDate = TagInfoResponse.TargetConfigurationCrc != null &&
                !TagInfoResponse.TargetConfigurationCrc.Equals(TagInfoResponse.CurrentConfigurationCrc);

            var isFirmwareOutOfDate = TagInfoResponse.TargetFirmwareVersion != null &&
                !TagInfoResponse.TargetFirmwareVersion.Equals(TagInfoResponse.CurrentFirmwareVersion);

            Tag.IsUnlinkedConsumable = TagInfoResponse?.Consumable != null && !TagInfoResponse.Linked;
            Tag.IsLinked = TagInfoResponse?.Linked ?? false;

            // The avatar shows for linked tags and for unlinked consumables.
            Tag.AvatarVisible = Tag.IsLinked || Tag.IsUnlinkedConsumable;
            Tag.UnlinkIconVisible = Tag.IsLinked && ((UserPermissionService)userPermissionService).Unlink;
            // Activate needs NFC or a connected external reader, plus an inactive, activatable tag
            // with no target CRC at all. That last condition also makes the isConfigOutOfDate
            // check false.
            Tag.ActivateButtonVisible = (nfc || externalReaderService.IsConnectedToReader) && TagInfoResponse != null && !TagInfoResponse.Active && TagInfoResponse.Activatable && !isConfigOutOfDate && !TagInfoResponse.TargetConfigurationCrc.HasValue;
            Tag.DeactivateButtonVisible = false;
            Tag.ConsumableInfoVisible = TagInfoResponse != null && ((Tag.IsLinked && TagInfoResponse.LinkedItemType == LinkType.ASSET) || Tag.IsUnlinkedConsumable);
            // Linking an entity is offered only when none of the other paths (config update,
            // existing link, activation, consumable) applies.
            Tag.LinkEntityVisible = TagInfoResponse != null && !TagInfoResponse.CanUpdateConfig && !Tag.IsLinked && !TagInfoResponse.Activatable && !Tag.IsUnlinkedConsumable;
            // Linking a consumable additionally needs a current location.
            Tag.LinkConsumableVisible = isLocationAvailable && Tag.LinkEntityVisible;
            Tag.MoreInfoVisible = TagInfoResponse != null && Tag.IsLinked && !(TagInfoResponse.LinkedItemType == LinkType.ASSET);
            Tag.CanUpdateConfig = (TagInfoResponse?.CanUpdateConfig ?? false) && !(TagInfoResponse?.Activatable ?? false);
            Tag.CurrentBattery = TagInfoResponse?.CurrentBattery;
            Tag.CurrentConfiguration = TagInfoResponse?.CurrentConfiguration;

            // Link and unlink are allowed when there is no response; or for an unlinked,
            // non-activatable, config-updatable tag that already has a configuration; or for an
            // activatable tag that is active; or for an unlinked consumable.
            var canLinkUnlink = TagInfoResponse == null ||
                (!Tag.IsLinked &&
                !TagInfoResponse.Activatable &&
                TagInfoResponse.CanUpdateConfig &&
                !string.IsNullOrEmpty(Tag.CurrentConfiguration)) || (TagInfoResponse.Activatable && TagInfoResponse.Active) ||
                Tag.IsUnlinkedConsumable;

            // The per-type rules below override the generic CanSetBattery and CanUpdateConfig
            // values set above.
            if (TagType.A_TRACK.Equals(TagInfoResponse?.TagType))
            {
                Tag.CanSetBattery = true;
                // For A_TRACK, a configuration update needs a battery value, a configuration that
                // is not out of date, no target CRC, and NFC.
                Tag.CanUpdateConfig = (TagInfoResponse?.CanUpdateConfig ?? false) &&
                    (!Tag.CanSetBattery || !string.IsNullOrEmpty(Tag.CurrentBattery)) &&
                    !isConfigOutOfDate && !TagInfoResponse.TargetConfigurationCrc.HasValue && nfc;

                // For A_TRACK, linking also waits until a battery value is present.
                canLinkUnlink &= !Tag.CanSetBattery || !string.IsNullOrEmpty(Tag.CurrentBattery);

                if (!nfc)
                {
                    if ((TagInfoResponse?.CanUpdateConfig ?? false) &&
                        (!Tag.CanSetBattery || !string.IsNullOrEmpty(Tag.CurrentBattery)) &&
                        string.IsNullOrEmpty(Tag.CurrentConfiguration))
                    {
                        // Without NFC, an updatable A_TRACK that has a battery value but no
                        // configuration gets an explanatory message instead.
                        Tag.ErrorMessage = Resources.Strings.iosNoConfigATrack;
                    }
                }
            }
            else if (TagType.A_TAG.Equals(TagInfoResponse?.TagType))
            {
                Tag.CanSetBattery = false;
                Tag.CanUpdateConfig = false;

                // Without NFC or an external reader, an inactive but activatable A_TAG cannot be
                // activated here, so an explanatory message is set.
                if (!nfc && !externalReaderService.IsConnectedToReader && TagInfoResponse != null && !TagInfoResponse.Active && TagInfoResponse.Activatable)
                {
                    Tag.ErrorMessage = Resources.Strings.iosUnlinkedATag;
                }
            }
            else
            {
                // IsIxdalin scans get no battery, configuration, activation or consumable-link
                // actions.
                if (ScanResult.IsIxdalin)
                {
                    Tag.CanSetBattery = false;
                    Tag.CanUpdateConfig = false;
                    Tag.LinkConsumableVisible = false;
                    Tag.ActivateButtonVisible = false;
                    Tag.DeactivateButtonVisible = false;
                }
                else
                {
                    Tag.CanSetBattery = false;
                    Tag.CanUpdateConfig = false;
                }
            }

            // The link icon combines the user's Link permission with the tag-state rule computed
            // above.
            Tag.LinkIconVisible = ((UserPermissionService)userPermissionService).Link && canLinkUnlink;

            // The prompt appears only when the battery requirement is met, and NFC is available or
            // a connected reader is scanning an A_TAG, and the configuration or firmware is out of
            // date. An A_TRACK additionally needs a target or current CRC.
            if ((!Tag.CanSetBattery || !string.IsNullOrEmpty(Tag.CurrentBattery)) &&
                (nfc || (externalReaderService.IsConnectedToReader && TagInfoResponse?.TagType == TagType.A_TAG)) &&
                (isConfigOutOfDate || isFirmwareOutOfDate) &&
                (TagInfoResponse?.TagType != TagType.A_TRACK || TagInfoResponse.TargetConfigurationCrc != null || TagInfoResponse.CurrentConfigurationCrc != null))
            {
                // Confirming runs a forced UpdateConfig, which prefills the target configuration
                // and firmware.
                await navigationService.ShowPopupAsync<DlgModel>(new ConfirmDialogConfigModel(async () => await UpdateConfig(true), Resources.Strings.confirmForceUpdateConfig, null, Resources.Strings.confirmation));
            }
        }

        /// <summary>
        /// An unlinked consumable goes to tag detection with its consumable data; anything else
        /// falls back to the asset search.
        /// </summary>
        private async Task LinkEntity()
        {
            if (Tag.IsUnlinkedConsumable)
            {
                await RunIsBusyTaskAsync.Execute(async () =>
                {
                    await navigationService.NavigateToAsync<TagDetail.TagDetectionViewModel>(true, TagInfoResponse.Consumable);
                });
            }
            else
            {
                await SearchAsset();
            }
        }

        /// <summary>
        /// Opens the SKU linking page with the whole scan result.
        /// </summary>
        private async Task LinkSku()
        {
            await RunIsBusyTaskAsync.Execute(async () =>
            {
                await navigationService.NavigateToAsync<TagDetail.LinkSkuViewModel>(true, ScanResult);
            });
        }

        private async Task SetBattery()
        {
            await RunIsBusyTaskAsync.Execute(async () =>
            {
                // Clears any earlier handler before navigating, so only one AssetBattery handler
                // exists at a time.
                MessagingCenter.Unsubscribe<Enrollment.ViewModels.DetailsAsset.SetAssetBatteryViewModel, string>(this, "AssetBattery");
                await navigationService.NavigateToAsync<Enrollment.ViewModels.DetailsAsset.SetAssetBatteryViewModel>(true, tagInfoResponse);
                MessagingCenter.Subscribe<Enrollment.ViewModels.DetailsAsset.SetAssetBatteryViewModel, string>(this, "AssetBattery",
                (viewModel, result) =>
                {
                    MessagingCenter.Unsubscribe<Enrollment.ViewModels.DetailsAsset.SetAssetBatteryViewModel, string>(this, "AssetBattery");
                    // The entered battery is written to both response copies and to Tag, then the
                    // flags are recomputed. For A_TRACK, this can enable config updates and
                    // linking.
                    tagInfoResponse.CurrentBattery = result;
                    scanResult.TagInfoResponse.CurrentBattery = result;
                    Tag.CurrentBattery = result;
                    OnTagInfoResponse();
                });
            });
        }
        #endregion

        #region Methods

        /// <summary>
        /// Removes all three subscriptions, so no handler runs for this view model after its page
        /// has been closed.
        /// </summary>
        public void OnPopped()
        {
            MessagingCenter.Unsubscribe<Enrollment.ViewModels.DetailsAsset.SetAssetBatteryViewModel, string>(this, "AssetBattery");
            MessagingCenter.Unsubscribe<Enrollment.ViewModels.DetailsAsset.UpdateNfcConfigViewModel, BleConfig>(this, "ConfigUpdate");
            MessagingCenter.Unsubscribe<Enrollment.ViewModels.DetailsAsset.BleUpdateConfigViewModel, BleConfig>(this, "ConfigUpdate");
        }

        #endregion
    }
}
