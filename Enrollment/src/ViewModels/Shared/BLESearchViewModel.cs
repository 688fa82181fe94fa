/*
 * Scans for nearby Bluetooth LE devices, keeps those whose advertisement bytes carry one of two
 * recognised hex marker patterns, labels them with asset names from a batch lookup, and lists them
 * for selection. StartScan checks Bluetooth (Android only) and location permission, parses
 * advertisements into BleScanResult items, and hands them to AddValue, which fills
 * FoundScanResults and the bound ShowResults. ShowResults is a filtered view of FoundScanResults,
 * rebuilt whenever AddLinked is set. Selecting an item runs HandleInternalScanningAsync, which
 * queries tag info and turns failures into flags, then HandleScanningAsync, which opens a details
 * page or shows an error popup. Popping the page stops the scan service.
 */
using Enrollment.Extensions;
using Enrollment.Models;
using Enrollment.Services.Location;
using Enrollment.Utils;
using MvvmHelpers;
using Plugin.BLE;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.SimpleAudioPlayer;
using Rg.Plugins.Popup.Services;
using DorvoRix.Enums;
using DorvoRix.Interfaces;
using DorvoRix.Models;
using DorvoRix.Services.DevicePermission;
using DorvoRix.Services.Internet;
using DorvoRix.Services.Navigation;
using DorvoRix.Services.Scanning;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.Utils;
using DorvoRix.Utils.Ixdalin;
using DorvoRix.ViewModels.PopUps;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Xamarin.Essentials.Permissions;

namespace Enrollment.ViewModels.Shared
{
    public class BLESearchViewModel : BaseViewModel, IPagePopped
    {
        private readonly IBralaVoService gatewayService;
        private readonly IBLEScanService bleScanService;
        private readonly INavigationService navigationService;
        private readonly IDevicePermissionService permissionService;
        private readonly INoInternetService noInternetService;
        private readonly Mapper mapper;
        private readonly ILocationService locationService;
        private readonly ISimpleAudioPlayer goodAudioPlayer;
        private readonly ISimpleAudioPlayer badAudioPlayer;

        /// <summary>
        /// Markers are matched against the uppercase, dash-free hex text of advertisement bytes.
        /// The first is followed by a 12-hex-digit value. The other two must both appear to select
        /// the second device kind.
        /// </summary>
        private static String _devuiPre = "7CC6";
        private static String _ixdalinPre = "A602";
        private static String _ixdalinEnd = "FDE8";

        /// <summary>
        /// Holds every result of the latest scan, including linked ones, so that toggling AddLinked
        /// can rebuild ShowResults without rescanning.
        /// </summary>
        private List<BleScanResult> FoundScanResults { get; set; }
        public System.Collections.ObjectModel.ObservableCollection<BleScanResult> ShowResults { get; set; }

        private bool addLinked;
        /// <summary>
        /// When false, only results with an empty AssetName are shown; when true, all are shown.
        /// The setter rebuilds ShowResults on every assignment, because it does not check
        /// SetProperty's return value.
        /// </summary>
        public bool AddLinked
        {
            get { return addLinked; }
            set
            {
                SetProperty(ref addLinked, value);
                ShowResults.Clear();
                foreach (var item in FoundScanResults)
                {
                    // AddLinked is read after SetProperty, so the filter uses the new value.
                    if (string.IsNullOrEmpty(item.AssetName) || AddLinked)
                    {
                        ShowResults.Add(item);
                    }
                }
            }
        }

        public BLESearchViewModel(
            INavigationService navigationService,
            IBralaVoService gatewayService,
            IBLEScanService bleScanService,
            Mapper mapper,
            IDevicePermissionService permissionService,
            INoInternetService noInternetService,
            ILocationService locationService)
        {
            this.navigationService = navigationService;
            this.gatewayService = gatewayService;
            this.bleScanService = bleScanService;
            this.permissionService = permissionService;
            this.mapper = mapper;
            this.noInternetService = noInternetService;
            this.locationService = locationService;
            FoundScanResults = new List<BleScanResult>();
            ShowResults = new System.Collections.ObjectModel.ObservableCollection<BleScanResult>();
            goodAudioPlayer = SoundHelper.GetAudioPlayer(SoundType.GoodScan);
            badAudioPlayer = SoundHelper.GetAudioPlayer(SoundType.BadScan);

            // The first scan starts on the main thread without being awaited, so construction
            // returns before any results exist.
            Device.InvokeOnMainThreadAsync(async () =>
            {
                await StartScan();
            });
        }

        /// <summary>
        /// The getter builds a new Command on every read; each execution runs a full rescan.
        /// </summary>
        public ICommand ScanAgainCommand => new Command(async () =>
        {
            await StartScan();
        });

        public ICommand ItemSelectedCommand => new Command<BleScanResult>(async (item) =>
        {
            await ItemSelected(item);
        });

        async Task StartScan()
        {
            // Bluetooth availability and on/off checks run only on Android. Other platforms go
            // straight to the permission check.
            if (Device.RuntimePlatform == Device.Android)
            {
                var ble = CrossBluetoothLE.Current;
                var bluetoothAvailable = ble.IsAvailable;
                var bluetoothOn = ble.IsOn;

                if (!bluetoothAvailable)
                {
                    await Device.InvokeOnMainThreadAsync(async () =>
                            await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Resources.Strings.bluetoothNotSupported, null, Resources.Strings.alertError))
                    );
                    return;
                }

                if (!bluetoothOn)
                {
                    await Device.InvokeOnMainThreadAsync(async () =>
                            await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Resources.Strings.bluetoothNotEnabled, null, Resources.Strings.alertError))
                    );
                    return;
                }
            }

            // Scanning requires location-when-in-use permission. Without it, neither list is
            // touched and an error popup is shown.
            var checkPermissionResult = await permissionService.CheckPermissionGranted(new Permissions.LocationWhenInUse());
            if (checkPermissionResult)
            {
                // Both lists are cleared before scanning so old results never mix with new ones.
                // If Scan returns null or an empty list, the lists stay empty and no sound plays.
                IsBusy = true;
                FoundScanResults.Clear();
                ShowResults.Clear();
                var deviceInfos = await bleScanService.Scan();
                if (deviceInfos != null && deviceInfos.Count > 0)
                {
                    var scanResults = new List<BleScanResult>();
                    foreach (var device in deviceInfos.Where(d => d != null && d.AdvertisementRecords != null && d.AdvertisementRecords.Count > 0))
                    {
                        // All records of one device are joined into a single hex string. For
                        // example, bytes 0x0A,0xFF give "0A-FF" from BitConverter and "0AFF" after
                        // the dashes are removed.
                        var hex = "";
                        foreach (var record in device.AdvertisementRecords)
                            hex += BitConverter.ToString(record.Data).Replace("-", string.Empty);

                        // The first-kind marker takes priority over the second kind. Example:
                        // marker at index 6 in a 30-character string needs a length of at least
                        // 6+4+12=22, and the 12 characters after the marker become Value. If the
                        // string is too short, the device is skipped.
                        if (hex.Contains(_devuiPre))
                        {
                            var index = hex.IndexOf(_devuiPre);
                            if (hex.Length >= index + 4 + 12)
                            {
                                var uuid = hex.Substring(index + 4, 12);
                                scanResults.Add(new BleScanResult { Value = uuid, Source = ScanSource.BLE });
                            }
                            continue;
                        }
                        else if (hex.Contains(_ixdalinPre) && hex.Contains(_ixdalinEnd))
                        {
                            // For the second kind, only the first ManufacturerSpecificData record
                            // is parsed, even though the markers were found in the joined text of
                            // all records.
                            var service_data = device.AdvertisementRecords.FirstOrDefault(records => records.Type.Equals(AdvertisementRecordType.ManufacturerSpecificData));
                            if (service_data != null)
                            {
                                var hexData = BitConverter.ToString(service_data.Data).Replace("-", string.Empty);
                                // The record's own hex must begin with the marker and be longer
                                // than 10 characters. Its first 10 characters (5 bytes) are
                                // dropped. For example, a 16-character string keeps its last 6
                                // characters, which are both parsed and stored as Value.
                                if (hexData.Length > 10 && hexData.StartsWith(_ixdalinPre))
                                {
                                    hexData = hexData.Substring(10);
                                    var ixdalin = new Ixdalin(hexData);

                                    if (ixdalin != null)
                                    {
                                        scanResults.Add(new BleScanResult { IsIxdalin = true, Value = hexData, BareToolNumber = ixdalin.Identification.bareToolNumber, SerialNumber = ixdalin.Identification.serialNumber, Source = ScanSource.BLE });
                                    }
                                }
                                continue;
                            }
                        }
                    }
                    // Sound depends only on whether any device was recognised. It plays the same
                    // way whether or not the asset lookup in AddValue succeeded.
                    await AddValue(scanResults);
                    if (scanResults.Count > 0)
                        // Valid Scan
                        goodAudioPlayer.Play();
                    else
                        // Invalid Scan
                        badAudioPlayer.Play();
                }
                IsBusy = false;
            }
            else
                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Resources.Strings.errorNoPermissionLocation, null, Resources.Strings.alertError));
                });
        }

        /// <summary>
        /// With showError and a unit, the popup receives continueWithScan and the transfer option.
        /// Otherwise, continueWithScan runs at once with false, so callers proceed without changing
        /// location. A null action is tolerated only on that path.
        /// </summary>
        public async Task CheckScanBehaviour(UnitMo unitMo, Action<bool> continueWithScan, bool showError, bool errorOptionTransfer)
        {
            if (showError && unitMo != null)
            {
                var popupData = new ScanBehaviourModel
                {
                    TransferOption = errorOptionTransfer,
                    ContinueAction = continueWithScan,
                    AssetId = unitMo.Id,
                    AssetDescription = unitMo.Name,
                    SourceLocation = unitMo.LastCostStockLocation,
                    SourceLocationDescription = unitMo.LastCostStockLocationDescription
                };
                await navigationService.ShowPopupAsync<ViewModels.Popups.ScanBehaviourPopupViewModel>(popupData);
            }
            else continueWithScan?.Invoke(false);
        }

        /// <summary>
        /// Runs when the user picks a list entry: tag info is fetched first, then the combined
        /// result is routed.
        /// </summary>
        protected async Task ItemSelected(BleScanResult checkedAsset)
        {
            var scannedResult = await HandleInternalScanningAsync(checkedAsset);
            // HandleInternalScanningAsync does not copy IsIxdalin, so the selected item's flag is
            // set here before routing.
            scannedResult.IsIxdalin = checkedAsset.IsIxdalin;

            await HandleScanningAsync(scannedResult);
        }

        private async Task<TagScanResult> HandleInternalScanningAsync(ScanResult scanResult)
        {
            // The tag result is mapped before Value is checked. With a null or empty Value, no
            // request is sent and the result comes back without flags or TagInfoResponse.
            var tagScanResult = mapper.MapThis(scanResult).To<TagScanResult>();
            if (scanResult != null && !string.IsNullOrEmpty(scanResult.Value))
            {
                var scanTagRequest = mapper.MapThis(scanResult).To<TagInfoRequest>();
                // Only barcode codes are uppercased. BLE values here already come from
                // BitConverter as uppercase hex.
                if (scanResult.Source == ScanSource.BARCODE)
                    scanTagRequest.Code = scanTagRequest.Code.ToUpperInvariant();

                (var response, var tagInfoResponse) = await gatewayService.PostTagInfo(scanTagRequest);

                // A success with a null body leaves TagInfoResponse unset. HandleScanningAsync
                // then opens the tag page for second-kind items and does nothing for others.
                if (response.Success)
                {
                    if (tagInfoResponse != null)
                    {
                        tagScanResult.TagInfoResponse = tagInfoResponse;
                        tagScanResult.ShowError = tagInfoResponse.ShowError;
                        tagScanResult.ErrorOptionTransfer = tagInfoResponse.ErrorOptionTransfer;
                    }
                }
                else
                {
                    // A 404 is split into no-permission or not-found by its reason phrase. A 400
                    // sets NoLocation only when the body text contains the location-required
                    // phrase. Any other failure status leaves every flag false.
                    if (System.Net.HttpStatusCode.NotFound.Equals(response.StatusCode))
                    {
                        if (response.ReasonPhrase.Matches(ReasonPhrase.ERROR_INSUFFICIENT_ENTITY_ACCESS))
                        {
                            tagScanResult.NoPermission = true;
                        }
                        else
                        {
                            tagScanResult.NotFound = true;
                        }
                    }
                    if (System.Net.HttpStatusCode.BadRequest.Equals(response.StatusCode))
                    {
                        if (response.Content.Contains(ReasonPhrase.ERROR_LOCATION_REQUIRED.ToString()))
                        {
                            tagScanResult.NoLocation = true;
                        }
                    }
                }
            }
            return tagScanResult;
        }

        private async Task HandleScanningAsync(TagScanResult scanResult)
        {
            if (scanResult != null)
            {
                // This check comes before the error flags. A second-kind item that got a 404 has
                // no TagInfoResponse, so it opens tag details instead of the not-found popup.
                if (scanResult.IsIxdalin && (scanResult.TagInfoResponse == null || !scanResult.TagInfoResponse.Linked))
                {
                    await navigationService.NavigateToAsync<ViewModels.DetailsTag.DetailsTagInfoViewModel>(keepLastFromBackStack: true, parameter: scanResult);
                }
                else if (scanResult.NotFound)
                {
                    await Device.InvokeOnMainThreadAsync(async () =>
                            await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Resources.Strings.scanNotFound, null, Resources.Strings.alertError))
                    );
                    return;
                }
                else if (scanResult.NoLocation)
                {
                    await Device.InvokeOnMainThreadAsync(async () =>
                            await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Resources.Strings.scanNoLocation, null, Resources.Strings.alertError))
                    );
                    return;
                }
                else if (scanResult.NoPermission)
                {
                    await Device.InvokeOnMainThreadAsync(async () =>
                            await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Resources.Strings.scanNoPermission, null, Resources.Strings.alertError))
                    );
                    return;
                }
                else if (scanResult.TagInfoResponse != null)
                {
                    // Only these four link types lead anywhere; any other value ends the method
                    // with no navigation or popup.
                    switch (scanResult.TagInfoResponse.LinkedItemType)
                    {
                        case LinkType.ASSET:
                            // The bool tells whether to overwrite the unit's stored location with
                            // the device's current location before asset details open. The change
                            // is made on the same TagInfoResponse object passed as the page
                            // parameter.
                            Action<bool> continueAction = async (ChangeLocation) =>
                            {
                                if (ChangeLocation)
                                {
                                    scanResult.TagInfoResponse.Unit.LastCostStockLocation = locationService.CurrentLocation.Id;
                                    scanResult.TagInfoResponse.Unit.LastCostStockLocationDescription = locationService.CurrentLocation.Description;
                                }
                                await navigationService.NavigateToAsync<ViewModels.DetailsAsset.DetailsAssetInfoViewModel>(keepLastFromBackStack: true, parameter: scanResult);
                            };

                            // CheckScanBehaviour decides whether the user is asked first; without
                            // a prompt, the action runs with false and the location is left as is.
                            await CheckScanBehaviour(scanResult.TagInfoResponse.Unit, continueAction, scanResult.ShowError, scanResult.ErrorOptionTransfer);
                            break;
                        case LinkType.CONSUMABLE:
                            await navigationService.NavigateToAsync<ViewModels.DetailsConsumable.DetailsConsumableInfoViewModel>(keepLastFromBackStack: true, parameter: scanResult);
                            break;
                        case LinkType.SKU:
                            // The SKU page needs a wrapper rather than the raw result: the scan,
                            // edit flow, and the SKU mapped to its details model.
                            await navigationService.NavigateToAsync<ViewModels.DetailsSku.DetailsSkuViewModel>(keepLastFromBackStack: true, parameter: new SkuDetailsData { ConsumableResult = scanResult, PageFlow = PageFlow.EDIT, Sku = mapper.MapThis(scanResult.TagInfoResponse.Sku).To<DetailsSkuModel>() });
                            break;
                        case LinkType.NONE:
                            await navigationService.NavigateToAsync<ViewModels.DetailsTag.DetailsTagInfoViewModel>(keepLastFromBackStack: true, parameter: scanResult);
                            break;
                    }
                }
            }
            else if (await noInternetService.HasInternet(true))
            {
                // A null result shows the scan-failed popup only when the internet check passes.
                await Device.InvokeOnMainThreadAsync(async () =>
                        await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Resources.Strings.scanFailed, null, Resources.Strings.alertError))
                );
            }
        }

        /// <summary>
        /// All results go in one batch request. Each returned asset that has a name and identifiers
        /// labels the first scan result whose Value is a suffix of one of its identifier values.
        /// For example, identifier "PREFIX112233445566" matches Value "112233445566".
        /// </summary>
        public async Task AddValue(List<BleScanResult> scanResults)
        {
            if (scanResults != null && scanResults.Count > 0)
            {
                var requests = mapper.MapThis(scanResults).To<List<AssetInfoRequest>>();
                (var response, var assets) = await gatewayService.PostAssetByCodeBatch(requests);
                if (response.Success && assets != null && assets.Count > 0)
                {
                    foreach (var asset in assets)
                    {
                        if (asset.Unit != null && !string.IsNullOrEmpty(asset.Unit.Name) && asset.Unit.Identifiers != null && asset.Unit.Identifiers.Count > 0)
                        {
                            // FirstOrDefault labels only one result per asset. If two assets match
                            // the same result, the later asset's name and colour overwrite the
                            // earlier ones.
                            var scanResult = scanResults.FirstOrDefault(sr => asset.Unit.Identifiers.Any(identifier => identifier.Value.EndsWith(sr.Value)));
                            if (scanResult != null)
                            {
                                scanResult.AssetName = asset.Unit.Name;
                                scanResult.AssetStatusColor = asset.Unit.StatusColor;
                            }
                        }
                    }
                }
                // Results are stored whether or not the lookup succeeded. Labelled ones appear
                // only when AddLinked is true.
                foreach (var result in scanResults)
                {
                    FoundScanResults.Add(result);
                    if (string.IsNullOrEmpty(result.AssetName) || AddLinked)
                    {
                        ShowResults.Add(result);
                    }
                }
            }
        }

        /// <summary>
        /// Stops the scan service when this page leaves the navigation stack.
        /// </summary>
        public void OnPopped()
        {
            bleScanService.Stop();
        }
    }
}
