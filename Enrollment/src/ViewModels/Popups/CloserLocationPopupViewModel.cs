/*
 * Backs a popup that offers locations closer than the current one and lets the user pick one of
 * them or a trailing "none" entry. Callers hand in the candidate list through CloserLocationsList,
 * which fills the observable CloserLocations the view binds to. Taps go through
 * ItemSelectedCommand, which keeps a single entry selected. Confirming stores the selected entry
 * in the location service and resets navigation to the main page, while cancelling only closes the
 * popup.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Enrollment.Models;
using Enrollment.Resources;
using Enrollment.Services.Location;
using MvvmHelpers;
using DorvoRix.Services.Navigation;
using DorvoRix.Styles;
using DorvoRix.Utils;
using Xamarin.Forms;

namespace Enrollment.ViewModels.Popups
{
    public class CloserLocationPopupViewModel : BaseViewModel
    {
        private readonly INavigationService navigation;
        private readonly ILocationService locationService;
        private string currentLocation;
        public ImageSource CheckedImage => ImageHelper.Instance().Get("check.svg");

        public ImageSource UnCheckedImage => ImageHelper.Instance().Get("uncheck.svg");

        public List<LocationModel> CloserLocationsList
        {
            // The getter returns a new list copied from the observable collection, so changes made
            // to that list do not reach the view.
            get => CloserLocations.ToList();
            set 
            {
                // A null list is ignored and leaves the current entries in place.
                if (value == null)
                {
                    return;
                }

                // The first entry is preselected, so a non-null list needs at least one element.
                // ReplaceRange then swaps in the whole list, and LocationModel.None() is appended
                // as the last choice. Example: three nearby locations give four rows, with the
                // first one selected.
                value[0].IsSelected = true;

                CloserLocations.ReplaceRange(value);
                CloserLocations.Add(LocationModel.None());
            } 
        }

        public string CurrentLocation 
        {
            get => currentLocation;
            set => SetProperty(ref currentLocation, value);
        }

        public ObservableRangeCollection<LocationModel> CloserLocations { get; set; } = new ObservableRangeCollection<LocationModel>();

        public ICommand ConfirmCommand => new Command(async () => await ConfirmPopupAsync());

        public ICommand CancelCommand => new Command(async () => await CancelPopupAsync());

        public ICommand ItemSelectedCommand => new Command<LocationModel>(x => SelectLocation(x));

        public string LocationIcon => "location.svg";

        public CloserLocationPopupViewModel(
            INavigationService navigationService,
            ILocationService locationService)
        {
            navigation = navigationService;
            this.locationService = locationService;
            // The prompt text is built once, from the location that is current at construction.
            CurrentLocation = string.Format(Strings.stillOnLocation, locationService.CurrentLocation.Description);
        }

        private async Task ConfirmPopupAsync() 
        {
            IsBusy = true;
            await RunIsBusyTaskAsync.Execute(async () => 
            {
                // Only the first selected entry counts; if none is selected, the stored location
                // is left unchanged but navigation still goes ahead.
                var selectedLocation = CloserLocations.FirstOrDefault(x => x.IsSelected);

                if (selectedLocation != null)
                {
                    locationService.SetLocation(selectedLocation);
                }

                await navigation.ClosePopupsAsync();
                // The back stack is removed after the popups close and before the main page is
                // opened.
                await navigation.RemoveBackStackAsync();
                await navigation.NavigateToAsync<MainViewModel>(false);
            });
            IsBusy = false;
        }

        private async Task CancelPopupAsync() 
        {
           await navigation.ClosePopupsAsync();
        }

        private void SelectLocation(LocationModel location) 
        {
            // Clearing every flag before setting the tapped one keeps the selection to a single
            // entry.
            foreach (var item in CloserLocations)
            {
                item.IsSelected = false;
            }

            location.IsSelected = true;
        }
    }
}
