/*
 * Backs a popup where the user picks a project code from tabs of nearby, recent or all codes, or
 * by a text search, and hands the choice to a callback. On appearing it loads distance-sorted
 * codes for the GPS position, then recent codes from the local database, and only then decides
 * which tabs to show, since that depends on both results. Server results come in pages through the
 * shared paging service. Each tab keeps its own list, and Projects is pointed at whichever list is
 * on screen. Choosing an item or Other closes the popup before the callback runs.
 */
using MvvmHelpers;
using Rg.Plugins.Popup.Services;
using DorvoRix.Interfaces;
using DorvoRix.Services.Logging;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Time.Database.Daos;
using Time.Database.Tables;
using Time.Models;
using Time.Services;
using Time.Services.Location;
using Time.Services.Session;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Windows.Input;
using Microsoft.Extensions.DependencyInjection;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using Time.Resources;
using Task = System.Threading.Tasks.Task;
using DorvoRix.Utils;

namespace Time.ViewModels.Popups
{
    public class SelectCodeViewModel : PopupBaseViewModel, IPageAppearing
    {
        private readonly IBralaVoService gateway;
        private readonly IPagedRequestService<ProjectCodeSearchRequest> pagedRequestService;
        private readonly ILogService logService;
        private readonly ILocationService locationService;
        private readonly ISessionService session;
        private Action<TemplateCodeProject> onConfirm;
        /// <summary>
        /// Initial requests of the nearby and all lists, kept so that returning to one of those
        /// tabs can resume paging with the request that list was built from.
        /// </summary>
        private ProjectCodeSearchRequest nearbyRequest;
        private ProjectCodeSearchRequest allRequest;
        private string query;
        private int resultCount;
        private bool nearbySelected;
        private bool recentSelected;
        private bool allSelected;
        /// <summary>
        /// Which of Nearby, Recent or All is hidden while Tabs is true; only GetTabs sets it.
        /// </summary>
        private List nonVisibleTab;
        private bool recentVisible;
        private bool tabs;
        /// <summary>
        /// True when no GPS position was found or the nearby search gave no codes; GetTabs reads
        /// it.
        /// </summary>
        private bool noNearby;
        private bool isSearching;
        private bool allowCustomCode;
        /// <summary>
        /// Created anew on every GetGpsLocationAsync call; its token is passed to the location
        /// lookup.
        /// </summary>
        private CancellationTokenSource ctsLocation;

        public string Query
        {
            get => query;
            set => SetProperty(ref query, value);
        }

        public int ResultCount
        {
            get => resultCount;
            set => SetProperty(ref resultCount, value);
        }

        public bool NearbySelected
        {
            get => nearbySelected;
            set => SetProperty(ref nearbySelected, value);
        }
        public bool RecentSelected
        {
            get => recentSelected;
            set => SetProperty(ref recentSelected, value);
        }

        public bool AllSelected
        {
            get => allSelected;
            set => SetProperty(ref allSelected, value);
        }

        public List NonVisibleTab
        {
            get => nonVisibleTab;
            set => SetProperty(ref nonVisibleTab, value);
        }

        public bool RecentVisible
        {
            get => recentVisible;
            set => SetProperty(ref recentVisible, value);
        }

        public bool Tabs
        {
            get => tabs;
            set => SetProperty(ref tabs, value);
        }

        public bool NoNearby
        {
            get => noNearby;
            set => SetProperty(ref noNearby, value);
        }

        /// <summary>
        /// The list bound to the screen. It is swapped by reference for one of the lists below, so
        /// changing it also changes that list.
        /// </summary>
        private ObservableRangeCollection<TemplateCodeProject> projects = new ObservableRangeCollection<TemplateCodeProject>();
        public ObservableRangeCollection<TemplateCodeProject> Projects
        {
            get => projects;
            set => SetProperty(ref projects, value);
        }
        /// <summary>
        /// Separate lists per tab and for search, so switching tabs keeps each tab's loaded pages.
        /// </summary>
        private ObservableRangeCollection<TemplateCodeProject> NearbyProjects { get; set; } = new ObservableRangeCollection<TemplateCodeProject>();
        private ObservableRangeCollection<TemplateCodeProject> AllProjects { get; set; } = new ObservableRangeCollection<TemplateCodeProject>();
        private ObservableRangeCollection<TemplateCodeProject> RecentProjects { get; set; } = new ObservableRangeCollection<TemplateCodeProject>();
        private ObservableRangeCollection<TemplateCodeProject> SearchProjects { get; set; } = new ObservableRangeCollection<TemplateCodeProject>();

        public bool IsSearching
        {
            get => isSearching;
            set => SetProperty(ref isSearching, value);
        }

        public bool AllowCustomCode
        {
            get => allowCustomCode;
            set => SetProperty(ref allowCustomCode, value);
        }

        /// <summary>
        /// Each read of these properties builds a new Command instance.
        /// </summary>
        public ICommand NearbySelectedCommand => new Command(OnNearbySelected);
        public ICommand AllSelectedCommand => new Command(async () => await OnAllSelected());
        public ICommand RecentSelectedCommand => new Command(() => OnRecentSelected());
        public ICommand SelectSiteCommand => new Command<TemplateCodeProject>(async (item) => await RunIsBusyTaskAsync.Execute(async () => await OnSelectCode(item)));
        public ICommand OtherTappedCommand => new Command(async () => await OnOtherTapped());
        public ICommand ItemAppearingCommand => new Command<TemplateCodeProject>(async (item) => await ItemAppearing(item));
        public ICommand SearchCommand => new Command(async () => await OnSearch());

        /// <summary>
        /// Services come from the app-wide provider. The Nearby tab starts selected, and
        /// AllowCustomCode is read from the session once, here.
        /// </summary>
        public SelectCodeViewModel(Action<TemplateCodeProject> onCorfirm)
        {
            this.pagedRequestService = App.ServiceProvider.GetRequiredService<IPagedRequestService<ProjectCodeSearchRequest>>();
            this.gateway = App.ServiceProvider.GetRequiredService<IBralaVoService>();
            this.logService = App.ServiceProvider.GetRequiredService<ILogService>();
            this.locationService = App.ServiceProvider.GetRequiredService<ILocationService>();
            this.session = App.ServiceProvider.GetRequiredService<ISessionService>();
            this.onConfirm = onCorfirm;
            this.NearbySelected = true;
            this.RecentSelected = false;
            this.AllSelected = false;
            this.AllowCustomCode = session.AllowCustomCode;
        }

        /// <summary>
        /// The order matters: LoadNearbyCodes sets NoNearby and GetRecentCodes sets RecentVisible,
        /// and GetTabs reads both.
        /// </summary>
        public async void OnAppearing()
        {
            // Projects may already refer to one of the tab lists from an earlier appearance, in
            // which case this empties that list.
            Projects.Clear();
            await LoadNearbyCodes();
            await GetRecentCodes();
            await GetTabs();
        }

        /// <summary>
        /// Picks the tabs from the two flags. With nothing nearby and no recents, only All is
        /// loaded and the tab bar is hidden. Otherwise tabs show with one hidden: Recent when there
        /// are no recents. Nearby when there are recents but nothing nearby, and then All is loaded
        /// and selected instead. All when both nearby and recent codes exist.
        /// </summary>
        private async Task GetTabs()
        {
            if (NoNearby && !RecentVisible)
            {
                await LoadAllCodes();
                Tabs = false;
                NearbySelected = false;
                AllSelected = true;
              
            }
            else
            {
                Tabs = true;
                if(!RecentVisible)
                {
                    NonVisibleTab = List.Recent;

                }
                else
                {
                    if (NoNearby)
                    {
                        await LoadAllCodes();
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

        public void OnDisappearing()
        {
        }

        /// <summary>
        /// Paging goes on with the shown list's own request, since the previously shown list was
        /// paged with another.
        /// </summary>
        private void OnNearbySelected()
        {
            pagedRequestService.ResumeRequest(nearbyRequest);
            AllSelected = false;
            NearbySelected = true;
            RecentSelected = false;
            Projects = NearbyProjects;
        }

        /// <summary>
        /// All codes are fetched on the first visit only; later visits keep the loaded pages and
        /// resume paging with allRequest.
        /// </summary>
        private async Task OnAllSelected()
        {
            NearbySelected = false;
            RecentSelected = false;
            AllSelected = true;
            if (AllProjects.Count() == 0)
            {
                await LoadAllCodes();
            }
            else
            {
                pagedRequestService.ResumeRequest(allRequest);
            }

            Projects = AllProjects;
        }

        /// <summary>
        /// Recent codes come from the local database rather than from a paged request, so no
        /// request is resumed here; the paging service's max index is reset instead.
        /// </summary>
        private void OnRecentSelected()
        {
            pagedRequestService.ResetMaxIndex();
            AllSelected = false;
            RecentSelected = true;
            NearbySelected = false;
            Projects = RecentProjects;
        }

        /// <summary>
        /// Reads recent codes from the local database and appends them to RecentProjects, using
        /// each record's CreateTime as LastSelected. RecentVisible tells GetTabs whether any exist,
        /// and a null or empty result leaves the list as it was.
        /// </summary>
        private async Task GetRecentCodes()
        {
            IsBusy = true;
            RecentProjectCodesDao dao = new RecentProjectCodesDao();
            List<ProjectCodeModel> recentCodes = await dao.SelectRecent(true);

            if (recentCodes != null && recentCodes.Count > 0)
            {
                RecentVisible = true;

                foreach (ProjectCodeModel p in recentCodes)
                {
                    RecentProjects.Add(new TemplateCodeProject()
                    {
                        Id = p.ProjectCodeId,
                        Description = p.Code,
                        Distance = p.Distance,
                        LastSelected = p.CreateTime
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
        /// A null item is passed on as null. Otherwise the item is looked up in the shown list by
        /// Description, so the first entry with the same code text is returned, stamped with the
        /// current time. The popup is closed before the callback runs.
        /// </summary>
        private async Task OnSelectCode(TemplateCodeProject item)
        {
            TemplateCodeProject selectedProject;
            if (item == null)
            {
                selectedProject = item;
            }
            else
            {
                selectedProject = Projects.Where(x => x.Description == item.Description).FirstOrDefault();
                selectedProject.LastSelected = DateTime.Now;
            }


            await PopupNavigation.Instance.PopAsync(true);
            onConfirm(selectedProject);
        }

        /// <summary>
        /// Builds a choice with no Id, the localized text for other and IsOther set, then closes
        /// the popup and hands it to the callback.
        /// </summary>
        private async Task OnOtherTapped()
        {
            TemplateCodeProject selectedSite = new TemplateCodeProject()
            {
                Description = Strings.other,
                LastSelected = DateTime.Now,
                IsOther = true
            };


            await PopupNavigation.Instance.PopAsync(true);
            onConfirm(selectedSite);
        }

        /// <summary>
        /// Starts a fresh alphabetical request and keeps it in allRequest for later resumes. The
        /// GPS position is attached when one is found; without one the request goes out without
        /// coordinates.
        /// </summary>
        private async Task LoadAllCodes()
        {
            IsBusy = true;
            ProjectCodeSearchRequest pagedRequest = allRequest = pagedRequestService.SetInitialRequest(new ProjectCodeSearchRequest() { SortOrder = SortOrder.ALPHABETICAL });

            Location location = await locationService.GetGpsLocationAsync();
            if (location != null)
            {
                pagedRequest.Coordinate = new Coordinate
                {
                    Latitude = location.Latitude,
                    Longitude = location.Longitude,
                };
            }

            await PostCodes(pagedRequest, List.All);
            Projects = AllProjects;
            IsBusy = false;

        }

        /// <summary>
        /// A distance-sorted request is made only when there is a GPS position, and it is kept in
        /// nearbyRequest. NoNearby ends true if there is no position or NearbyProjects stays empty
        /// after the first page; Projects then stays on its previous list.
        /// </summary>
        private async Task LoadNearbyCodes()
        {
            IsBusy = true;
            Location location = await locationService.GetGpsLocationAsync();
            if (location != null)
            {
                NoNearby = false;
                ProjectCodeSearchRequest pagedRequest = nearbyRequest = pagedRequestService.SetInitialRequest(new ProjectCodeSearchRequest() { SortOrder = SortOrder.DISTANCE });
                pagedRequest.Coordinate = new Coordinate
                {
                    Latitude = location.Latitude,
                    Longitude = location.Longitude,
                };
                await PostCodes(pagedRequest, List.Nearby);

                if (NearbyProjects.Count() > 0)
                {
                    Projects = NearbyProjects;
                }
                else
                {
                    NoNearby = true;
                }

            }
            else
            {
                NoNearby = true;
            }

            IsBusy = false;
            

        }

        /// <summary>
        /// Asks the paging service whether the item at this index calls for the next page; null
        /// means no request is needed. The result goes to Search while searching, otherwise to the
        /// list of the selected tab, and to Search when no tab flag is set.
        /// </summary>
        private async Task ItemAppearing(TemplateCodeProject site)
        {
            // Nothing is paged while the shown list is null or empty.
            if (Projects != null && Projects.Count > 0)
            {
                var pagedRequest = pagedRequestService.ItemAppearing(Projects.IndexOf(site));
                if (pagedRequest == null)
                {
                    return;
                }
                IsBusy = true;
                // Search is checked first, because search results replace the shown list while the
                // tab flags stay set.
                if (IsSearching)
                {
                    await PostCodes(pagedRequest, List.Search);
                }
                else if (allSelected)
                {
                    await PostCodes(pagedRequest, List.All);
                }
                else if (NearbySelected)
                {
                    await PostCodes(pagedRequest, List.Nearby);

                }
                else if (RecentSelected)
                {
                    await PostCodes(pagedRequest, List.Recent);
                }
                else
                {
                    await PostCodes(pagedRequest, List.Search);
                }
                
                IsBusy = false;
            }
        }

       
        /// <summary>
        /// Sends the request and maps each returned element into a TemplateCodeProject, then
        /// appends the batch to the list named by list. The first tuple element reports success and
        /// the second holds the page; on failure, or when Elements is null, nothing is added.
        /// Nothing is cleared here, so each later page extends what is already there.
        /// </summary>
        public async Task PostCodes(ProjectCodeSearchRequest pagedRequest, List list)
        {
            var sitesResult = await gateway.PostProjectsSearch(pagedRequest);
            if (sitesResult.Item1.Success)
            {
                var tempList = new List<TemplateCodeProject>();
                if (sitesResult.Item2.Elements != null)
                {
                    foreach (ProjectCodeMo p in sitesResult.Item2.Elements)
                    {
                        tempList.Add(new TemplateCodeProject()
                        {
                            Id = p.Id,
                            Description = p.Code,
                            Distance = p.Distance,
                            Start = p.Start,
                            Stop = p.Stop,
                        });
                    }

                    // The lists feed the UI, so they are changed on the main thread, and each
                    // batch is added as one range change.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        switch (list)
                        {
                            case List.Nearby:
                                NearbyProjects.AddRange(tempList, NotifyCollectionChangedAction.Add);
                                break;
                            case List.Recent:
                                RecentProjects.AddRange(tempList, NotifyCollectionChangedAction.Add);
                                break;
                            case List.All:
                                AllProjects.AddRange(tempList, NotifyCollectionChangedAction.Add);
                                break;
                            case List.Search:
                                SearchProjects.AddRange(tempList, NotifyCollectionChangedAction.Add);
                                break;
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Searching starts only at three or more characters, sorted by best match, always from a
        /// fresh request with cleared results: "ab" changes nothing, while "abc" searches. A null
        /// or empty query ends the search and shows the selected tab's list again, or All when no
        /// tab flag is set.
        /// </summary>
        private async Task OnSearch()
        {
            IsBusy = true;
            if(!string.IsNullOrEmpty(query))
            {
                if(query.Length >= 3)
                {
                    IsSearching = true;
                    SearchProjects.Clear();
                    ProjectCodeSearchRequest pagedRequest = pagedRequestService.SetInitialRequest(new ProjectCodeSearchRequest() { SortOrder = SortOrder.BEST_MATCH, Query = query });
                    await PostCodes(pagedRequest, List.Search);

                    Projects = SearchProjects;
                }
            }
            else
            {
                IsSearching = false;
                if(NearbySelected)
                {
                    Projects = NearbyProjects;
                }
                else if(AllSelected)
                {
                    Projects = AllProjects;
                }
                else if(RecentSelected)
                {
                    Projects = RecentProjects;
                }
                else
                {
                    Projects = AllProjects;
                }
               
               
            }

            IsBusy = false;

        }

        /// <summary>
        /// Asks for a medium-accuracy fix with a ten-second timeout. Each failure kind is logged
        /// with its own code and yields null, as does any other exception.
        /// </summary>
        public async Task<Location> GetGpsLocationAsync()
        {
            try
            {
                var request = new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10));
                ctsLocation = new CancellationTokenSource();
                return await Geolocation.GetLocationAsync(request, ctsLocation.Token);
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                logService.LogError(fnsEx, logService.DefaultProperties("LOCSERV0001", "Location not supported on device"));
            }
            catch (FeatureNotEnabledException fneEx)
            {
                logService.LogError(fneEx, logService.DefaultProperties("LOCSERV0002", "Location not enabled on device"));
            }
            catch (PermissionException pEx)
            {
                logService.LogError(pEx, logService.DefaultProperties("LOCSERV0003", "Location permission exception"));
            }
            catch (Exception ex)
            {
                logService.LogError(ex, logService.DefaultProperties("LOCSERV0004", "Unable to get location"));
            }

            return null;
        }
    }
}
