/*
 * Exposes each view model as a property that is resolved from App.ServiceProvider on every read,
 * so views can bind to the locator and get their view model from dependency injection. Each read
 * calls GetService again, so whether two reads share an instance depends on how the type is
 * registered in the container. Before the provider is set, the null-conditional makes every
 * property return null instead of throwing, and GetService also returns null for an unregistered
 * type.
 */
using System;
using Enrollment.ViewModels.Popups;
using Enrollment.Views;
using Microsoft.Extensions.DependencyInjection;
using AssetManager.ViewModels.Popups;
using DorvoRix.ViewModels.PopUps;
using Enrollment.ViewModels.Licenses;
using Enrollment.ViewModels.Shared;
using Enrollment.ViewModels.DetailsTag;
using Enrollment.ViewModels.LocationSearch;
using DorvoRix.ViewModels;
using Enrollment.ViewModels.DetailsAsset;
using Enrollment.ViewModels.Base;
using Enrollment.ViewModels.BLE;
using Enrollment.ViewModels.SearchEntity;
using Enrollment.ViewModels.DetailsConsumable;
using Enrollment.ViewModels.DetailsSku;
using Enrollment.ViewModels.TagDetail;
using Enrollment.Services;

namespace Enrollment.ViewModels
{
    /// <summary>
    /// Holds no state; every property is a fresh lookup, so the class is cheap to create but caches
    /// nothing.
    /// </summary>
    public class ViewModelLocator
    {
        public LoginViewModel Login => App.ServiceProvider?.GetService<LoginViewModel>();
        public MainViewModel Main => App.ServiceProvider?.GetService<MainViewModel>();
        public BleScanViewModel BleScan => App.ServiceProvider?.GetService<BleScanViewModel>();
        public LocationSearchViewModel LocationSearch => App.ServiceProvider?.GetService<LocationSearchViewModel>();
        public SearchAssetManualViewModel SearchAssetManual =>
            App.ServiceProvider?.GetService<SearchAssetManualViewModel>();

        public SearchAssetViewModel SearchAsset => App.ServiceProvider?.GetService<SearchAssetViewModel>();
        public SearchConsumablesViewModel SearchConsumables => App.ServiceProvider?.GetService<SearchConsumablesViewModel>();
        public UnlinkTagViewModel UnlinkTag => App.ServiceProvider?.GetService<UnlinkTagViewModel>();
        public TagDetectionViewModel TagDetection => App.ServiceProvider?.GetService<TagDetectionViewModel>();
        public LinkSkuViewModel LinkSku => App.ServiceProvider?.GetService<LinkSkuViewModel>();
        public CreateEntityViewModel CreateEntity => App.ServiceProvider?.GetService<CreateEntityViewModel>();
        public EntityDetailViewModel EntityDetail => App.ServiceProvider?.GetService<EntityDetailViewModel>();
        public EntityInfoViewModel EntityInfo => App.ServiceProvider?.GetService<EntityInfoViewModel>();
        public EditEntityInfoViewModel EditEntityInfo => App.ServiceProvider?.GetService<EditEntityInfoViewModel>();
        /// <summary>
        /// Detail view models are resolved the same way, and the container supplies each one's
        /// constructor dependencies.
        /// </summary>
        public DetailsTagInfoViewModel DetailsTagInfo => App.ServiceProvider?.GetService<DetailsTagInfoViewModel>();

        public DetailsConsumableInfoViewModel DetailsConsumableInfo =>
            App.ServiceProvider?.GetService<DetailsConsumableInfoViewModel>();

        public DetailsAssetInfoViewModel DetailsAssetInfo => App.ServiceProvider?.GetService<DetailsAssetInfoViewModel>();
        public SetAssetBatteryViewModel SetAssetBattery => App.ServiceProvider?.GetService<SetAssetBatteryViewModel>();
        public DetailsSkuViewModel DetailsSku => App.ServiceProvider?.GetService<DetailsSkuViewModel>();
        public SetConsumablesAtLocationViewModel SetConsumablesAtLocation => App.ServiceProvider?.GetService<SetConsumablesAtLocationViewModel>();
        /// <summary>
        /// TagDetected resolves the same type as TagDetection, so bindings can use either name.
        /// </summary>
        public TagDetectionViewModel TagDetected => App.ServiceProvider?.GetService<TagDetectionViewModel>();
        public LogoutConfirmViewModel LogoutConfirm => App.ServiceProvider?.GetService<LogoutConfirmViewModel>();
        public ScanNfcViewModel ScanNfc => App.ServiceProvider?.GetService<ScanNfcViewModel>();
        public ScanNfcFailedViewModel ScanNfcFailed => App.ServiceProvider?.GetService<ScanNfcFailedViewModel>();
        public BleUpdateConfigViewModel BleUpdateConfig => App.ServiceProvider?.GetService<BleUpdateConfigViewModel>();
        public MultiSelectViewModel MultiSelect => App.ServiceProvider?.GetService<MultiSelectViewModel>();
        public SelectViewModel Select => App.ServiceProvider?.GetService<SelectViewModel>();
        public TakePictureViewModel TakePicture => App.ServiceProvider?.GetService<TakePictureViewModel>();
        public RetryTaskViewModel RetryTask => App.ServiceProvider?.GetService<RetryTaskViewModel>();
        public DialogViewModel Dialog => App.ServiceProvider?.GetService<DialogViewModel>();
        /// <summary>
        /// Inside this class, the simple name Environment refers to this property, which hides
        /// System.Environment.
        /// </summary>
        public EnvironmentViewModel Environment => App.ServiceProvider?.GetService<EnvironmentViewModel>();
        public ACRScannerViewModel ACRScanner => App.ServiceProvider?.GetService<ACRScannerViewModel>();
        /// <summary>
        /// The property name CloserLocation differs from its type name, so bindings must use the
        /// property name.
        /// </summary>
        public CloserLocationPopupViewModel CloserLocation => App.ServiceProvider?.GetService<CloserLocationPopupViewModel>();
        public FilterOptionsViewModel FilterOptions => App.ServiceProvider?.GetService<FilterOptionsViewModel>();
        /// <summary>
        /// ScanBehaviourPopupViewModel is also the popup type that
        /// TagScanBaseViewModel.CheckScanBehaviour shows through the navigation service.
        /// </summary>
        public ScanBehaviourPopupViewModel ScanBehaviour => App.ServiceProvider?.GetService<ScanBehaviourPopupViewModel>();
        public CreateTransferViewModel CreateTransfer => App.ServiceProvider?.GetService<CreateTransferViewModel>();
        public SearchEntityViewModel SearchEntity => App.ServiceProvider?.GetService<SearchEntityViewModel>();
        /// <summary>
        /// DialogViewModel resolves the same type as Dialog, so both property names give a
        /// DialogViewModel.
        /// </summary>
        public DialogViewModel DialogViewModel => App.ServiceProvider?.GetService<DialogViewModel>();
        /// <summary>
        /// Bindings use the name NfcUpdateConfig here, not the UpdateNfcConfig word order of the
        /// type.
        /// </summary>
        public UpdateNfcConfigViewModel NfcUpdateConfig => App.ServiceProvider?.GetService<UpdateNfcConfigViewModel>();
        public BatchScanningViewModel BatchScanning => App.ServiceProvider?.GetService<BatchScanningViewModel>();
        public BLESearchViewModel BLESearch => App.ServiceProvider?.GetService<BLESearchViewModel>();
        /// <summary>
        /// To add a view model, register it with the container as well as adding a property here;
        /// otherwise the new property reads null.
        /// </summary>
        public LicensesViewModel Licenses => App.ServiceProvider?.GetService<LicensesViewModel>();

    }
}
