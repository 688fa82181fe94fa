/*
 * Drives a paged asset search that can be narrowed by drilling into entity types, which are shown
 * as breadcrumbs. Requests are built through pagedRequestService, with SetInitialRequest for a
 * fresh list and ItemAppearing for further pages. PostRequest sends them through the subclass's
 * PostToGatewayService and fills Items on success. Selecting an entry with no Description opens it
 * as a type and pushes a crumb, while any other entry goes to HandleUnitClicked; GoBack reopens a
 * previous crumb or the root list. The name-only filter is read from and written back to
 * locationService.UserPreference, and it is reapplied by rerunning the last search.
 */
using MvvmHelpers;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using System.Timers;
using DorvoRix.BralaVo;
using DorvoRix.Services.Navigation;
using DorvoRix.Services.Searching;
using Enrollment.Services.Pagination;
using DorvoRix.BralaVo.Contracts;
using Enrollment.Utils;
using DorvoRix.Interfaces;
using Enrollment.Resources;
using Enrollment.Models;
using Enrollment.Services.Location;
using DorvoRix.ViewModels.PopUps;
using Enrollment.ViewModels.Popups;

namespace Enrollment.ViewModels.Base
{
    public abstract class SearchBaseViewModel : BaseViewModel, IPagePopped
    {
        protected readonly IBralaVoService gatewayService;
        protected readonly IBreadCrumbService<AssetSearchResult> breadCrumbService;
        protected readonly ISearchHistoryService searchHistoryService;
        protected readonly IPagedRequestService<AssetSearchRequest> pagedRequestService;
        protected readonly INavigationService navigationService;
        protected readonly ILocationService locationService;
        private bool loading = true;
        /// <summary>
        /// Makes OnAppearing load the root list only the first time, so returning to the page keeps
        /// the current list and crumbs.
        /// </summary>
        private bool initialised = false;

        private bool isSearchFilterActive;
        private bool showSearchHistory = false;
        private string query;
        private SortOrder sort;
        private bool filterNameOnly;
        /// <summary>
        /// The last string given to Search, null until the first search. It is rerun when the
        /// filter changes and added to history when an item is selected.
        /// </summary>
        private string lastQuery = null;

        protected SearchBaseViewModel(IBralaVoService gatewayService, IBreadCrumbService<AssetSearchResult> breadCrumbService, ISearchHistoryService searchHistoryService, IPagedRequestService<AssetSearchRequest> pagedRequestService, INavigationService navigationService, ILocationService locationService)
        {
            this.gatewayService = gatewayService;
            this.breadCrumbService = breadCrumbService;
            this.searchHistoryService = searchHistoryService;
            this.pagedRequestService = pagedRequestService;
            this.navigationService = navigationService;
            this.locationService = locationService;
            // The saved name-only preference sets both the filter and its indicator at start.
            filterNameOnly = locationService.UserPreference.FilterNameOnly;
            IsSearchFilterActive = filterNameOnly;
            Sort = SortOrder.ALPHABETICAL;
            Items = new ObservableCollection<ExtendedAssetSearchResult>();
            SearchHistory = new ObservableCollection<string>();
        }

        public async void OnAppearing()
        {
            if (initialised)
            {
                return;
            }
            initialised = true;
            await InitItems();

        }

        /// <summary>
        /// Clears the crumbs and loads the root list in the current sort order; crumb change
        /// notifications are sent only when the request succeeded.
        /// </summary>
        protected async Task InitItems()
        {
            Loading = true;
            breadCrumbService.ClearCrumbs();
            var request = pagedRequestService.SetInitialRequest(new AssetSearchRequest
            {
                SortOrder = Sort
            });
            if (await PostRequest(request))
            {
                OnPropertyChanged(nameof(ParentCrumb));
                OnPropertyChanged(nameof(LastCrumb));
                OnPropertyChanged(nameof(HasCrumbs));
            }
            Loading = false;
        }

        protected async Task Search(string searchString)
        {
            Loading = true;
            IsBusy = true;

            lastQuery = searchString;
            // A non-empty search switches to best-match order and stores the text in Query; an
            // empty or null one goes back to alphabetical order and leaves Query as it is.
            if (!string.IsNullOrEmpty(searchString))
            {
                Query = searchString;
                Sort = SortOrder.BEST_MATCH;
            }
            else
            {
                Sort = SortOrder.ALPHABETICAL;
            }


            // Inside a crumb the search is limited to that entity type by its Id; at the root it
            // covers everything.
            if (LastCrumb != null)
            {

                // Only an empty string sends no query and turns name-only off. A null
                // searchString, as when the filter changes before any search, is not "" and so
                // sends the current Query with the name-only filter.
                var request = pagedRequestService.SetInitialRequest(new AssetSearchRequest
                {
                    EntityTypeId = LastCrumb.Id,
                    Query = searchString == "" ? null : Query,
                    SortOrder =  Sort,
                    SearchNameOnly = (searchString == "" ? false : filterNameOnly)
                });

                await PostRequest(request, true);
            }
            else
            {
                var request = pagedRequestService.SetInitialRequest(new AssetSearchRequest
                {
                    Query = searchString == "" ? null : Query,
                    SortOrder =  Sort,
                    SearchNameOnly = (searchString == "" ? false : filterNameOnly)
                });
                await PostRequest(request, true);
            }
            IsBusy = false;
            Loading = false;
        }

        /// <summary>
        /// Passes the item's index so the paging service can decide whether a further page is due.
        /// When it returns null, PostRequest does nothing; otherwise the results are appended.
        /// </summary>
        protected async Task ListItemAppearing(ExtendedAssetSearchResult listItem)
        {
            var request = pagedRequestService.ItemAppearing(Items.IndexOf(listItem));
            await PostRequest(request, false);
        }

        private async Task ToggleFilterNameOnly()
        {
            // The subscription is one-shot: it is removed before being added so at most one
            // exists, and the callback removes it after saving the choice and rerunning the
            // search.
            MessagingCenter.Unsubscribe<FilterOptionsViewModel, bool>(this, "activeFilters");
            MessagingCenter.Subscribe<FilterOptionsViewModel, bool>(this, "activeFilters", async (sender, response) =>
            {
                filterNameOnly = response;

                var userPreference = locationService.UserPreference;
                userPreference.FilterNameOnly = filterNameOnly;
                // The preference object is assigned back so the service's setter receives the
                // changed value.
                locationService.UserPreference = userPreference;

                IsSearchFilterActive = filterNameOnly;
                await Search(lastQuery);
                MessagingCenter.Unsubscribe<FilterOptionsViewModel, bool>(this, "activeFilters");
            });
            await navigationService.ShowPopupAsync<FilterOptionsViewModel>(filterNameOnly);
        }

        protected async Task ViewWarning(ExtendedAssetSearchResult listItem)
        {
            await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(listItem.Message, null, Strings.alertWarning, false, 2000));
        }

        protected async Task ItemSelected(AssetSearchResult assetSearchResult)
        {
            Loading = true;
            // The search text that led to this selection is recorded in history only if it was not
            // empty.
            if(!string.IsNullOrEmpty(lastQuery))
            {
                UpdateSearchHistory(lastQuery);
            }

            // An entry without Description is treated as an entity type and opened; any other
            // entry is a unit and goes to HandleUnitClicked.
            if (string.IsNullOrEmpty(assetSearchResult.Description))
            {

                Loading = true;
                Sort = SortOrder.ALPHABETICAL;
                var request = pagedRequestService.SetInitialRequest(new AssetSearchRequest
                {
                    EntityTypeId = assetSearchResult.Id,
                    SortOrder = Sort,
                    SearchNameOnly = false
                });

                // The crumb is pushed and HandleTypeClicked is called only after the children have
                // loaded. On failure the current list and crumbs stay and a warning popup is
                // shown.
                if (await PostRequest(request))
                {
                    Query = null;

                    breadCrumbService.AddCrumb(assetSearchResult);
                    OnPropertyChanged(nameof(ParentCrumb));
                    OnPropertyChanged(nameof(LastCrumb));
                    OnPropertyChanged(nameof(HasCrumbs));
                    HandleTypeClicked(assetSearchResult);
                }
                else
                {
                    await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Strings.failedFetchingCategory, null, "", true, 2000));
                }

                Loading = false;

            }
            else
            {
                await HandleUnitClicked(assetSearchResult.Id);
            }
            Loading = false;
        }
        protected abstract Task HandleUnitClicked(long itemId);
        protected abstract void HandleTypeClicked(AssetSearchResult type);
        protected abstract void UpdateSearchHistory(string query);

        /// <summary>
        /// Returns false without touching Items for a null request, a failed response or a missing
        /// body. With clearPreviousConsumables true the results replace the list; with false they
        /// are appended as the next page. A null Elements list still returns true and adds nothing.
        /// </summary>
        protected async Task<bool> PostRequest(AssetSearchRequest searchRequest, bool clearPreviousConsumables = true)
        {

            if (searchRequest == null)
            {
                return false;
            }
            var (response, getAssetSearchResponse) = await PostToGatewayService(searchRequest);

            if (!response.Success || getAssetSearchResponse == null)
            {
                return false;
            }

            if (clearPreviousConsumables)
            {
                Items.Clear();
            }
            // Each result is flagged when its LastCostStockLocation equals the Id of the current
            // location.
            getAssetSearchResponse
                .Elements
                ?.ForEach(e => Items.Add(new ExtendedAssetSearchResult
                {
                    Id = e.Id,
                    Description = e.Description,
                    HasSubTypes = e.HasSubTypes,
                    LastCostStockLocation = e.LastCostStockLocation,
                    NrOpenDamages = e.NrOpenDamages,
                    NrOverdueEvents = e.NrOverdueEvents,
                    TypeDescription = e.TypeDescription,
                    UnitStatusColor = e.UnitStatusColor,
                    IsAssetInCurrentLocation = e.LastCostStockLocation == locationService.CurrentLocation.Id
                }));
            return true;
        }


        protected abstract Task<(BralaVoResponse response, PagedResponse<AssetSearchResult> assets)> PostToGatewayService(AssetSearchRequest searchRequest);



        public ObservableCollection<ExtendedAssetSearchResult> Items { get; set; }



        public bool Loading
        {
            get => loading;
            set => SetProperty(ref loading, value);
        }

        public bool IsSearchFilterActive
        {
            get => isSearchFilterActive;
            set => SetProperty(ref isSearchFilterActive, value);
        }


        /// <summary>
        /// These are computed from the breadcrumb service on each read and raise no change on their
        /// own, so the code notifies them after changing crumbs.
        /// </summary>
        public AssetSearchResult ParentCrumb => breadCrumbService.ParentCrumb();
        public AssetSearchResult LastCrumb => breadCrumbService.CurrentCrumb();
        public bool HasCrumbs => breadCrumbService.HasCrumbs();
        public ICommand GoBackCommand => new Command(async () => await GoBack());
        public bool ShowSearchHistory
        {
            get => showSearchHistory;
            set => SetProperty(ref showSearchHistory, value);
        }

        public string Query
        {
            get => query;
            set => SetProperty(ref query, value);
        }

        public SortOrder Sort
        {
            get => sort;
            set => SetProperty(ref sort, value);
        }
        public ObservableCollection<string> SearchHistory { get; set; }
        /// <summary>
        /// The second argument reports the command as unavailable while IsBusy is true, which
        /// Search sets for its whole run.
        /// </summary>
        public ICommand SearchCommand => new Command<string>(async s => await Search(s), s => IsBusy == false);
        public ICommand ItemSelectedCommand => new Command<AssetSearchResult>(async item => await ItemSelected(item));
        public ICommand ListItemAppearingCommand => new Command<ExtendedAssetSearchResult>(async listItem => await ListItemAppearing(listItem));
        public ICommand ViewWarningCommand => new Command<ExtendedAssetSearchResult>(async listItem => await ViewWarning(listItem));
        public ICommand FilterNameOnlyCommand => new Command(async () => await ToggleFilterNameOnly());

        /// <summary>
        /// Clears Query, then either reopens the crumb the breadcrumb service steps back to through
        /// ItemSelected, the same path as a tap, or reloads the root list when there is nowhere to
        /// go back to. HandleTypeClicked then runs with whatever crumb is current.
        /// </summary>
        public async Task GoBack()
        {
            Loading = true;
            Query = "";
            if (breadCrumbService.CanGoBack())
            {

                await ItemSelected(breadCrumbService.GoBack());
                OnPropertyChanged(nameof(ParentCrumb));
                OnPropertyChanged(nameof(LastCrumb));
                OnPropertyChanged(nameof(HasCrumbs));


            }
            else
            {
                await InitItems();
            }
            Loading = false;
            HandleTypeClicked(LastCrumb);
        }

        /// <summary>
        /// Removes a filter subscription that is still pending, for the case that no answer arrived
        /// before this is called.
        /// </summary>
        public void OnPopped()
        {
            MessagingCenter.Unsubscribe<FilterOptionsViewModel, bool>(this, "activeFilters");
        }
    }
}
