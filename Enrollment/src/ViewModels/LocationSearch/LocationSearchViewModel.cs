/*
 * Lets the user choose a location from a paged, server-sorted list. The constructor loads the
 * user's search history and the first alphabetical page. A search, a sort change or a scan each
 * rebuild the request through ResetForScan and send it via LoadNextResults, which appends each
 * page on the main thread. As items scroll into view, pagedRequestService decides when the next
 * page is requested. IsBusy is set on every reset and cleared once a page is appended, which holds
 * back paging in the meantime. Choosing a location records the search text, broadcasts the choice,
 * and navigates away.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Enrollment.Models;
using Enrollment.Resources;
using Enrollment.Services.Location;
using Enrollment.Services.Pagination;
using Enrollment.Utils;
using Enrollment.ViewModels.Base;
using DorvoRix.Enums;
using DorvoRix.Services.DevicePermission;
using DorvoRix.Services.Navigation;
using DorvoRix.Services.Resource;
using DorvoRix.Services.Scanning;
using DorvoRix.Services.Scanning.ACR;
using DorvoRix.Services.Searching;
using DorvoRix.Styles;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.Utils;
using DorvoRix.ViewModels.PopUps;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Enrollment.ViewModels.LocationSearch
{
	public class LocationSearchViewModel : LocationScanBaseViewModel
	{
		private readonly IBralaVoService gatewayService;
		private readonly INavigationService navigation;
		private readonly ILocationService locationService;
		private readonly ISearchHistoryService searchHistoryService;
		private readonly IPagedRequestService<CostStockLocationSearchRequest> pagedRequestService;
		private readonly IDevicePermissionService devicePermissionService;
		/// <summary>
		/// Only the first response of the view model's life can turn on the no-permissions message
		/// for an empty result. A Forbidden response turns it on at any time.
		/// </summary>
		private bool hasTouchedSearchFunction;
		private string searchValue;
		public string SearchValue
		{
			get => searchValue;
			set => SetProperty(ref searchValue, value);
		}

		/// <summary>
		/// Defaults to true. Setting it runs ResetForScan, which clears the list and sets IsBusy
		/// but does not request a new page.
		/// </summary>
		private bool setAsCurrentLocation = true;
		public bool SetAsCurrentLocation
		{
			get => setAsCurrentLocation;
			set
			{
				SetProperty(ref setAsCurrentLocation, value);
				ResetForScan();
			}
		}

		private bool showSearchHistory;
		public bool ShowSearchHistory
		{
			get => showSearchHistory;
			set => SetProperty(ref showSearchHistory, value);
		}

		private bool showNoPermissionsError;
		public bool ShowNoPermissionsError
		{
			get => showNoPermissionsError;
			set => SetProperty(ref showNoPermissionsError, value);
		}

		/// <summary>
		/// Index 0 must stay the alphabetical option, because the constructor and
		/// SortAlphabeticAsync select SortOrderOptions[0].
		/// </summary>
		private List<SortOrderOption> sortOrderOptions = new List<SortOrderOption>
        {
		    new SortOrderOption{Name=Strings.ascending, Value=SortOrder.ALPHABETICAL},
		    new SortOrderOption{Name=Strings.descending, Value=SortOrder.ALPHABETICAL_REVERSE},
            new SortOrderOption{Name=Strings.distance, Value=SortOrder.DISTANCE}
        };

		public List<SortOrderOption> SortOrderOptions
		{
			get => sortOrderOptions;
			set => SetProperty(ref sortOrderOptions, value);
		}

		private SortOrderOption selectedSortOrder;
		public SortOrderOption SelectedSortOrder
		{
			get => selectedSortOrder;
			set => SetProperty(ref selectedSortOrder, value);
		}

		public ObservableCollection<string> SearchHistory { get; set; }
		public ObservableCollection<LocationModel> Locations { get; set; }

		private bool isLoadingLocations = true;
		public bool IsLoadingLocations
		{
			get => isLoadingLocations;
			set => SetProperty(ref isLoadingLocations, value);
		}

		public ImageSource ScanIcon => ImageHelper.Instance().Get("check.svg");
		/// <summary>
		/// Each getter returns a new Command instance.
		/// </summary>
		public ICommand SortListCommand => new Command(async () => await SortListAsync());
		public ICommand LogoutCommand => new Command(async () => await Logout());
		public ICommand ItemSelectedCommand => new Command<LocationModel>(async x => await ItemSelectedAsync(x));
		public ICommand ListItemAppearingCommand => new Command<LocationModel>(async x => await ListItemAppearingAsync(x));

		/// <summary>
		/// A submitted query becomes SearchValue and restarts the list in best-match order.
		/// </summary>
		public ICommand PerformSearchCommand => new Command<string>(async (query) =>
		{
			SearchValue = query;
			await SortBestMatchAsync();
		});

		public LocationSearchViewModel(
			INavigationService navigationService,
			IBralaVoService bralaVoService,
			IBarcodeScanService barcodeScanService,
			ILocationService locationService,
			ISearchHistoryService searchHistoryService,
			IPagedRequestService<CostStockLocationSearchRequest> pagedRequestService,
			Mapper mapper,
			IDevicePermissionService devicePermissionService,
			IResourceService resourceService,
			IExternalReaderService externalReaderService) : base(
				navigationService, barcodeScanService, bralaVoService,
				mapper, devicePermissionService, resourceService, externalReaderService)
		{
			this.Locations = new ObservableCollection<LocationModel>();
			this.SearchHistory = new ObservableCollection<string>();

			this.navigation = navigationService;
			this.gatewayService = bralaVoService;
			this.locationService = locationService;
			this.searchHistoryService = searchHistoryService;
			this.pagedRequestService = pagedRequestService;
			this.devicePermissionService = devicePermissionService;

			// History is read under the stored username, or under an empty string when none is
			// saved.
			var userName = Preferences.Get("username", string.Empty);
			searchHistoryService
				.GetSearchHistory(userName, SearchHistoryType.Location)
				.ForEach(this.SearchHistory.Add);

			// Scan results arrive through the base class's event.
			LocationScanEventHandler += async (s, e) => await HandleScanningAsync(s, e);

			// The sort is chosen before the view binds it, so when the first load sets it again the
			// picker's index stays put and its SelectedIndexChanged, whose SortListCommand would
			// load the list a second time, does not fire.
			this.selectedSortOrder = this.sortOrderOptions[0];

			MainThread.BeginInvokeOnMainThread(async () =>
			{
				IsLoadingLocations = true;
				await this.SortAlphabeticAsync();
				IsLoadingLocations = false;
			});
		}

		/// <summary>
		/// When there is no search text and the choice sets the current location, a None entry is
		/// placed first so the user can choose no location. The returned request defaults to
		/// alphabetical order, which callers overwrite.
		/// </summary>
		private CostStockLocationSearchRequest ResetForScan()
        {
			IsBusy = true;
			Locations.Clear();
			if (SetAsCurrentLocation && string.IsNullOrEmpty(SearchValue)) this.Locations.Add(LocationModel.None());
			var request = new CostStockLocationSearchRequest();
			request.SortOrder = SortOrder.ALPHABETICAL;
			return request;
		}

		private async Task SortAlphabeticAsync()
		{
			var request = ResetForScan();

			// The property change is raised explicitly so the picker refreshes even when
			// SetProperty saw the same option and raised nothing.
			this.SelectedSortOrder = this.SortOrderOptions[0];
			this.OnPropertyChanged("SelectedSortOrder");
			request.SortOrder = SelectedSortOrder.Value;

			pagedRequestService.SetInitialRequest(request);
			await LoadNextResults(request);
		}

		private async Task SortBestMatchAsync()
		{
			var request = ResetForScan();
			request.SearchValue = SearchValue;
			request.SortOrder = SortOrder.BEST_MATCH;

			pagedRequestService.SetInitialRequest(request);
			await LoadNextResults(request);
		}

		private async Task SortListAsync()
		{
			// prevent ui unresponsiveness
			IsLoadingLocations = true;

			var request = ResetForScan();
			request.SortOrder = this.SelectedSortOrder != null ? this.SelectedSortOrder.Value : SortOrder.ALPHABETICAL;

			// Distance order needs location permission. Without it, the list falls back to
			// alphabetical and the picker is reset. If the GPS fix is null, the request is sent
			// without a coordinate.
			if (request.SortOrder == SortOrder.DISTANCE)
			{
				var result = await this.devicePermissionService.CheckPermissionGranted(
					new Permissions.LocationWhenInUse());

				if (result)
				{
					var location = await this.locationService.GetGpsLocationAsync();
					if (location != null)
						request.Coordinate = new Coordinate { Longitude = location.Longitude, Latitude = location.Latitude };
				}
				else
                {
					await this.SortAlphabeticAsync();
					IsLoadingLocations = false;
					return;
                }
			}

			pagedRequestService.SetInitialRequest(request);
			await LoadNextResults(request);

			// prevent ui unresponsiveness
			IsLoadingLocations = false;
		}

		private async Task ItemSelectedAsync(
			LocationModel location)
		{
			var userName = Preferences.Get("username", string.Empty);
			if (!string.IsNullOrEmpty(SearchValue))
				searchHistoryService.AddToSearchHistory(userName, SearchHistoryType.Location, SearchValue);

			MessagingCenter.Send<LocationSearchViewModel, LocationModel>(this, "LocationSelected", location);
			if (SetAsCurrentLocation) locationService.SetLocation(location);

			// With more than one page on the stack, this page returns to the one that opened it.
			// Otherwise the back stack is cleared and the main page is opened.
			if (Application.Current.MainPage.Navigation.NavigationStack != null
			    && Application.Current.MainPage.Navigation.NavigationStack.Count > 1)
				await navigation.GoBack(typeof(LocationSearchViewModel));
			else
			{
				await navigation.RemoveBackStackAsync();
				await navigation.NavigateToAsync<MainViewModel>(keepLastFromBackStack: false);
			}
		}

		private async Task ListItemAppearingAsync(
			LocationModel location)
		{
			// While a page is loading, appearing items trigger nothing. The index lets the paged
			// service decide whether the end of the list is near, and a null request means no page
			// is due.
			if (IsNotBusy)
			{
				var index = Locations.IndexOf(location);
				var request = pagedRequestService.ItemAppearing(index);
				if (request != null)
					await this.LoadNextResults(request);
			}
        }

		private async Task LoadNextResults(CostStockLocationSearchRequest request)
		{
			// Every page request, the first included, is re-sorted here. Non-empty search text
			// always forces best match, overriding the picker. Distance order fetches a fresh GPS
			// fix for each page.
			if (!String.IsNullOrEmpty(SearchValue))
			{
				request.SortOrder = SortOrder.BEST_MATCH;
				request.SearchValue = SearchValue;
            }
			else if (SortOrder.DISTANCE.Equals(selectedSortOrder.Value))
			{
				request.SortOrder = SortOrder.DISTANCE;
				var location = await locationService.GetGpsLocationAsync();
				if (location != null)
					request.Coordinate = new Coordinate { Longitude = location.Longitude, Latitude = location.Latitude };
			}
			else
			{
				request.SortOrder = this.selectedSortOrder.Value;
			}

			var (response, costStockLocationMos) = await gatewayService
				.PostCostStockLocationsSearch(request);

			if (response.Success)
			{
				// Items are added only when the total count and the returned page are both
				// non-empty.
				if (costStockLocationMos != null && costStockLocationMos.TotalElements > 0 &&
				    costStockLocationMos.Elements != null && costStockLocationMos.Elements.Count > 0)
				{
					this.ShowNoPermissionsError = false;
					AddItems(costStockLocationMos);
				}

				if (!hasTouchedSearchFunction)
				{
					hasTouchedSearchFunction = true;

					// An empty or missing first page is shown as a lack of permissions rather than
					// as an empty list.
					if (costStockLocationMos?.Elements == null ||
						costStockLocationMos?.Elements != null && costStockLocationMos.Elements.Count == 0)
						this.ShowNoPermissionsError = true;
				}
			}
			else
			{
				// Forbidden responses show the no-permissions message. Every other failure shows a
				// popup that closes itself.
				if (HttpStatusCode.Forbidden.Equals(response.StatusCode))
				{
					this.hasTouchedSearchFunction = true;
					this.ShowNoPermissionsError = true;
				}
				else
				{
					await MainThread.InvokeOnMainThreadAsync(async () =>
					{
						await this.navigationService.ShowPopupAsync<DialogViewModel>(
							new WarningDialogConfigModel(Strings.errorMessage,
								null, Strings.alertError, closeOnYes: true, closeDialogAfter: 2000));
					});
				}
            }
		}

		private void AddItems(
			PagedResponse<CostStockLocationMo> costStockLocationMos)
		{
			if (costStockLocationMos == null || costStockLocationMos.TotalElements <= 0 ||
			    costStockLocationMos.Elements == null || costStockLocationMos.Elements.Count <= 0) return;

			// Models are built on the calling thread, and only the collection changes are posted
			// to the main thread.
			var localList = costStockLocationMos.Elements
				.Select(item => new LocationModel(item))
				.ToList();

			MainThread.BeginInvokeOnMainThread(() =>
			{
				// When the choice does not set the current location, the current location is left
				// out. For example, with current Id 5, an element with Id 5 is skipped.
				foreach (var model in localList
					.Where(item => SetAsCurrentLocation || item.Id != this.locationService.CurrentLocation?.Id))
					this.Locations.Add(model);

				IsBusy = false;
			});
		}

		/// <summary>
		/// A null model means the scanned code matched no location.
		/// </summary>
		private async Task HandleScanningAsync(object sender, LocationModel locationModel)
		{
			if (locationModel != null)
			{
				await this.ItemSelectedAsync(locationModel);
			}
			else
			{
				await Device.InvokeOnMainThreadAsync(async () =>
				{
					await this.navigation.ShowPopupAsync<DialogViewModel>(
						new WarningDialogConfigModel(Strings.unknownLocation,
							null, Strings.alertError, closeOnYes: true, closeDialogAfter: 2000));
				});
			}
		}

		/// <summary>
		/// Opens the logout confirmation inside the busy wrapper, so IsBusy covers the popup call.
		/// </summary>
		private async Task Logout()
        {
			await RunIsBusyTaskAsync.Execute(async () =>
			{
				await navigation.ShowPopupAsync<Popups.LogoutConfirmViewModel>();
			});
		}
	}
}
