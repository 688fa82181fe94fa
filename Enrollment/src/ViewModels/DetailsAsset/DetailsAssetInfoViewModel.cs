/*
 * Drives the tag detail screen. Assigning ScanResult sets the title and either copies its
 * TagInfoResponse into the TagInfoResponse property or applies the unlinked defaults. Setting
 * TagInfoResponse starts an avatar download and calls OnTagInfoResponse, which recomputes the
 * flags on the shared Tag model and may offer a forced configuration update. The commands open
 * other pages; for configuration and battery changes it subscribes to MessagingCenter messages
 * from those pages, and each handler writes the returned values into both tagInfoResponse and
 * scanResult.TagInfoResponse and then calls OnTagInfoResponse again. OnPopped removes all three
 * subscriptions.
 */
using Enrollment.Models;
using Enrollment.Models.BLE;
using Enrollment.Resources;
using Enrollment.Services.Location;
using Enrollment.Services.Permission;
using Enrollment.ViewModels.SearchEntity;
using Enrollment.ViewModels.TagDetail;
using DorvoRix.Enums;
using DorvoRix.Interfaces;
using DorvoRix.Services.Navigation;
using DorvoRix.Services.Scanning.ACR;
using DorvoRix.Styles;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.Utils;
using DorvoRix.ViewModels.PopUps;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Enrollment.ViewModels.DetailsAsset
{
    public class DetailsAssetInfoViewModel : MvvmHelpers.BaseViewModel, IPagePopped
    {
        private readonly INavigationService navigationService;
        private readonly IUserPermissionService userPermissionService;
        private readonly IBralaVoService bralaVoService;
        private readonly ILocationService locationService;
        private readonly IExternalReaderService externalReaderService;

        private TagScanResult scanResult;
        public TagScanResult ScanResult
        {
            get => scanResult;
            set
            {
                // A null or equal result is ignored, so reassigning the same scan does not
                // recompute the flags or show the update prompt again.
                if (value == null || value.Equals(scanResult))
                {
                    return;
                }

                SetProperty(ref scanResult, value);
                Title = ScanResult.Value;
                // A result with server info goes through the TagInfoResponse setter; one with only
                // a Value gets the unlinked defaults; if both are null, only the title changes.
                if (ScanResult.TagInfoResponse != null)
                {
                    TagInfoResponse = ScanResult.TagInfoResponse;
                }
                else if (ScanResult.Value != null)
                {
                    OnUnlinkedTag();
                }
            }
        }

        private TagInfoResponse tagInfoResponse;
        public TagInfoResponse TagInfoResponse
        {
            get => tagInfoResponse;
            set
            {
                // The value must not be null: LoadAvatar and the Linked check below read it
                // directly.
                SetProperty(ref tagInfoResponse, value);
                // LoadAvatar is async void, so the flag computation below does not wait for the
                // image to arrive.
                LoadAvatar(TagInfoResponse);
                if (TagInfoResponse.Linked && TagInfoResponse.Unit != null)
                {
                    Title = TagInfoResponse.Unit.Name;
                    if (TagInfoResponse.Unit.EntityTypeDescription != null)
                    {
                        // EntityTypeName is only overwritten when the unit has a description, so
                        // an earlier value is kept otherwise.
                        Tag.EntityTypeName = TagInfoResponse.Unit.EntityTypeDescription;
                    }
                }

                OnTagInfoResponse();
            }
        }

        public IUserPermissionService UserPermissionService => userPermissionService;

        public TagDetailModel Tag { get; set; }

        /// <summary>
        /// Each read of these properties builds a new Command instance.
        /// </summary>
        public ICommand ShowInfoCommand => new Command(async () => await ShowInfo());

        public ICommand UpdateConfigCommand => new Command(async () => await UpdateConfig());

        public ICommand SetBatteryCommand => new Command(async () => await SetBattery());

        public ICommand ShowSearchAssetCommand => new Command(async () => await SearchAsset());

        public ICommand LinkEntityCommand => new Command(async () => await LinkEntity());

        public ICommand UnlinkEntityCommand => new Command(async () => await UnlinkEntity());

        public DetailsAssetInfoViewModel(
            INavigationService navigationService,
            IBralaVoService bralaVoService,
            IUserPermissionService userPermissionService,
            ILocationService locationService,
            IExternalReaderService externalReaderService
        )
        {
            this.bralaVoService = bralaVoService;
            this.userPermissionService = userPermissionService;
            this.navigationService = navigationService;
            this.locationService = locationService;
            this.externalReaderService = externalReaderService;
            Tag = new TagDetailModel
            {
                Avatar = ImageHelper.Instance().Get("image_not_found.jpg")
            };
            Title = Strings.tagDetails;
        }

        private async Task ShowInfo()
        {
            await RunIsBusyTaskAsync.Execute(
                async () =>
                {
                    await navigationService.NavigateToAsync<EntityInfoViewModel>(true, new EntityInfoDataModel()
                    {
                        Unit = TagInfoResponse.Unit,
                        Avatar = Tag.Avatar
                    });
                }
            );
        }

        private async void LoadAvatar(TagInfoResponse tagInfo)
        {
            // Only the large avatar id is used; without one, the placeholder image set in the
            // constructor stays.
            long? avatarId = tagInfo.Unit?.AvatarLarge;
            if (avatarId == null)
            {
                return;
            }
            var (draverenResponse, avatarData) = await bralaVoService.GetAvatar(
                avatarId.Value, AvatarFormatMo.LARGE.ToString());
            if (draverenResponse.Success)
            {
                if (avatarData?.Data != null)
                {
                    // The factory wraps the downloaded bytes in a new MemoryStream each time the
                    // image source asks for a stream.
                    Tag.Avatar = ImageSource.FromStream(() => new MemoryStream(avatarData.Data));
                }
            }
        }

        private async Task UpdateConfig(bool forced = false)
        {
            // Tags that take a battery (A_TRACK, see OnTagInfoResponse) must have one set first;
            // otherwise only a warning is shown and no page opens.
            if (Tag.CanSetBattery && String.IsNullOrEmpty(Tag.CurrentBattery))
            {
                await navigationService.ShowPopupAsync<DialogViewModel>(
                    new WarningDialogConfigModel(
                        Strings.noBattery,
                        null,
                        Strings.alertError,
                        false, 
                        2000
                        ));
                return;
            }

            var data = new ConfigUpdateModel
            {
                ScanResult = scanResult,
            };
            // Only ForceConfigUpdate passes true; it pre-fills the target configuration and
            // firmware, so scanResult.TagInfoResponse must be non-null here.
            if (forced)
            {
                data.PredefinedConfig = true;
                data.PredifinedSettings = scanResult.TagInfoResponse.TargetConfigurationCrc;
                data.PredifinedSettingsName = scanResult.TagInfoResponse.TargetConfigurationDescription;
                data.PredifinedFirmware = scanResult.TagInfoResponse.TargetFirmwareVersion;
                data.PredifinedFirmwareName = scanResult.TagInfoResponse.TargetFirmwareDescription;
            }

            // NFC tags, and any tag read over NFC, go to the NFC update page; everything else goes
            // to the Bluetooth update page.
            if (scanResult.TagInfoResponse.TagType.Equals(TagType.A_TAG) || scanResult.Source == ScanSource.NFC)
            {
                // The subscription is made after navigation; unsubscribing first keeps at most one
                // handler, so opening the page again does not stack handlers.
                await navigationService.NavigateToAsync<UpdateNfcConfigViewModel>(true, data);
                MessagingCenter.Unsubscribe<UpdateNfcConfigViewModel, BleConfig>(
                    this, "ConfigUpdate");
                MessagingCenter.Subscribe<UpdateNfcConfigViewModel, BleConfig>(
                    this, "ConfigUpdate", (viewModel, result) =>
                    {
                        // The handler removes itself, so only the first result sent by the update
                        // page is applied.
                        MessagingCenter.Unsubscribe<UpdateNfcConfigViewModel, BleConfig>(
                                this, "ConfigUpdate");
                        if (!string.IsNullOrEmpty(result.FileName))
                        {
                            // Every ".tns" and ".bin" is removed from the name, for example
                            // "cfg_v2.bin" becomes "cfg_v2".
                            string configName = result.FileName.Replace(".tns", "").Replace(".bin", "");
                            tagInfoResponse.CurrentConfiguration = configName;
                            scanResult.TagInfoResponse.CurrentConfiguration = configName;
                            // This CRC text (empty when Crc has no value) is replaced right away:
                            // OnTagInfoResponse below sets Tag.CurrentConfiguration to the
                            // configuration name stored above.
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
                        // Recomputing the flags with the new current values drops the update
                        // prompt once current and target match.
                        OnTagInfoResponse();
                    }
                );
            }
            else
            {
                // Same flow as the NFC branch, with BleUpdateConfigViewModel as the sender of the
                // message.
                await navigationService.NavigateToAsync<BleUpdateConfigViewModel>(true, data);
                MessagingCenter.Unsubscribe<BleUpdateConfigViewModel, BleConfig>(
                    this, "ConfigUpdate");
                MessagingCenter.Subscribe<BleUpdateConfigViewModel, BleConfig>(
                    this, "ConfigUpdate", (viewModel, result) =>
                    {
                        MessagingCenter.Unsubscribe<BleUpdateConfigViewModel, BleConfig>(
                            this, "ConfigUpdate");
                        if (!string.IsNullOrEmpty(result.FileName))
                        {
                            string configName = result.FileName.Replace(".tns", "").Replace(".bin", "");
                            tagInfoResponse.CurrentConfiguration = configName;
                            scanResult.TagInfoResponse.CurrentConfiguration = configName;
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
                    }
                );
            }           
        }

        private async Task SetBattery()
        {
            await RunIsBusyTaskAsync.Execute(
                async () =>
                {
                    await navigationService.NavigateToAsync<SetAssetBatteryViewModel>(true, tagInfoResponse);
                }
            );
            // The same unsubscribe-then-subscribe pattern as UpdateConfig keeps a single handler
            // for the battery page's message.
            MessagingCenter.Unsubscribe<SetAssetBatteryViewModel, string>(
                this, "AssetBattery");
            MessagingCenter.Subscribe<SetAssetBatteryViewModel, string>(
                this, "AssetBattery", (viewModel, result) =>
                {
                    MessagingCenter.Unsubscribe<SetAssetBatteryViewModel, string>(
                        this, "AssetBattery");
                    // When "none" is chosen, SetAssetBatteryViewModel sends an unset battery name,
                    // so a battery tag ends up blocked again by the check in UpdateConfig.
                    tagInfoResponse.CurrentBattery = result;
                    scanResult.TagInfoResponse.CurrentBattery = result;
                    Tag.CurrentBattery = result;
                    OnTagInfoResponse();
                }
            );
        }

        private async Task SearchAsset()
        {
            await RunIsBusyTaskAsync.Execute(
                async () =>
                {
                    // TryLink with the current scan lets the search page link the chosen asset to
                    // this tag.
                    await navigationService.NavigateToAsync<SearchAssetViewModel>(true, new AssetSearchEntity()
                    {
                        Behaviour = SearchBehaviour.TryLink,
                        TagScanResult = ScanResult
                    });
                }
                );
        }

        #region Tag oninicializar
        /// <summary>
        /// Recomputes every flag on Tag from TagInfoResponse and may then show a confirm dialog for
        /// a forced update; it runs on each new response and after each update or battery message.
        /// </summary>
        private async void OnTagInfoResponse()
        {
            bool isNotIOS = Device.RuntimePlatform != "iOS";
            bool isLocationEnabled = locationService.CurrentLocation != null && !locationService.CurrentLocation.IsNone();
            // TagInfoResponse must be non-null here, since these lines read it directly. Example:
            // target CRC 5 and current CRC null gives an available configuration update.
            bool isUpdateConfigAvaliable = TagInfoResponse.TargetConfigurationCrc != null
                && !TagInfoResponse.TargetConfigurationCrc.Equals(TagInfoResponse.CurrentConfigurationCrc);
            bool isUpdateFirmwareAvaliable = TagInfoResponse.TargetFirmwareVersion != null
                && !TagInfoResponse.TargetFirmwareVersion.Equals(TagInfoResponse.CurrentFirmwareVersion);

            // The name is chosen in this order: unit code, then the first CODE or IMEI identifier,
            // then the raw tag identifier.
            if (TagInfoResponse?.Unit?.Code != null)
            {
                Tag.TagName = TagInfoResponse.Unit.Code;
            }
            else if (TagInfoResponse?.Unit?.Identifiers != null && TagInfoResponse?.Unit?.Identifiers?.Count > 0)
            {
                var codeIdentifier = TagInfoResponse.Unit.Identifiers
                    .FirstOrDefault(i => IdentifierType.CODE.Equals(i.Type) || IdentifierType.IMEI.Equals(i.Type));
                if (codeIdentifier != null)
                {
                    Tag.TagName = codeIdentifier.Value;
                }
            }

            if (String.IsNullOrEmpty(Tag.TagName))
            {
                Tag.TagName = TagInfoResponse.TagIdentifier;
            }

            Tag.IsLinked = TagInfoResponse?.Linked ?? false;
            // Example: an unlinked tag with CanUpdateConfig false, Activatable true and Active
            // false gives false, so the link icon stays hidden.
            bool isAllowUpdate = TagInfoResponse == null ||
                (!Tag.IsLinked && (TagInfoResponse.CanUpdateConfig || (TagInfoResponse.Activatable && TagInfoResponse.Active)));
            Tag.LinkIconVisible = userPermissionService.Link && isAllowUpdate;
            Tag.UnlinkIconVisible = Tag.IsLinked && userPermissionService.Unlink;
            // Shown for an inactive, activatable tag whose configuration already matches a
            // non-null target; on iOS this also needs a connected external reader.
            Tag.ActivateButtonVisible = (isNotIOS || externalReaderService.IsConnectedToReader) 
                && TagInfoResponse != null && !TagInfoResponse.Active 
                && TagInfoResponse.Activatable && !isUpdateConfigAvaliable
                && TagInfoResponse.TargetConfigurationCrc != null;
            // Offered only for unlinked tags that can neither take a configuration update nor be
            // activated.
            Tag.LinkEntityVisible = TagInfoResponse != null && !TagInfoResponse.CanUpdateConfig
                && !Tag.IsLinked && !TagInfoResponse.Activatable;
            Tag.LinkConsumableVisible = isLocationEnabled && Tag.LinkEntityVisible;
            // Requires a null target CRC, so it is never true while an update to a target
            // configuration is pending.
            Tag.CanUpdateConfig = (TagInfoResponse?.CanUpdateConfig ?? false) 
                && !(TagInfoResponse?.Activatable ?? false)
                && !isUpdateConfigAvaliable && TagInfoResponse.TargetConfigurationCrc == null;
            Tag.CanSetBattery = TagType.A_TRACK.Equals(TagInfoResponse?.TagType);
            Tag.CurrentBattery = TagInfoResponse?.CurrentBattery;
            Tag.CurrentConfiguration = TagInfoResponse?.CurrentConfiguration;
            // Skips the prompt for battery tags without a battery, which UpdateConfig would refuse
            // anyway.
            if (!Tag.CanSetBattery || !String.IsNullOrEmpty(Tag.CurrentBattery))
            {
                // && binds tighter than ||: either a non-iOS device, or iOS with a connected
                // reader and an A_TAG, plus a configuration or firmware difference.
                if ((isNotIOS || externalReaderService.IsConnectedToReader && TagType.A_TAG.Equals(TagInfoResponse?.TagType))
                    && (isUpdateConfigAvaliable || isUpdateFirmwareAvaliable))
                {
                    // For A_TRACK tags the prompt needs at least one known CRC, so a firmware-only
                    // difference with both CRCs null shows nothing.
                    if (!TagType.A_TRACK.Equals(TagInfoResponse?.TagType)
                        || TagInfoResponse.TargetConfigurationCrc != null || TagInfoResponse.CurrentConfigurationCrc != null)
                    {
                        // Confirming runs ForceConfigUpdate; the prompt can come back after the
                        // update if the values still differ.
                        await this.navigationService.ShowPopupAsync<DialogViewModel>(new ConfirmDialogConfigModel(ForceConfigUpdate, Strings.confirmForceUpdateConfig, null, Strings.confirmation));
                    }
                }
            }

        }
        #endregion

        /// <summary>
        /// Defaults for a scanned value with no server info; UnlinkIconVisible and CanSetBattery
        /// keep their earlier values.
        /// </summary>
        private void OnUnlinkedTag()
        {
            bool isLocationEnabled = locationService.CurrentLocation != null && !locationService.CurrentLocation.IsNone();
            Tag.IsLinked = false;
            Tag.LinkIconVisible = false;
            Tag.ActivateButtonVisible = false;
            Tag.LinkEntityVisible = true;
            Tag.LinkConsumableVisible = isLocationEnabled && Tag.LinkEntityVisible;
            Tag.CanUpdateConfig = false;
        }

        /// <summary>
        /// Linking reuses the asset search flow with the TryLink behaviour.
        /// </summary>
        private async Task LinkEntity()
        {
            await SearchAsset();
        }

        private async Task UnlinkEntity()
        {
            await RunIsBusyTaskAsync.Execute(
                async () =>
                {
                    await navigationService.NavigateToAsync<UnlinkTagViewModel>(false, ScanResult);
                }
            );
        }

        /// <summary>
        /// Removes all three subscriptions so no handler runs against this view model after its
        /// page is left.
        /// </summary>
        public void OnPopped()
        {
            MessagingCenter.Unsubscribe<UpdateNfcConfigViewModel, BleConfig>(this, "ConfigUpdate");
            MessagingCenter.Unsubscribe<BleUpdateConfigViewModel, BleConfig>(this, "ConfigUpdate");
            MessagingCenter.Unsubscribe<SetAssetBatteryViewModel, string>(this, "AssetBattery");
        }

        /// <summary>
        /// Callback for the confirm dialog shown in OnTagInfoResponse.
        /// </summary>
        private async void ForceConfigUpdate()
        {
            await UpdateConfig(true);
        }
    }
}
