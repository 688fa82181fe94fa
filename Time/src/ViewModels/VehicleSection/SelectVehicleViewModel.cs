/*
 * Lets the user pick a vehicle for the session from a paged alphabetical list, a text search, a QR
 * scan or an NFC read, then stores the choice and navigates away. Shell query parameters set an
 * editing flag and an optional application token filter, and that filter is passed into every
 * search and scan request. List loads go through the paged request service, which hands back the
 * next request as rows appear. After each load, GetAvatar fills in pictures from an avatar cache
 * kept on the session and fetches any missing ones in one batch. OnItemSelected is where every
 * path ends: in editing mode it writes the vehicle to the status being edited, otherwise to the
 * login record and the database.
 */
using Microsoft.Extensions.DependencyInjection;
using MvvmHelpers;
using DorvoRix.Services.DevicePermission;
using DorvoRix.Services.Internet;
using DorvoRix.Services.Logging;
using DorvoRix.Services.Scanning;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Time.Database.Daos;
using Time.Models;
using Time.Resources;
using Time.Services;
using Time.Services.Session;
using Time.Utils;
using Time.ViewModels.Base;
using Time.Views.Popups;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Time.ViewModels.VehicleSection
{
    /// <summary>
    /// Shell copies the matching navigation query parameters into these two properties by name.
    /// </summary>
    [QueryProperty(nameof(QPFilterAppToken), "QPFilterAppToken")]
    [QueryProperty(nameof(QPEditingStatus), "QPEditingStatus")]
    public class SelectVehicleViewModel : ScanBaseViewModel
    {
        private readonly IBralaVoService gateway;
        private readonly ILogService logService;
        private readonly IPagedRequestService<EntitySearchRequest> pagedRequestService;
        private readonly ISessionService session;
        private readonly Mapper mapper;

        private bool editing;
        /// <summary>
        /// Nullable so it has three states; null means the query gave no usable true or false, and
        /// the value goes unchanged into each scan and search request.
        /// </summary>
        private bool? filterAppToken;
        private string searchText;
        private bool isSearching;
        private bool canSetNoVehicle;
        private bool isNFCScanning;

        public bool QPEditingStatus
        {
            get { return editing; }
            set { editing = value; }
        }

        public string QPFilterAppToken
        {
            get { return filterAppToken.ToString(); }
            set
            {
                // Query values arrive URL-encoded, so they are unescaped first; bool.TryParse
                // ignores case, so "True" gives true, while anything unparsable such as "yes"
                // resets the filter to null.
                value = Uri.UnescapeDataString(value);

                if (bool.TryParse(value, out bool result))
                {
                    SetProperty(ref filterAppToken, result);
                } else
                {
                    SetProperty(ref filterAppToken, null);
                }
            }
        }

        public string SearchText
        {
            get { return searchText; }
            set { SetProperty(ref searchText, value); }
        }

        public bool IsSearching
        {
            get { return isSearching; }
            set { SetProperty(ref isSearching, value); }
        }

        public bool CanSetNoVehicle
        {
            get { return canSetNoVehicle; }
            set { SetProperty(ref canSetNoVehicle, value); }
        }

        public bool IsNFCScanning
        {
            get { return isNFCScanning; }
            set { SetProperty(ref isNFCScanning, value); }
        }

        /// <summary>
        /// The list view binds to this collection, and the paged request service works from the
        /// positions of items in it.
        /// </summary>
        public ObservableRangeCollection<TemplateVehicleModel> SearchedVehicleList { get; set; }
        public ICommand ScanCodeCommand => new Command(async () => await OnScanVehicle());
        public ICommand ItemSelectedCommand => new Command<TemplateVehicleModel>(async (item) => await OnItemSelected(item));
        public ICommand ItemAppearingCommand => new Command<TemplateVehicleModel>(async (item) => await ItemAppearing(item));
        public ICommand SearchCommand => new Command(async () => await OnSearch());
        /// <summary>
        /// Passing null makes OnItemSelected clear the unit instead of setting one.
        /// </summary>
        public ICommand NoVehicleCommand => new Command(async () => await OnItemSelected(null));

        /// <summary>
        /// Services come from the app-wide container; GetRequiredService throws if any of them is
        /// not registered.
        /// </summary>
        public SelectVehicleViewModel()
        {
            SearchedVehicleList = new ObservableRangeCollection<TemplateVehicleModel>();
            gateway = App.ServiceProvider.GetRequiredService<IBralaVoService>();
            logService = App.ServiceProvider.GetRequiredService<ILogService>();
            session = App.ServiceProvider.GetRequiredService<ISessionService>();
            pagedRequestService = App.ServiceProvider.GetRequiredService<IPagedRequestService<EntitySearchRequest>>();
            mapper = App.ServiceProvider.GetRequiredService<Mapper>();
        }

        /// <summary>
        /// Looks up the unit from an NFC tag value; a match goes straight into OnItemSelected, and
        /// a failure is split into a connectivity problem, which offers a retry, or an unknown tag,
        /// which is logged and reported without a retry.
        /// </summary>
        private async Task HandleNFCScan(string value)
        {
            IsBusy = true;
            IsNFCScanning = true;
            
            DorvoRix.BralaVo.Contracts.EntityScanRequest request = new DorvoRix.BralaVo.Contracts.EntityScanRequest()
            {
                ScanType = DorvoRix.BralaVo.Contracts.AssetInfoScanType.NFC,
                Identifier = value,
                FilterApplicationToken = filterAppToken
            };

            var result = await gateway.PostUnitByCode(request);

            if (result.Item1.Success)
            {
                await OnItemSelected(mapper.MapThis(result.Item2).To<TemplateVehicleModel>());
            }
            else
            {
                if (!await App.ServiceProvider.GetRequiredService<INoInternetService>().HasInternet(false))
                {
                    // The retry closure captures the scanned value, so it repeats the lookup for
                    // the same tag without a new read.
                    Action act = new Action(async () => { await HandleNFCScan(value); });

                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new NoInternetView(act));
                }
                else
                {
                    logService.LogError(new Exception("Invalid asset scanned"), new Dictionary<string, string>() { { "VALUE", value } });
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new NFCScanVehicleNotFound());
                }
            }

            IsNFCScanning = false;
            IsBusy = false;
        }

        /// <summary>
        /// In editing mode the vehicle goes only onto the status being edited; otherwise it becomes
        /// the login's related unit, is saved through LoginDao and the user is sent to the screen
        /// for the current app view.
        /// </summary>
        private async Task OnItemSelected(TemplateVehicleModel item)
        {
            IsBusy = true;

            // When user is selecting his vehicle during editing a status, reset vehicle tags and return to editing a status 
            if (editing)
            {
                // With a null item these null-conditional reads store null, which removes the unit
                // from the edited status.
                session.SelectedStatus.UnitId = item?.Id;
                session.SelectedStatus.UnitName = item?.Description;
                session.SelectedStatus.UnitAvatar = item?.AvatarBytes;
                
                await Shell.Current.Navigation.PopAsync();
            }
            else
            {
                if (item != null)
                {
                    // Update local session
                    session.Login.RelatedUnit = item.Id;
                    session.Login.RelatedUnitName = item.Description;
                    session.Login.RelatedUnitAvatarByteArr = item.AvatarBytes;
                    session.Login.RelatedUnitCategory = item.Category;
                    // The timestamp is refreshed on both branches, so clearing the vehicle also
                    // counts as a change.
                    session.Login.RelatedUnitTimeStamp = DateTime.Now;

                    // Only set when a vehicle is chosen; clearing the vehicle leaves the flag as
                    // it was.
                    session.ReloadVehicle = true;
                }
                else
                {
                    // Update local session
                    session.Login.RelatedUnit = null;
                    session.Login.RelatedUnitName = null;
                    session.Login.RelatedUnitAvatarByteArr = null;
                    session.Login.RelatedUnitCategory = null;
                    session.Login.RelatedUnitTimeStamp = DateTime.Now;
                }

                // Update database
                LoginDao dao = new LoginDao();

                // Vehicle selection from personal status
                if (session.Login.AppView == TimeAppView.PERSONAL)
                {
                    // In the personal view one pop goes back to the page that opened this one.
                    await dao.Update(session.Login);
                    await Shell.Current.Navigation.PopAsync();
                }
                // Vehicle selection from vehicle status
                else
                {
                    await dao.Update(session.Login);
                    // For the vehicle view the stack is reset without animation before switching
                    // to the vehicle overview route, so this page is not left underneath it.
                    await Shell.Current.Navigation.PopToRootAsync(false);
                    await Shell.Current.GoToAsync("//VehicleOverviewView");
                }
            }

            IsBusy = false;
        }

        /// <summary>
        /// Camera permission is checked before scanning; without it a popup is shown and the method
        /// returns early, clearing the busy flag itself. A null scan result ends the method without
        /// any request.
        /// </summary>
        private async Task OnScanVehicle()
        {
            IsBusy = true;
            IDevicePermissionService diService = App.ServiceProvider.GetRequiredService<IDevicePermissionService>();
            IBarcodeScanService barcodeScanService = App.ServiceProvider.GetRequiredService<IBarcodeScanService>();
            if (!await diService.CheckPermissionGranted<Permissions.Camera>())
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new NoCameraPersmissionView());
                IsBusy = false;
                return;
            }

            ZXing.Result result = await barcodeScanService.Scan(true, null, Strings.scanVehicle);
            if (result != null)
            {
                DorvoRix.BralaVo.Contracts.EntityScanRequest request = new DorvoRix.BralaVo.Contracts.EntityScanRequest()
                {
                    ScanType = DorvoRix.BralaVo.Contracts.AssetInfoScanType.QR,
                    Identifier = result.Text,
                    FilterApplicationToken = filterAppToken
                };

                var response = await gateway.PostUnitByCode(request);

                if (response.Item1.Success)
                {
                    await OnItemSelected(mapper.MapThis(response.Item2).To<TemplateVehicleModel>());
                }
                else
                {
                    if (!await App.ServiceProvider.GetRequiredService<INoInternetService>().HasInternet(false))
                    {
                        // Both failure popups retry by running the whole method again, permission
                        // check and new scan included.
                        Action act = new Action(async () => { await OnScanVehicle(); });

                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new NoInternetView(act));
                    }
                    else
                    {
                        logService.LogError(new Exception("Invalid asset scanned"), new Dictionary<string, string>() { { "VALUE", result.Text } });

                        Action act = new Action(async () => { await OnScanVehicle(); });

                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new InvalidScannedVehicleView(act));
                    }
                }
            }
            IsBusy = false;
        }

        /// <summary>
        /// Runs each time the page shows: it registers the NFC handler again, allows the "no
        /// vehicle" option only in the personal view, and reloads the list from its first page in
        /// alphabetical order along with avatars.
        /// </summary>
        public override async void OnAppearing()
        {
            base.OnAppearing();

            SetNfcEventHander(async (string value) => await HandleNFCScan(value));
            
            CanSetNoVehicle = TimeAppView.PERSONAL.Equals(session.Login.AppView);

            await SetupPagedRequest();
            await GetAvatar();
        }

        /// <summary>
        /// The index of the row that just appeared is given to the paged service, which returns
        /// null when no further page is needed; otherwise the next page is loaded and appended, and
        /// then avatars are filled in for the new rows.
        /// </summary>
        private async Task ItemAppearing(TemplateVehicleModel vehicle)
        {
            if (SearchedVehicleList != null && SearchedVehicleList.Count > 0)
            {
                EntitySearchRequest request = pagedRequestService.ItemAppearing(SearchedVehicleList.IndexOf(vehicle));
                if (request == null)
                {
                    return;
                }

                await LoadVehicles(request);
                await GetAvatar();
            }
        }

        /// <summary>
        /// Clearing the list first makes the new first page replace what was shown instead of being
        /// added to it.
        /// </summary>
        private async Task SetupPagedRequest()
        {
            IsBusy = true;

            SearchedVehicleList.Clear();

            // The request handed back by the service is the one sent, so later ItemAppearing calls
            // continue from this alphabetical query.
            EntitySearchRequest Request = pagedRequestService.SetInitialRequest(new EntitySearchRequest { SortOrder = SortOrder.ALPHABETICAL, FilterApplicationToken = filterAppToken });
            
            await LoadVehicles(Request);

            IsBusy = false;
        }

        /// <summary>
        /// Maps the response into a temporary list off the UI, then adds all rows on the main
        /// thread with a single Add notification. A successful response with null or empty elements
        /// adds nothing; a failed one shows an error popup whose retry resends the same request.
        /// </summary>
        private async Task LoadVehicles(EntitySearchRequest request)
        {
            IsBusy = true;

            var response = await gateway.PostUnitsSearch(request);
            if (response.Item1.Success)
            {
                if (response.Item2?.Elements != null && response.Item2.Elements.Count > 0)
                {
                    List<TemplateVehicleModel> tempList = new List<TemplateVehicleModel>();

                    foreach (var item in response.Item2.Elements)
                    {
                        tempList.Add(mapper.MapThis(item).To<TemplateVehicleModel>());
                    }

                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        SearchedVehicleList.AddRange(tempList, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                    });
                }
            }
            else
            {
                await DataErrorView.Show(async () => { await LoadVehicles(request); });
            }

            IsBusy = false;
        }

        /// <summary>
        /// Empty text returns to the full alphabetical list, and text of one or two characters does
        /// nothing; for example "ab" is ignored, while "abc" starts a best-match search from the
        /// first page.
        /// </summary>
        private async Task OnSearch()
        {
            if (string.IsNullOrEmpty(SearchText))
            {
                IsSearching = false;

                await SetupPagedRequest();
                await GetAvatar();
            }
            else if (SearchText.Length >= 3)
            {
                IsBusy = true;
                IsSearching = true;

                // The search becomes the paged service's initial request, so scrolling loads
                // further pages of the same query.
                EntitySearchRequest request = pagedRequestService.SetInitialRequest(new EntitySearchRequest { SortOrder = SortOrder.BEST_MATCH, Query = SearchText, FilterApplicationToken = filterAppToken });
                
                SearchedVehicleList.Clear();

                await LoadVehicles(request);
                await GetAvatar();

                IsBusy = false;
            }
        }

        /// <summary>
        /// For each listed vehicle the session cache is checked: a cached entry that has a picture
        /// is copied onto the row, and an id not yet in the cache gets a placeholder and goes into
        /// one batch request. When no ids are new, no request is made.
        /// </summary>
        private async Task GetAvatar()
        {
            IsBusy = true;

            EntityAvatarBatchRequest request = new EntityAvatarBatchRequest();
            request.EntityIds = new List<long>();

            foreach (var item in SearchedVehicleList)
            {
                var cachedItem = session.Avatars.FirstOrDefault(avatar => avatar.Id == item.Id);

                if (cachedItem == null)
                {
                    // The placeholder is added before the request returns, so later calls, such as
                    // after each page load, do not request this id again even if a successful
                    // batch brings no picture for it.
                    session.Avatars.Add(new AvatarModel { Id = item.Id });
                    request.EntityIds.Add(item.Id);
                }
                else
                {
                    if (cachedItem.HasAvatar)
                    {
                        item.HasAvatar = true;
                        item.AvatarBytes = cachedItem.AvatarByte;
                        // FromStream takes a factory, so each time the image is loaded it gets a
                        // fresh stream over the cached bytes.
                        item.Avatar = ImageSource.FromStream(() => new MemoryStream(cachedItem.AvatarByte));
                    }
                }
            }

            request.EntityType = GroupType.UNIT;
            request.Format = AvatarFormatMo.SMALL;

            // Skipping the call when every id was already cached avoids an empty batch request on
            // each page load.
            if (request.EntityIds.Count > 0)
            {
                var result = await gateway.PostEntityAvatarsBatch(request);

                // On failure or a missing avatar list, the placeholders added above are removed,
                // so the next call asks for those ids again.
                if (!result.Item1.Success || result.Item2?.EntityAvatars == null)
                {
                    foreach (var id in request.EntityIds)
                    {
                        var placeholder = session.Avatars.FirstOrDefault(avatar => avatar.Id == id);
                        if (placeholder != null)
                        {
                            session.Avatars.Remove(placeholder);
                        }
                    }

                    IsBusy = false;
                    return;
                }

                foreach (var item in result.Item2.EntityAvatars)
                {
                    // The returned bytes are stored on the placeholder entry, even null bytes, so
                    // that id stays cached.
                    var cachedItem = session.Avatars.FirstOrDefault(avatar => avatar.Id == item.EntityId);

                    if (cachedItem != null)
                    {
                        cachedItem.AvatarByte = item.Data;
                    }

                    var vehicle = SearchedVehicleList.FirstOrDefault(x => x.Id == item.EntityId);

                    // Only rows still in the list that came back with picture bytes are updated;
                    // ids that have no data keep their default look.
                    if (vehicle != null && item.Data != null)
                    {
                        vehicle.Avatar = ImageSource.FromStream(() => new MemoryStream(item.Data));
                        vehicle.AvatarBytes = item.Data;
                        vehicle.HasAvatar = true;
                    }
                }
            }

            IsBusy = false;
        }

    }
}
