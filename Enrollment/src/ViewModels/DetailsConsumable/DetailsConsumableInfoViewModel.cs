/*
 * Shows the details of a consumable read from a scanned tag. Setting ScanResult copies its
 * TagInfoResponse into Model and rebuilds the derived state: the total stock, the SKU list and the
 * avatar. The commands open the info, search, link, unlink, SKU edit and stock edit screens, each
 * inside RunIsBusyTaskAsync. Deleting an SKU asks for confirmation first, then removes the SKU
 * from both Model and SkuCollection once the service succeeds. After the stock editor opens, a
 * "StockCorrection" message carrying a TagScanResult replaces ScanResult and so reruns Init; that
 * subscription ends when the message arrives or the page is popped.
 */
using System;
using MvvmHelpers;
using Enrollment.Models;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using DorvoRix.Utils;
using Enrollment.Services.Permission;
using DorvoRix.BralaVo;
using System.Collections.Generic;
using Enrollment.Utils;
using Enrollment.Resources;
using DorvoRix.Services.Navigation;
using DorvoRix.BralaVo.Contracts;
using System.Threading.Tasks;
using Enrollment.ViewModels.SearchEntity;
using DorvoRix.ViewModels.PopUps;
using DorvoRix.Interfaces;
using Enrollment.ViewModels.TagDetail;
using Xamarin.Essentials;
using DorvoRix.Styles;
using System.IO;
using Enrollment.ViewModels.DetailsSku;

namespace Enrollment.ViewModels.DetailsConsumable
{
    /// <summary>
    /// Gets its state from ScanResult, usually set by the caller or by a stock correction message,
    /// and passes that result on to the linked screens.
    /// </summary>
    public class DetailsConsumableInfoViewModel : BaseViewModel, IPagePopped
    {
        private readonly IBralaVoService bralaVoService;
        private readonly INavigationService navigationService;
        private readonly Mapper mapper;
        private readonly IUserPermissionService userPermissionService;
        
        private TagScanResult scanResult;
        private ImageSource avatar;
        private int nrInStockTotal;
        private TagInfoResponse model;
        private bool hasSkus;

        public TagScanResult ScanResult
        {
            get => scanResult;
            set
            {
                // A null result or one equal to the current result is ignored, so Init does not
                // rerun and SkuCollection is not rebuilt for it.
                if (value == null || value.Equals(scanResult))
                    return;
                SetProperty(ref scanResult, value);
                // Model must be assigned before Init, because Init reads Model and returns at once
                // when it is null.
                Model = ScanResult?.TagInfoResponse;
                Init();
            }
        }

        public ObservableRangeCollection<DetailsSkuModel> SkuCollection { get; set; }
        public ImageSource Avatar
        {
            get => avatar;
            set => SetProperty(ref avatar, value);
        }
        public int NrInStockTotal
        {
            get => nrInStockTotal;
            set => SetProperty(ref nrInStockTotal, value);
        }
        public IUserPermissionService UserPermissionService => userPermissionService;
        public string CurrentLocationIcon => "current-location.svg";
        public string LocationIcon => "location.svg";
        public TagInfoResponse Model
        {
            get => model;
            set => SetProperty(ref model, value);
        }
        public bool HasSkus
        {
            get => hasSkus;
            set => SetProperty(ref hasSkus, value);
        }
        public string TagIcon => "connected.svg";

        /// <summary>
        /// Each read of these command properties builds a new Command instance.
        /// </summary>
        public ICommand ShowInfoCommand
            => new Command(async () => await ShowInfo());
        public ICommand ShowSearchConsumableCommand
            => new Command(async () => await SearchConsumable());
        public ICommand LinkEntityCommand
            => new Command(async () => await LinkEntity());
        public ICommand UnlinkEntityCommand
            => new Command(async () => await UnlinkEntity());
        public ICommand EditSKuCommand
            => new Command<DetailsSkuModel>(async (sku) => await EditSku(sku));
        public ICommand DeleteSKuCommand
            => new Command<DetailsSkuModel>(async (sku) => await DeleteSku(sku));
        /// <summary>
        /// The parameter the command receives is ignored; the stock editor always gets
        /// Model.Consumable.
        /// </summary>
        public ICommand EditConsumableStockCommand
            => new Command(async (sku) => await EditConsumableStock());

        public DetailsConsumableInfoViewModel(INavigationService navigationService, 
                                              IBralaVoService bralaVoService,
                                              IUserPermissionService userPermissionService,
                                              Mapper mapper)
        {
            this.bralaVoService = bralaVoService;
            this.navigationService = navigationService;
            this.userPermissionService = userPermissionService;
            this.mapper = mapper;
            SkuCollection = new ObservableRangeCollection<DetailsSkuModel>();
        }

        /// <summary>
        /// Runs as async void, so the ScanResult setter does not wait for it and exceptions are not
        /// returned to that caller.
        /// </summary>
        private async void Init()
        {
            if (Model == null)
                return;
            // Missing counts count as zero, e.g. 3 at the current location and null elsewhere give
            // a total of 3.
            NrInStockTotal = Model.Consumable.NrInStockCurrentLocation.GetValueOrDefault()
                             + Model.Consumable.NrInStockOtherLocations.GetValueOrDefault();
            // The collection is cleared and refilled on the main thread, so its change
            // notifications are raised there.
            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                SkuCollection.Clear();

                // When StockKeepingUnits is null nothing is added, and the collection stays empty
                // after the Clear.
                Model.Consumable.StockKeepingUnits?.Select(sku => mapper.MapThis(sku).To<DetailsSkuModel>()).ForEach(SkuCollection.Add);
            });
            HasSkus = SkuCollection.Count > 0;
            // The placeholder image is shown first. LoadAvatar is not awaited and replaces the
            // image only if the service returns image data.
            Avatar = ImageHelper.Instance().Get("image_not_found.jpg");
            LoadAvatar(Model);
        }

        private async Task ShowInfo()
        {
            await RunIsBusyTaskAsync.Execute(async () =>
            {
                await navigationService.NavigateToAsync<EntityInfoViewModel>(true, new EntityInfoDataModel()
                {
                    Consumable = Model.Consumable,
                    Avatar = Avatar
                });
            });
        }

        private async void LoadAvatar(TagInfoResponse tagInfo)
        {
            // With no large avatar id there is nothing to fetch, so the placeholder stays.
            if (tagInfo.Consumable?.AvatarLarge is null)
                return;
            (BralaVoResponse response, AvatarMo avatarMo) = await bralaVoService.GetAvatar(tagInfo.Consumable.AvatarLarge.Value, AvatarFormatMo.LARGE.ToString());
            // Both a successful response and non-null data are needed; otherwise Avatar keeps the
            // placeholder.
            if (response.Success)
                if (avatarMo?.Data != null)
                    Avatar = ImageSource.FromStream(() => new MemoryStream(avatarMo.Data));
        }

        private async Task SearchConsumable()
        {
            await RunIsBusyTaskAsync.Execute(async () =>
            {
                await navigationService.NavigateToAsync<SearchConsumablesViewModel>(true,
                        new AssetSearchEntity
                        {
                            TagScanResult = ScanResult
                        });
            });
        }

        private async Task LinkEntity()
        {
            // Runs only for a tag that is not yet linked and has a consumable; otherwise the
            // command does nothing.
            if (!Model.Linked && Model.Consumable != null)
            {
                await RunIsBusyTaskAsync.Execute(async () =>
                {
                    await navigationService.NavigateToAsync<TagDetectionViewModel>(false, Model.Consumable);
                });
            }
        }

        private async Task UnlinkEntity()
        {
            await RunIsBusyTaskAsync.Execute(async () =>
            {
                // The whole scan result is passed on, not just Model, so the unlink screen gets
                // the tag data as scanned.
                await navigationService.NavigateToAsync<UnlinkTagViewModel>(false, ScanResult);
            });
        }

        private async Task EditSku(DetailsSkuModel sku)
        {
            // A null sku, e.g. from an add button with no parameter, selects the ADD flow with a
            // new empty DetailsSkuModel.
            var flow = sku != null ? PageFlow.EDIT : PageFlow.ADD;
            await RunIsBusyTaskAsync.Execute(async () =>
            {
                await navigationService.NavigateToAsync<DetailsSkuViewModel>(true, new SkuDetailsData()
                {
                    ConsumableResult = scanResult,
                    PageFlow = flow,
                    Sku = sku ?? new DetailsSkuModel()
                });
            });
        }

        private async Task DeleteSku(DetailsSkuModel sku)
        {
            // A null sku is ignored and no dialog is shown.
            if (sku != null)
            {
                // The callback runs only if the user confirms in the dialog.
                await navigationService.ShowPopupAsync<DialogViewModel>(new ConfirmDialogConfigModel(async () =>
                {
                    var response = await bralaVoService.DeleteSkuById(sku.Id);
                    if (response.Success)
                    {
                        // First throws InvalidOperationException if Model's list holds no item
                        // with this id. The SKU is removed from Model as well as from
                        // SkuCollection, so a later Init, which rebuilds from Model, does not
                        // bring it back.
                        Model.Consumable.StockKeepingUnits.Remove(Model.Consumable.StockKeepingUnits.First(item => item.Id == sku.Id));
                        SkuCollection.Remove(sku);
                        // Kept in step with the collection, so the empty-list state appears after
                        // the last SKU is deleted.
                        HasSkus = SkuCollection.Count > 0;
                    }
                    else
                        await MainThread.InvokeOnMainThreadAsync(async () =>
                        {
                            // On failure nothing is removed and a warning popup is shown on the
                            // main thread.
                            await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(
                                                                                    Strings.errorMessage,
                                                                                    null,
                                                                                    Strings.alertError,
                                                                                    true,
                                                                                    2000));
                        });
                }, Strings.confirmDeleteSku, null, Strings.confirmation));
            }
        }

        private async Task EditConsumableStock()
        {
            await RunIsBusyTaskAsync.Execute(async () =>
            {
                // The subscription starts after the navigation call, and Unsubscribe comes first
                // so that running the command again leaves only one handler.
                await navigationService.NavigateToAsync<SetConsumablesAtLocationViewModel>(true, Model.Consumable);
                MessagingCenter.Unsubscribe<SetConsumablesAtLocationViewModel, TagScanResult>(this, "StockCorrection");
                MessagingCenter.Subscribe<SetConsumablesAtLocationViewModel, TagScanResult>(this, "StockCorrection", (viewModel, result) =>
                 {
                     // The handler removes itself, so a single correction message is handled once.
                     MessagingCenter.Unsubscribe<SetConsumablesAtLocationViewModel, TagScanResult>(this, "StockCorrection");
                     // Setting ScanResult reruns Init unless the result is null or equal to the
                     // current one, which refreshes the total, the SKUs and the avatar.
                     ScanResult = result;
                 });
            });
        }

        public void OnPopped()
        {
            // Drops a pending subscription if the page closes before any correction message
            // arrives.
            MessagingCenter.Unsubscribe<SetConsumablesAtLocationViewModel, TagScanResult>(this, "StockCorrection");
        }
    }
}
