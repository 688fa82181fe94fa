/*
 * Drives a popup for choosing a site from Nearby, Recent and All tabs or from a text search. It
 * then closes the popup and hands the choice to a callback. Nearby, All and Search lists come page
 * by page from a gateway search through a shared paging service, and Recent comes from a local
 * DAO. Sites points at whichever of the four backing lists is on screen. OnAppearing fills Nearby,
 * then Recent, and then decides which tabs to show from those two results. Further pages load as
 * items appear, using the request the paging service currently holds.
 */
using Microsoft.Extensions.DependencyInjection;
using MvvmHelpers;
using Rg.Plugins.Popup.Services;
using DorvoRix.Interfaces;
using DorvoRix.Services.Logging;
using DorvoRix.Utils;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Time.Database.Daos;
using Time.Database.Tables;
using Time.Models;
using Time.Services;
using Time.Services.Location;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace Time.ViewModels.Popups
{
    public class SelectSiteViewModel : PopupBaseViewModel, IPageAppearing
    {
        private readonly IBralaVoService gateway;
        private readonly IPagedRequestService<SiteSearchRequest> pagedRequestService;
        private readonly ILogService logService;
        private readonly ILocationService locationService;

        /// <summary>
        /// Receives the chosen site, or null for no site, and is called only after the popup has
        /// been popped.
        /// </summary>
        private Action<TemplateSite> onConfirm;
        /// <summary>
        /// Kept so that going back to Nearby or All can resume paging with the request built when
        /// that list was first loaded. allRequest is replaced each time LoadAllSites runs.
        /// </summary>
        private SiteSearchRequest nearbyRequest;
        private SiteSearchRequest allRequest;

        private string query;
        public string Query
        {
            get => query;
            set => SetProperty(ref query, value);
        }

        private int resultCount;
        public int ResultCount
        {
            get => resultCount;
            set => SetProperty(ref resultCount, value);
        }

        private bool nearbySelected;
        public bool NearbySelected
        {
            get => nearbySelected;
            set => SetProperty(ref nearbySelected, value);
        }

        private bool recentSelected;
        public bool RecentSelected
        {
            get => recentSelected;
            set => SetProperty(ref recentSelected, value);
        }

        private bool allSelected;
        public bool AllSelected
        {
            get => allSelected;
            set => SetProperty(ref allSelected, value);
        }

        /// <summary>
        /// Names the single tab hidden while Tabs is true. GetTabs sets it to Recent when there are
        /// no recent sites, to Nearby when there are recents but no nearby results, and otherwise
        /// to All.
        /// </summary>
        private List nonVisibleTab;
        public List NonVisibleTab
        {
            get => nonVisibleTab;
            set => SetProperty(ref nonVisibleTab, value);
        }

        private bool recentVisible;
        public bool RecentVisible
        {
            get => recentVisible;
            set => SetProperty(ref recentVisible, value);
        }

        /// <summary>
        /// False only when there are neither nearby nor recent sites, which leaves the All list
        /// alone and hides the tab bar.
        /// </summary>
        private bool tabs;
        public bool Tabs
        {
            get => tabs;
            set => SetProperty(ref tabs, value);
        }

        /// <summary>
        /// Set by LoadNearbySites: true when no location was obtained or when the nearby search
        /// added no sites.
        /// </summary>
        private bool noNearby;
        public bool NoNearby
        {
            get => noNearby;
            set => SetProperty(ref noNearby, value);
        }

        private bool isSearching;
        public bool IsSearching
        {
            get => isSearching;
            set => SetProperty(ref isSearching, value);
        }

        /// <summary>
        /// The list on screen. Assignments point it at one of the four backing lists below instead
        /// of copying items, so appends to that backing list show directly.
        /// </summary>
        private ObservableRangeCollection<TemplateSite> sites = new ObservableRangeCollection<TemplateSite>();

        public ObservableRangeCollection<TemplateSite> Sites
        {
            get => sites;
            set => SetProperty(ref sites, value);
        }
        /// <summary>
        /// One backing list per source. PostSites appends pages to them, choosing the list by its
        /// List value.
        /// </summary>
        private ObservableRangeCollection<TemplateSite> NearbySites { get; set; } = new ObservableRangeCollection<TemplateSite>();
        private ObservableRangeCollection<TemplateSite> AllSites { get; set; } = new ObservableRangeCollection<TemplateSite>();
        private ObservableRangeCollection<TemplateSite> RecentSites { get; set; } = new ObservableRangeCollection<TemplateSite>();
        private ObservableRangeCollection<TemplateSite> SearchSites { get; set; } = new ObservableRangeCollection<TemplateSite>();

        #region Commands
        public ICommand NearbySelectedCommand =>
            new Command(OnNearbySelected);

        public ICommand AllSelectedCommand =>
            new Command(async () => await OnAllSelected());

        public ICommand RecentSelectedCommand =>
            new Command(OnRecentSelected);

        public ICommand SearchCommand =>
            new Command(async () => await OnSearch());

        public ICommand SelectSiteCommand =>
            new Command<TemplateSite>(async (item) => await RunIsBusyTaskAsync.Execute(async () => await OnSelectSite(item)));

        public ICommand SelectNoSiteCommand =>
            new Command<TemplateSite>(async (item) => await RunIsBusyTaskAsync.Execute(async () => await OnSelectSite(null)));

        public ICommand ItemAppearingCommand =>
             new Command<TemplateSite>(async (item) => await ItemAppearing(item));
        #endregion

        /// <summary>
        /// Resolves services from the app container, and GetRequiredService throws if one is not
        /// registered. Nearby is the default tab until GetTabs decides otherwise.
        /// </summary>
        public SelectSiteViewModel(Action<TemplateSite> onCorfirm)
        {
            pagedRequestService = App.ServiceProvider.GetRequiredService<IPagedRequestService<SiteSearchRequest>>();
            gateway = App.ServiceProvider.GetRequiredService<IBralaVoService>();
            logService = App.ServiceProvider.GetRequiredService<ILogService>();
            locationService = App.ServiceProvider.GetRequiredService<ILocationService>();

            onConfirm = onCorfirm;

            NearbySelected = true;
            RecentSelected = false;
            AllSelected = false;
        }

        /// <summary>
        /// The steps are awaited in order because GetTabs reads NoNearby, which LoadNearbySites
        /// sets, and RecentVisible, which GetRecentSites sets. Clearing Sites also empties
        /// whichever backing list it currently points at.
        /// </summary>
        public async void OnAppearing()
        {
            Sites.Clear();

            await LoadNearbySites();
            await GetRecentSites();
            await GetTabs();
        }

        /// <summary>
        /// Cases: no nearby and no recent loads All, hides the tabs and selects All. Recent but no
        /// nearby loads All, hides Nearby and selects All. Nearby but no recent hides Recent. When
        /// both are present, All is hidden.
        /// </summary>
        private async Task GetTabs()
        {
            if (NoNearby && !RecentVisible)
            {
                await LoadAllSites();
                Tabs = false;
                NearbySelected = false;
                AllSelected = true;
            }
            else
            {
                Tabs = true;
                if (!RecentVisible)
                {
                    NonVisibleTab = List.Recent;
                }
                else
                {
                    if (NoNearby)
                    {
                        await LoadAllSites();
                        NonVisibleTab = List.Nearby;
                        NearbySelected = false;
                        AllSelected = true;
                    }
                    else
                    {
                        NonVisibleTab = List.All;
                    }
                }
            }
        }

        /// <summary>
        /// Cancels a location request started by GetGpsLocationAsync if one is still pending.
        /// </summary>
        public void OnDisappearing()
        {
            if (ctsLocation != null && !ctsLocation.IsCancellationRequested)
            {
                ctsLocation.Cancel();
            }
        }

        private void OnNearbySelected()
        {
            // Sites now points at a different list, so paging goes on with that list's request.
            pagedRequestService.ResumeRequest(nearbyRequest);
            AllSelected = false;
            NearbySelected = true;
            RecentSelected = false;
            Sites = NearbySites;
        }

        /// <summary>
        /// All is loaded lazily. The first visit runs a fresh alphabetical search, and later visits
        /// resume the stored allRequest so further pages append to the existing list.
        /// </summary>
        private async Task OnAllSelected()
        {
            NearbySelected = false;
            RecentSelected = false;
            AllSelected = true;
            if (AllSites.Count() == 0)
            {
                await LoadAllSites();
            }
            else
            {
                pagedRequestService.ResumeRequest(allRequest);
            }
            Sites = AllSites;
        }

        private void OnRecentSelected()
        {
            // Recent has no stored server request to resume, so the paging service's max index is
            // reset instead.
            pagedRequestService.ResetMaxIndex();
            AllSelected = false;
            RecentSelected = true;
            NearbySelected = false;
            Sites = RecentSites;
        }

        private async Task GetRecentSites()
        {
            // Reads recent sites from the local DAO and appends them to RecentSites without
            // clearing it first. RecentVisible is true only when at least one row comes back.
            IsBusy = true;
            var daoRequest = new RecentSitesDao();
            var data = await daoRequest.SelectRecent(true);
            if (data != null && data.Count > 0)
            {
                RecentVisible = true;
                foreach (SiteModel site in data)
                {
                    RecentSites.Add(new TemplateSite
                    {
                        Id = site.SiteId,
                        Description = site.SiteDescription,
                        Distance = site.Distance,
                        LastSelected = site.CreateTime
                    });
                }
            }
            else
            {
                RecentVisible = false;
            }

            IsBusy = false;
        }

        /// <summary>
        /// A null item means no site: the popup closes and the callback receives null. Otherwise
        /// the matching entry in the current Sites is found by Description, its LastSelected is
        /// stamped with the local time, and that instance is passed on.
        /// </summary>
        private async Task OnSelectSite(TemplateSite item)
        {
            TemplateSite selectedSite;
            if (item == null)
            {
                selectedSite = item;
            }
            else
            {
                selectedSite = Sites.FirstOrDefault(x => x.Description == item.Description);
                selectedSite.LastSelected = DateTime.Now;
            }
            // The popup is popped before the callback runs, so the callback always runs with the
            // popup already closed.
            await PopupNavigation.Instance.PopAsync(true);
            onConfirm(selectedSite);
        }

        private async Task LoadAllSites()
        {
            // Clears AllSites and registers a new alphabetical request as the paging service's
            // initial request, keeping it in allRequest for later resumes.
            IsBusy = true;
            AllSites.Clear();
            var pagedRequest = allRequest = pagedRequestService.SetInitialRequest(new SiteSearchRequest
            {
                SortOrder = SortOrder.ALPHABETICAL
            });

            // A coordinate is added only when a location is available; without one the
            // alphabetical search still runs.
            var location = await locationService.GetGpsLocationAsync();
            if (location != null)
            {
                pagedRequest.Coordinate = new Coordinate { Latitude = location.Latitude, Longitude = location.Longitude };
            }

            await PostSites(pagedRequest, List.All);
            Sites = AllSites;
            IsBusy = false;
        }

        private async Task LoadNearbySites()
        {
            IsBusy = true;

            // Nearby needs a location. Without one, NoNearby is set and no search runs. With one,
            // a distance-sorted request is registered and posted, and if NearbySites is still
            // empty afterwards, NoNearby is set and All is loaded instead.
            var location = await locationService.GetGpsLocationAsync();

            if (location != null)
            {
                NoNearby = false;

                var pagedRequest = nearbyRequest = pagedRequestService.SetInitialRequest(new SiteSearchRequest
                {
                    SortOrder = SortOrder.DISTANCE
                });
                pagedRequest.Coordinate = new Coordinate { Latitude = location.Latitude, Longitude = location.Longitude };

                await PostSites(pagedRequest, List.Nearby);

                if (NearbySites.Count() > 0)
                {
                    Sites = NearbySites;
                }
                else
                {
                    NoNearby = true;
                    await LoadAllSites();
                }
            }
            else
            {
                NoNearby = true;
            }

            IsBusy = false;
        }

        private async Task ItemAppearing(TemplateSite site)
        {
            // Nothing is paged for an empty list. The paging service judges from the item's index
            // whether another page is due, and it returns null when none is.
            if (Sites != null && Sites.Count > 0)
            {
                var pagedRequest = pagedRequestService.ItemAppearing(Sites.IndexOf(site));
                if (pagedRequest == null)
                {
                    return;
                }
                IsBusy = true;
                // While searching the target list is Search; otherwise it follows the tab flags in
                // this order: All, Nearby, Recent, then Search when none is set.
                if (IsSearching)
                {
                    await PostSites(pagedRequest, List.Search);
                }
                else if (allSelected)
                {
                    await PostSites(pagedRequest, List.All);
                }
                else if (NearbySelected)
                {
                    await PostSites(pagedRequest, List.Nearby);
                }
                else if (RecentSelected)
                {
                    await PostSites(pagedRequest, List.Recent);
                }
                else
                {
                    await PostSites(pagedRequest, List.Search);
                }
                IsBusy = false;
            }

        }

        /// <summary>
        /// Posts the request to the gateway. On success with non-null Elements, each element is
        /// mapped to a TemplateSite and the batch is appended to the backing list chosen by list.
        /// On failure or null Elements nothing is added.
        /// </summary>
        public async Task PostSites(SiteSearchRequest pagedRequest, List list)
        {
            var (result, data) = await gateway.PostSitesSearch(pagedRequest);
            if (result.Success)
            {

                var tempList = new List<TemplateSite>();
                if (data.Elements != null)
                {
                    foreach (var elem in data.Elements)
                    {
                        tempList.Add(new TemplateSite
                        {
                            Id = elem.Id,
                            Description = elem.Description,
                            Distance = elem.Distance,
                            Start = elem.Start,
                            Stop = elem.Stop
                        });
                    }

                    // The append is done on the main thread so the collection's change
                    // notifications are raised there.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        switch (list)
                        {
                            case List.Nearby:
                                NearbySites.AddRange(tempList, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                                break;
                            case List.Recent:
                                RecentSites.AddRange(tempList, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                                break;
                            case List.All:
                                AllSites.AddRange(tempList, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                                break;
                            case List.Search:
                                SearchSites.AddRange(tempList, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                                break;
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Search needs at least three characters. For "ab" no list changes. For "abc", SearchSites
        /// is cleared, a best-match request becomes the paging service's initial request, and the
        /// results are shown.
        /// </summary>
        private async Task OnSearch()
        {
            IsBusy = true;
            if (!string.IsNullOrEmpty(query))
            {
                if (query.Length >= 3)
                {
                    IsSearching = true;
                    SearchSites.Clear();
                    var pagedRequest = pagedRequestService.SetInitialRequest(new SiteSearchRequest
                    {
                        SortOrder = SortOrder.BEST_MATCH,
                        Query = query,
                    });
                    await PostSites(pagedRequest, List.Search);
                    Sites = SearchSites;
                }
            }
            else
            {
                // An empty query ends searching and restores the selected tab's list, falling back
                // to All when no tab flag is set.
                IsSearching = false;
                if (NearbySelected)
                {
                    Sites = NearbySites;
                }
                else if (AllSelected)
                {
                    Sites = AllSites;
                }
                else if (RecentSelected)
                {
                    Sites = RecentSites;
                }
                else
                {
                    Sites = AllSites;
                }
            }


            IsBusy = false;
        }

        /// <summary>
        /// Holds the token source of the latest GetGpsLocationAsync call so that OnDisappearing can
        /// cancel it.
        /// </summary>
        private CancellationTokenSource ctsLocation;

        /// <summary>
        /// Asks for a medium-accuracy fix with a 10-second timeout. Each failure type is logged
        /// with its own code, and the method then returns null instead of throwing.
        /// </summary>
        public async Task<Location> GetGpsLocationAsync()
        {
            try
            {
                var request = new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10));
                ctsLocation = new CancellationTokenSource();
                return await Geolocation.GetLocationAsync(request, ctsLocation.Token);
            }
            catch (FeatureNotSupportedException featureEx)
            {
                logService.LogError(featureEx, logService.DefaultProperties("LOCSERV0001", "Location not supported on device"));
            }
            catch (FeatureNotEnabledException featureNotEnabledEx)
            {
                logService.LogError(featureNotEnabledEx, logService.DefaultProperties("LOCSERV0002", "Location not enabled on device"));
            }
            catch (PermissionException permissionEx)
            {
                logService.LogError(permissionEx, logService.DefaultProperties("LOCSERV0003", "Location permission exception"));
            }
            catch (Exception ex)
            {
                logService.LogError(ex, logService.DefaultProperties("LOCSERV0004", "Unable to get location"));
            }
            return null;
        }
    }
}
