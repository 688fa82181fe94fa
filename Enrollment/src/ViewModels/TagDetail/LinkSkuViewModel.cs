/*
 * Lets the user pair the tag held in TagScanResult with a consumable to create a new SKU. A
 * consumable can arrive in three ways, and all of them end in HandleScanningAsync: a scan raised
 * through the base class's TagScanEventHandler, a SearchAssetManualScanned message, or a
 * ConsumableSelected message. HandleScanningAsync needs a consumable in the result before it opens
 * the SKU details page in ADD mode. The scan handler is attached only while the page is visible.
 * Each MessagingCenter subscription lasts from the moment its search page is opened until
 * OnPopped.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Enrollment.Models;
using Enrollment.Services.Limit;
using Enrollment.Utils;
using Enrollment.ViewModels.Base;
using Enrollment.ViewModels.DetailsConsumable;
using Enrollment.ViewModels.SearchEntity;
using MvvmHelpers;
using DorvoRix.Enums;
using DorvoRix.Interfaces;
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
    public class LinkSkuViewModel : TagScanBaseViewModel, IPagePopped
    {
        private readonly INavigationService navigation;
        /// <summary>
        /// Holding a single delegate instance lets the same reference be removed and added again.
        /// Because it is static, all instances share it, and each constructor replaces it with a
        /// handler bound to the newest instance.
        /// </summary>
        private static EventHandler<TagScanResult> onScan;

        private readonly Plugin.SimpleAudioPlayer.ISimpleAudioPlayer badAudioPlayer, goodAudioPlayer;

        public ICommand ManualSearchCommand =>
            new Command(async () => await ManualSearch());

        public ICommand ConsumableSearchCommand =>
            new Command(async () => await ConsumableSearch());

        
        private TagScanResult tagScanResult;
        public TagScanResult TagScanResult
        {
            get => tagScanResult;
            set
            {
                SetProperty(ref tagScanResult, value, nameof(TagScanResult));
            }
        }

        public LinkSkuViewModel(INavigationService navigation,
                        IBarcodeScanService barcodeScanService,
                        IBralaVoService gatewayService,
                        Mapper mapper,
                        IDevicePermissionService devicePermissionService,
                        IResourceService resourceService,
                        INoInternetService noInternetService,
                        IExternalReaderService externalReaderService) : base(navigation, barcodeScanService, gatewayService, mapper, devicePermissionService, resourceService, noInternetService, externalReaderService)
        {
            this.navigation = navigation;
            onScan = async (s, e) => await HandleScanningAsync(s, e);

            badAudioPlayer = SoundHelper.GetAudioPlayer(SoundType.BadScan);
            goodAudioPlayer = SoundHelper.GetAudioPlayer(SoundType.GoodScan);
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            // Removing before adding keeps exactly one subscription even if OnAppearing runs twice
            // in a row. Removing a handler that is not attached has no effect.
            TagScanEventHandler -= onScan;
            TagScanEventHandler += onScan;
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();

            TagScanEventHandler -= onScan;
        }

        /// <summary>
        /// The consumable comes from scanResult, but the SKU code comes from this view model's own
        /// TagScanResult property, so that property must be set before a scan arrives. A null
        /// result, a missing TagInfoResponse and a missing consumable are all treated as not found.
        /// </summary>
        private async Task HandleScanningAsync(object sender, TagScanResult scanResult)
        {
            if (scanResult?.TagInfoResponse?.Consumable == null)
            {
                badAudioPlayer.Play();

                await navigation.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Resources.Strings.consumableNotFound));
            }
            else
            {
                goodAudioPlayer.Play();
                // The SKU model copies the consumable's id, description and entity type, while
                // ConsumableResult carries the whole incoming result along.
                await navigation.NavigateToAsync<DetailsSku.DetailsSkuViewModel>(keepLastFromBackStack: true, parameter: new SkuDetailsData
                {
                    PageFlow = PageFlow.ADD,
                    ConsumableResult = scanResult,
                    TagScanResult = TagScanResult,
                    Sku = new DetailsSkuModel
                    {
                        Code = TagScanResult.Value,
                        Consumable = scanResult.TagInfoResponse.Consumable.Id,
                        ConsumableName = scanResult.TagInfoResponse.Consumable.Description,
                        EntityType = scanResult.TagInfoResponse.Consumable.EntityType,
                        EntityTypeDescription = scanResult.TagInfoResponse.Consumable.EntityTypeDescription
                    }
                });
            }
        }

        /// <summary>
        /// The search page is opened in MessagingCenter mode, so its result comes back as a
        /// SearchAssetManualScanned message and is routed to HandleScanningAsync.
        /// </summary>
        private async Task ManualSearch()
        {
            await RunIsBusyTaskAsync.Execute(async () =>
            {
                await navigation.NavigateToAsync<SearchAssetManualViewModel>(
                     keepLastFromBackStack: true, parameter: new LinkEntityConfig
                     {
                         Behaviour = SearchBehaviour.MessagingCenter,
                     }
                    );
            });

            // Unsubscribing first keeps one callback for this subscriber even when the search is
            // opened repeatedly. The subscription stays active after the search page closes, until
            // OnPopped.
            MessagingCenter.Unsubscribe<SearchAssetManualViewModel, TagScanResult>(this, "SearchAssetManualScanned");
            MessagingCenter.Subscribe<SearchAssetManualViewModel, TagScanResult>(this, "SearchAssetManualScanned",
                async (sender, result) =>
                {
                    await HandleScanningAsync(sender, result);
                });
        }

        /// <summary>
        /// Follows the same pattern as ManualSearch, but the consumable search page sends back a
        /// ConsumableMo instead of a scan result.
        /// </summary>
        private async Task ConsumableSearch()
        {
            await RunIsBusyTaskAsync.Execute(async () =>
            {
                await navigation.NavigateToAsync<SearchConsumablesViewModel>(
                     keepLastFromBackStack: true, parameter: new AssetSearchEntity
                     {
                         Behaviour = SearchBehaviour.MessagingCenter,
                     }
                    );
            });

            MessagingCenter.Unsubscribe<SearchConsumablesViewModel, ConsumableMo>(this, "ConsumableSelected");
            MessagingCenter.Subscribe<SearchConsumablesViewModel, ConsumableMo>(this, "ConsumableSelected",
                async (sender, consumable) =>
                {
                    // The picked consumable is wrapped so the shared handler can treat it like a
                    // scan. For example, a consumable with Code X becomes a result with Value X,
                    // Source External and that consumable in TagInfoResponse.
                    await HandleScanningAsync(sender, new TagScanResult
                    {
                        Value = consumable.Code,
                        Source = ScanSource.External,
                        TagInfoResponse = new TagInfoResponse
                        {
                            Consumable = consumable,
                        }
                    });
                });
        }

        /// <summary>
        /// Dropping both subscriptions when the page leaves the stack stops later search results
        /// from reaching this instance.
        /// </summary>
        public void OnPopped()
        {
            MessagingCenter.Unsubscribe<SearchAssetManualViewModel, TagScanResult>(this, "SearchAssetManualScanned");
            MessagingCenter.Unsubscribe<SearchConsumablesViewModel, ConsumableMo>(this, "ConsumableSelected");
        }
    }
}
