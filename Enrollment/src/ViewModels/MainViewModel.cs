/*
 * Drives the app's home screen. It exposes commands that open the asset, consumable, manual,
 * location, license, BLE and ACR scanner screens, shows the user name, the current location and a
 * used/max license summary, and reacts to tag scans. The constructor requests device and server
 * permissions, reads NFC and BLE availability, and subscribes to scan results and connectivity
 * changes. When the page appears, and when connectivity changes to Internet, the location text and
 * permissions are refreshed and licenses are reloaded; appearing also runs a GPS check that can
 * offer closer stock locations. Scan results are routed first by their error flags, then by linked
 * item type to a detail screen.
 */
namespace Enrollment.ViewModels
{
    using System;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Enrollment.Models;
    using Enrollment.Resources;
    using Enrollment.Services.BLE;
    using Enrollment.Services.Location;
    using Enrollment.Services.Permission;
    using Enrollment.ViewModels.Base;
    using Enrollment.ViewModels.DetailsAsset;
    using Enrollment.ViewModels.DetailsConsumable;
    using Enrollment.ViewModels.DetailsSku;
    using Enrollment.ViewModels.DetailsTag;
    using Enrollment.ViewModels.LocationSearch;
    using Enrollment.ViewModels.Popups;
    using Enrollment.ViewModels.SearchEntity;
    using Enrollment.ViewModels.Shared;
    using Enrollment.Utils;
    using DorvoRix.Services.Navigation;
    using DorvoRix.Services.Scanning;
    using DorvoRix.Services.Scanning.ACR;
    using DorvoRix.Services.DevicePermission;
    using DorvoRix.Services.Resource;
    using DorvoRix.Services.Internet;
    using DorvoRix.Styles;
    using DorvoRix.Utils;
    using Plugin.BLE;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using DorvoRix.BralaVo.Contracts;
    using DorvoRix.BralaVo;
    using System.Collections.Generic;
    using System.Linq;
    using DorvoRix.ViewModels.PopUps;
    using DorvoRix.ViewModels;

    /// <summary>
    /// Builds on TagScanBaseViewModel, whose TagScanEventHandler event, bralaVo and
    /// navigationService members, NfcStartListening and CheckScanBehaviour are used below.
    /// </summary>
    public class MainViewModel : TagScanBaseViewModel
    {
        #region Commands

        /// <summary>
        /// Every read of a command property returns a new Command that wraps one of the private
        /// async methods further down.
        /// </summary>
        public ICommand ACRScannerCommand =>
            new Command(async () => await ShowACRScanner());

        public ICommand ManualSearchCommand =>
            new Command(async () => await ShowManualSearchAsync());

        public ICommand LogoutCommand =>
            new Command(async () => await DoLogoutAsync());

        public ICommand SearchAssetCommand =>
            new Command(async () => await ShowAssetSearchCommand());

        public ICommand SearchConsumableCommand =>
            new Command(async () => await ShowConsumableSearchCommand());

        /// <summary>
        /// Fetched through the ImageHelper singleton on every read.
        /// </summary>
        public ImageSource LocationIcon =>
            ImageHelper.Instance().Get("current-location.svg");

        public ICommand LocationSearchCommand =>
            new Command(async () => await ShowLocationSearchAsync());

        public ICommand NFCScanCommand =>
            new Command(async () => await NFCSearchAsync());

        public ICommand GoToLicensesCommand =>
             new Command(async () => await GoToLicenses());

        public ICommand BLEScanCommand =>
            new Command(async () => await BLESearchAsync());

        /// <summary>
        /// Exposes the same service that LoadPermissions fills with the server's permission list.
        /// </summary>
        public IUserPermissionService UserPermissionService =>
            this.userPermissionService;

        #endregion

        #region Properties

        public bool HasLocation
        {
            get => this.hasLocation;
            set => this.SetProperty(ref this.hasLocation, value);
        }

       public string Username
       {
           get => this.username;
           set => this.SetProperty(ref this.username, value);
       }

       public string Location
       {
           get => this.location;
           set => this.SetProperty(ref this.location, value);
       }
       /// <summary>
       /// Sum of Used over every license entry from the last successful license load.
       /// </summary>
       public long LicensesUsedTotal
       {
           get => this.licensesUsedTotal;
           set => this.SetProperty(ref this.licensesUsedTotal, value);
       }
       /// <summary>
       /// Sum of Max over every license entry from the last successful license load.
       /// </summary>
       public long LicensesMaxTotal
       {
           get => this.licensesMaxMaxTotal;
           set => this.SetProperty(ref this.licensesMaxMaxTotal, value);
       }
       /// <summary>
       /// Text shown as "used / max". For example, entries with Used 3 and 5 and Max 10 and 10 give
       /// "8 / 20".
       /// </summary>
       public string LicenseSummary
       {
           get => this.licenseSummary;
           set => this.SetProperty(ref this.licenseSummary, value);
       }

       /// <summary>
       /// Starts as an empty list in the constructor and is replaced as a whole on each successful
       /// license load.
       /// </summary>
       public List<CustomerLicenseMo> CustomerLicenseMos { get; set; }
        /// <summary>
        /// Set in CheckLocation from whether the location service has any locations to pick from.
        /// </summary>
        public bool CanChangeLocation
        {
            get => this.canChangeLocation;
            set => this.SetProperty(ref this.canChangeLocation, value);
        }

        /// <summary>
        /// Starts true but the constructor overwrites it with the NFC plugin's support flag.
        /// </summary>
        public bool ShowNfcButton
        {
            get => this.showNfcButton;
            set => this.SetProperty(ref this.showNfcButton, value);
        }

        /// <summary>
        /// Starts true but the constructor overwrites it with the BLE plugin's availability.
        /// </summary>
        public bool ShowBleButton
        {
            get => this.showBleButton;
            set => this.SetProperty(ref this.showBleButton, value);
        }

        #endregion

        private readonly INavigationService navigation;
        private readonly ILocationService locationService;
        private readonly IBralaVoService gatewayService;
        private readonly IUserPermissionService userPermissionService;
        private readonly IDevicePermissionService devicePermissionService;
        private readonly IBleConnectionManager bleManager;
        private readonly Mapper mapper;
        private readonly INoInternetService noInternetService;
        /// <summary>
        /// Starts at None, so the first event that reports Internet counts as a change and triggers
        /// a reload.
        /// </summary>
        private NetworkAccess previousNetworkState = NetworkAccess.None;
        private bool hasLocation;
        private string username;
        private string location;
        private long licensesUsedTotal;
        private long licensesMaxMaxTotal;
        private string licenseSummary;
        private bool canChangeLocation;
        private bool showNfcButton = true;
        private bool showBleButton = true;

        /// <summary>
        /// Two IBralaVoService instances are injected: bralaVoService is passed to the base class,
        /// while gatewayService is kept here and used for the license calls.
        /// </summary>
        public MainViewModel(
            INavigationService navigation,
            IUserPermissionService userPermissionService,
            IBarcodeScanService barcodeScanService,
            ILocationService locationService,
            IBralaVoService bralaVoService,
            Mapper mapper,
            IBralaVoService gatewayService,
            IDevicePermissionService devicePermissionService,
            IResourceService resourceService,
            INoInternetService noInternetService,
            IExternalReaderService externalReaderService,
            IBleConnectionManager bleManager)
            : base(navigation, barcodeScanService, bralaVoService, mapper, devicePermissionService, resourceService, noInternetService, externalReaderService)
        {
            this.navigation = navigation;
            this.locationService = locationService;
            this.gatewayService = gatewayService;
            this.mapper = mapper;
            this.userPermissionService = userPermissionService;
            this.devicePermissionService = devicePermissionService;
            this.noInternetService = noInternetService;
            this.bleManager = bleManager;

            // Falls back to "Unknown" when no "username" preference has been stored.
            this.Username = Preferences.Get("username", "Unknown");
            // Same test as UpdateLocation, but the Location text is left unset until
            // UpdateLocation runs on appearing.
            this.HasLocation = this.locationService.CurrentLocation != null && !this.locationService.CurrentLocation.IsNone();

            // LoadPermissions is async void, so the constructor carries on without waiting and the
            // permissions may arrive after construction.
            this.LoadPermissions();

            this.CustomerLicenseMos = new List<CustomerLicenseMo>();

            this.ShowNfcButton = Plugin.NFC.CrossNFC.IsSupported;
            this.ShowBleButton = Plugin.BLE.CrossBluetoothLE.Current.IsAvailable;

            // Every scan result the base class raises is sent to HandleScanningAsync.
            this.TagScanEventHandler += async (s, e) =>
                await this.HandleScanningAsync(s, e);

            // Connectivity.ConnectivityChanged is a static event, so this handler stays subscribed
            // for as long as the event holds a reference to this instance.
            Connectivity.ConnectivityChanged += this.ConnectivityChanged;
        }

        private void ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // Only a change in access level matters. For example, None→Internet reloads, a
            // repeated Internet event is ignored, and Internet→Local→Internet reloads again.
            if (previousNetworkState != e.NetworkAccess)
            {

                previousNetworkState = e.NetworkAccess;

                if (e.NetworkAccess == NetworkAccess.Internet)
                {
                    // Runs on the main thread, so the permission requests and the properties below
                    // are handled there.
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        this.LoadPermissions();
                        this.UpdateLocation();

                        // A failed response leaves the previous license figures in place.
                        var (response, listMo) = await gatewayService.GetLicenses();

                        if (response.Success == true)
                        {
                            LicensesUsedTotal = listMo.Select(mo => mo.Used).Sum();
                            LicensesMaxTotal = listMo.Select(mo => mo.Max).Sum();
                            CustomerLicenseMos = listMo;
                            // Sums are computed before the summary text so it shows the new
                            // totals.
                            LicenseSummary = LicensesUsedTotal + " / " + LicensesMaxTotal;
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Asks for camera, location and storage permissions on the device first, then fetches the
        /// user's permission profile from the server. The permission service is initialized only
        /// when the call succeeds and the profile has a permission list.
        /// </summary>
        private async void LoadPermissions()
        {
            await this.devicePermissionService.RequestPermissions(
                new Permissions.Camera(),
                new Permissions.LocationWhenInUse(),
                new Permissions.StorageRead(),
                new Permissions.StorageWrite());

            var (response, permissions) = await this.bralaVo.GetPermissions();

            if (response.Success)
            {
                var permissionProfileDto = permissions;

                if (permissionProfileDto?.Permissions != null)
                {
                    this.userPermissionService.Initialize(permissionProfileDto.Permissions);
                }
            }
        }

        /// <summary>
        /// A null result means the read itself failed. Otherwise the error flags are checked in a
        /// fixed order and the first one that is set shows its warning; only a result with no flags
        /// set and a tag response goes on to navigation.
        /// </summary>
        private async Task HandleScanningAsync(object sender, TagScanResult scanResult)
        {
            if (scanResult != null)
            {
                // The read ends the wait, so the "Ready to scan" popup closes before what follows.
                await Device.InvokeOnMainThreadAsync(this.navigation.ClosePopupsAsync);

                // For example, if NotFound and NoLocation are both set, only the "not found"
                // warning is shown.
                if (scanResult.NotFound)
                {
                    await Device.InvokeOnMainThreadAsync(async () =>
                        await this.navigation.ShowPopupAsync<DialogViewModel>(
                            new WarningDialogConfigModel(Strings.scanNotFound, null, Strings.alertError)));

                }
                else if (scanResult.NoLocation)
                {
                    await Device.InvokeOnMainThreadAsync(async () =>
                        await this.navigation.ShowPopupAsync<DialogViewModel>(
                            new WarningDialogConfigModel(Strings.scanNoLocation, null, Strings.alertError)));
                }
                else if (scanResult.NoPermission)
                {
                    await Device.InvokeOnMainThreadAsync(async () =>
                        await this.navigation.ShowPopupAsync<DialogViewModel>(
                            new WarningDialogConfigModel(Strings.scanNoPermission, null, Strings.alertError)));
                }
                else if (scanResult.serverError)
                {
                    await Device.InvokeOnMainThreadAsync(async () =>
                        await this.navigation.ShowPopupAsync<DialogViewModel>(
                            new WarningDialogConfigModel(Strings.errorMessage, null, Strings.alertError)));
                }
                else if (scanResult.TagInfoResponse != null)
                {
                    // A LinkedItemType outside these four cases leads nowhere: the popups are
                    // closed and no screen opens.
                    switch (scanResult.TagInfoResponse.LinkedItemType)
                    {
                        case LinkType.ASSET:
                            // The bool says whether the unit should take the current location. If
                            // it does, the current location's id and description are copied onto
                            // the unit before its details screen opens.
                            Action<bool> action = async (ChangeLocation) =>
                             {
                                 if (ChangeLocation == true)
                                 {
                                     scanResult.TagInfoResponse.Unit.LastCostStockLocation = locationService.CurrentLocation.Id;
                                     scanResult.TagInfoResponse.Unit.LastCostStockLocationDescription = locationService.CurrentLocation.Description;
                                 }

                                 await this.navigation.NavigateToAsync<DetailsAssetInfoViewModel>(true, scanResult);
                             };

                            // CheckScanBehaviour receives the action together with the result's
                            // ShowError and ErrorOptionTransfer values and decides how the action
                            // is invoked.
                            await this.CheckScanBehaviour(scanResult.TagInfoResponse.Unit, action, scanResult.ShowError, scanResult.ErrorOptionTransfer);

                            break;

                        case LinkType.CONSUMABLE:
                            await this.navigation.NavigateToAsync<DetailsConsumableInfoViewModel>(true, scanResult);

                            break;

                        case LinkType.SKU:
                            // The raw SKU is mapped to StockKeepingUnitMo and then to
                            // DetailsSkuModel, and opened in the EDIT flow with the scan result
                            // attached.
                            var sku = this.mapper.MapThis<StockKeepingUnitMo>(scanResult.TagInfoResponse.Sku);
                            await this.navigation.NavigateToAsync<DetailsSkuViewModel>(true,
                                new SkuDetailsData
                                {
                                    Sku = sku.To<DetailsSkuModel>(),
                                    PageFlow = PageFlow.EDIT,
                                    ConsumableResult = scanResult
                                });

                            break;

                        case LinkType.NONE:
                            await this.navigation.NavigateToAsync<DetailsTagInfoViewModel>(true, scanResult);

                            break;
                    }
                }
            }
            else
            {
                // The failure popup appears only when HasInternet(true) returns true.
                if (await noInternetService.HasInternet(true))
                {
                    await Device.InvokeOnMainThreadAsync(async () =>
                        await this.navigation.ShowPopupAsync<DialogViewModel>(
                            new WarningDialogConfigModel(Strings.scanFailed, null, Strings.alertError)));
                }
            }
        }

        /// <summary>
        /// UpdateLocation runs before CheckLocation because CheckLocation reads the hasLocation
        /// field that it sets. The license reload follows the location check.
        /// </summary>
        public override async void OnAppearing()
        {
            base.OnAppearing();
            this.UpdateLocation();
            await CheckLocation();
            var (response, listMo) = await gatewayService.GetLicenses();

            if (response.Success == true)
            {
                LicensesUsedTotal = listMo.Select(mo => mo.Used).Sum();
                LicensesMaxTotal = listMo.Select(mo => mo.Max).Sum();
                CustomerLicenseMos = listMo;
                LicenseSummary = LicensesUsedTotal + " / " + LicensesMaxTotal;
            }
        }

        /// <summary>
        /// Offers closer stock locations when the device has moved more than 0.5 km from a
        /// reference point. The check needs the location permission, a current location with both
        /// Lat and Lon, and a GPS fix. Without a current location, it only requests a GPS fix.
        /// </summary>
        private async Task CheckLocation()
        {
            CanChangeLocation = await this.locationService.HasLocations();
            if (await this.devicePermissionService.CheckPermissionGranted(new Permissions.LocationWhenInUse()))
            {
                if (this.hasLocation)
                {
                    if (this.locationService.CurrentLocation.Lat != null)
                    {
                        if (this.locationService.CurrentLocation.Lon != null)
                        {
                            var currentGpsLocation = await this.locationService.GetGpsLocationAsync();
                            if (currentGpsLocation != null)
                            {
                                var userPrefs = this.locationService.UserPreference;
                                var prevLat = this.locationService.CurrentLocation.Lat.Value;
                                var prevLon = this.locationService.CurrentLocation.Lon.Value;
                                // The reference point is the position saved after the last
                                // successful search, when both its coordinates exist; otherwise it
                                // is the current location's coordinates.
                                if (userPrefs.GpsPopupCanceledLatitude != null)
                                {
                                    if (userPrefs.GpsPopupCanceledLongitude != null)
                                    {
                                        prevLat = userPrefs.GpsPopupCanceledLatitude.Value;
                                        prevLon = userPrefs.GpsPopupCanceledLongitude.Value;
                                    }
                                }
                                var distance = Xamarin.Essentials.Location.CalculateDistance(prevLat, prevLon, currentGpsLocation, DistanceUnits.Kilometers);
                                // For example, a reference point 0.3 km away does nothing, while
                                // one 0.8 km away runs the search.
                                if (distance > 0.5)
                                {
                                    CostStockLocationSearchRequest request = new CostStockLocationSearchRequest
                                    {
                                        Coordinate = new Coordinate { Latitude = currentGpsLocation.Latitude, Longitude = currentGpsLocation.Longitude }
                                    };

                                    // Asks for the three nearest locations, sorted by distance
                                    // from the GPS fix.
                                    request.PageNumber = 1;
                                    request.PageSize = 3;
                                    request.SortOrder = SortOrder.DISTANCE;

                                    var (response, costStockLocations) = await this.bralaVo.PostCostStockLocationsSearch(request);
                                    if (response.Success)
                                    {
                                        if (costStockLocations?.Elements != null)
                                        {
                                            var otherLocations = new List<LocationModel>();
                                            // Results arrive nearest first, so the loop stops at
                                            // the current location and keeps only the locations
                                            // closer than it. If the current location is nearest,
                                            // the list stays empty and no popup is shown.
                                            foreach (var costStockLocation in costStockLocations.Elements)
                                            {
                                                if (costStockLocation.Id == this.locationService.CurrentLocation.Id)
                                                {
                                                    break;
                                                }

                                                otherLocations.Add(new LocationModel(costStockLocation));
                                            }

                                            if (otherLocations.Count > 0)
                                            {
                                                await navigationService.ShowPopupAsync<CloserLocationPopupViewModel>(otherLocations);
                                            }
                                        }

                                        // Saved after any successful search, with or without a
                                        // popup, so the next check measures from here and does not
                                        // repeat until the device moves another 0.5 km.
                                        userPrefs.GpsPopupCanceledLatitude = currentGpsLocation.Latitude;
                                        userPrefs.GpsPopupCanceledLongitude = currentGpsLocation.Longitude;
                                        this.locationService.UserPreference = userPrefs;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // If there is no default location, make sure we track last location
                    await this.locationService.GetGpsLocationAsync();
                }
            }
        }

        /// <summary>
        /// Adds nothing beyond the base behaviour.
        /// </summary>
        public override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// Logout goes through a confirmation popup rather than logging out directly.
        /// </summary>
        private async Task DoLogoutAsync()
        {
            await RunIsBusyTaskAsync.Execute(async () =>
                await this.navigation.ShowPopupAsync<LogoutConfirmViewModel>());
        }

        private async Task ShowAssetSearchCommand()
        {
            // Asset and consumable searches both pass an AssetSearchEntity set to ShowDetail.
            await RunIsBusyTaskAsync.Execute(async () =>
                await this.navigation.NavigateToAsync<SearchAssetViewModel>(true, new AssetSearchEntity() { Behaviour = SearchBehaviour.ShowDetail }));
        }

        private async Task ShowConsumableSearchCommand()
        {
            await RunIsBusyTaskAsync.Execute(async () =>
                await this.navigation.NavigateToAsync<SearchConsumablesViewModel>(true, new AssetSearchEntity() { Behaviour = SearchBehaviour.ShowDetail }));
        }

        private async Task ShowManualSearchAsync()
        {
            await RunIsBusyTaskAsync.Execute(async () =>
                await this.navigation.NavigateToAsync<SearchAssetManualViewModel>(true, new LinkEntityConfig() { Behaviour = SearchBehaviour.ShowDetail }));
        }
        /// <summary>
        /// On iOS the base class starts an NFC listening session directly; on other platforms a
        /// scan popup is shown instead.
        /// </summary>
        private async Task NFCSearchAsync()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                base.NfcStartListening();
            }
            else
            {
                await this.navigation.ShowPopupAsync<ScanNfcViewModel>();
            }
        }

        private async Task BLESearchAsync()
        {
            await RunIsBusyTaskAsync.Execute(async () =>
                await this.navigation.NavigateToAsync<BLESearchViewModel>(true));
        }

        /// <summary>
        /// Checks BLE permissions first and then whether Bluetooth is on. Each failure shows its
        /// own alert and stops; only when both pass does the ACR scanner screen open.
        /// </summary>
        private async Task ShowACRScanner()
        {
            if (!await this.bleManager.HasPermissionsAsync())
            {
                await ShowMessage(Strings.noBlePermissionsTitle, Strings.noBlePermissionsMessage, Strings.ok);
                return;
            }

            if (!this.bleManager.IsBluetoothOn())
            {
                await ShowMessage(Strings.bleOffTitle, Strings.bleOffMessage, Strings.ok);
                return;
            }

            await RunIsBusyTaskAsync.Execute(async () =>
                await this.navigation.NavigateToAsync<ACRScannerViewModel>(true));
        }

        /// <summary>
        /// Runs the alert on the main thread over the application's current main page.
        /// </summary>
        private static async Task ShowMessage(string title, string message, string buttonText)
        {
            await MainThread.InvokeOnMainThreadAsync(async () =>
                await Application.Current.MainPage.DisplayAlert(title, message, buttonText));
        }

        /// <summary>
        /// A null location shows Strings.noLocation. A location whose IsNone() is true keeps its
        /// own description but sets HasLocation to false.
        /// </summary>
        private void UpdateLocation()
        {
            var location = this.locationService.CurrentLocation;

            this.Location = location?.Description ?? Strings.noLocation;

            this.HasLocation = location != null && !location.IsNone();
        }

        /// <summary>
        /// Does nothing when the location service has no locations, so the search screen never
        /// opens empty.
        /// </summary>
        private async Task ShowLocationSearchAsync()
        {
            if (await this.locationService.HasLocations())
            {
                await RunIsBusyTaskAsync.Execute(async () =>
                    await this.navigation.NavigateToAsync<LocationSearchViewModel>(true));
            }
        }

        private async Task GoToLicenses()
        {
            await RunIsBusyTaskAsync.Execute(async () =>
                   await this.navigation.NavigateToAsync<Licenses.LicensesViewModel>(true));
        }
    }
}
