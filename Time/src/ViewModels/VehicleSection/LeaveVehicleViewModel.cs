/*
 * Lets the persons chosen in the session leave the vehicle, either keeping their current status or
 * switching to a newly picked one. On each appearance it copies the session's selected persons
 * into an id list and a person list, then loads the available statuses from the gateway. The
 * "current status" flag and the status checkboxes exclude each other: setting the flag clears
 * every check, and checking a status clears the flag. The leave command then either posts a
 * leave-vehicle request and cleans up local driver data, or hands the picked status to the session
 * and opens the status details page.
 */
using MvvmHelpers;
using Rg.Plugins.Popup.Services;
using DorvoRix.Services.Internet;
using DorvoRix.Utils;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Time.Database.Daos;
using Time.Models;
using Time.Services.Location;
using Time.Services.Session;
using Time.Views;
using Time.Views.Popups;
using Time.Views.StatusSelection;
using Time.Views.VehicleSection;
using Xamarin.Forms;
using DorvoRix.Services.Logging;
using DorvoRix.Interfaces;
using Microsoft.Extensions.DependencyInjection;

namespace Time.ViewModels.VehicleSection
{
    public class LeaveVehicleViewModel : BaseViewModel, IPageAppearing
    {
        private readonly IBralaVoService gateway;
        private readonly ISessionService session;
        private readonly ILocationService locationService;
        private readonly ILogService logService;

        /// <summary>
        /// Status most recently reported by the checkbox command; reset to null whenever the
        /// current-status option is chosen, and handed to the session when leaving with a new
        /// status.
        /// </summary>
        private TemplateStatusActivity lastStatusChecked;

        public ObservableCollection<TemplateStatusActivity> Statuses { get; set; }

        /// <summary>
        /// Ids only of selected persons that have a PersonId, so it can be shorter than
        /// selectedDrivers; it forms the Persons of both the status and the leave-vehicle request.
        /// </summary>
        private List<long> PersonList;
        private List<PersonModel> selectedDrivers;
        private DriverDao driverDao;
        private TimeIdentificationDao timeIdentificationDao;

        private bool currentStatusIsSelected;
        public bool CurrentStatusIsSelected
        {
            get => currentStatusIsSelected;
            set
            {
                // The null check matters during construction: the constructor sets this flag
                // before Statuses is created. Setting false leaves the checks untouched.
                if (value && Statuses != null)
                {
                    ClearSelectedStatussen();
                    lastStatusChecked = null;
                }

                SetProperty(ref currentStatusIsSelected, value);
            }
        }

        public ICommand CheckedChangedCommand
        {
            // Each read of these properties builds a new Command instance.
            get => new Command<TemplateStatusActivity>((TemplateStatusActivity item) => OnCheckedChanged(item));
        }

        public ICommand ItemSelectedCommand
        {
            get => new Command<TemplateStatusActivity>((TemplateStatusActivity item) => OnItemSelected(item));
        }

        public ICommand CurrentStatusTappedCommand
        {
            get => new Command(() => OnCurrentStatusTapped());
        }

        public ICommand LeaveVehicleCommand
        {
            get => new Command(async () =>
            {
                await RunIsBusyTaskAsync.Execute(async () =>
                {
                    await OnLeaveVehicle();
                });

            });
        }

        public LeaveVehicleViewModel()
        {
            gateway = App.ServiceProvider.GetRequiredService<IBralaVoService>();
            session = App.ServiceProvider.GetRequiredService<ISessionService>();
            locationService = App.ServiceProvider.GetRequiredService<ILocationService>();
            logService = App.ServiceProvider.GetRequiredService<ILogService>();

            // Runs before Statuses exists, so the setter's null guard skips clearing here.
            CurrentStatusIsSelected = true;
            Statuses = new ObservableCollection<TemplateStatusActivity>();
            PersonList = new List<long>();
            selectedDrivers = new List<PersonModel>();
            driverDao = new DriverDao();
            timeIdentificationDao = new TimeIdentificationDao();

        }

        /// <summary>
        /// Gives single selection among checkboxes: checking status B while A was last checked
        /// unchecks A, and any check drops the current-status choice.
        /// </summary>
        void OnCheckedChanged(TemplateStatusActivity item)
        {
            if (CurrentStatusIsSelected) CurrentStatusIsSelected = false;

            if (lastStatusChecked != null && item.Id != lastStatusChecked.Id)
                lastStatusChecked.IsSelected = false;

            lastStatusChecked = item;
        }

        void OnCurrentStatusTapped()
        {
            CurrentStatusIsSelected = true;
        }

        /// <summary>
        /// Clears every status, then marks the tapped one; unlike OnCheckedChanged it changes
        /// neither lastStatusChecked nor CurrentStatusIsSelected.
        /// </summary>
        void OnItemSelected(TemplateStatusActivity item)
        {
            ClearSelectedStatussen();
            item.IsSelected = true;
        }

        void ClearSelectedStatussen()
        {
            foreach (var status in Statuses)
            {
                if (status.IsSelected)
                    status.IsSelected = false;
            }
        }

        /// <summary>
        /// The method is async void because it implements the interface's event-style hook. All
        /// three lists are cleared first so repeated appearances don't pile up duplicates.
        /// </summary>
        public async void OnAppearing()
        {
            IsBusy = true;
            this.Statuses.Clear();
            PersonList.Clear();
            selectedDrivers.Clear();
            if (session.SelectedPersons.Count > 0)
            {
                foreach (var person in session.SelectedPersons)
                {
                    if (person.PersonId.HasValue)
                        PersonList.Add(person.PersonId.Value);

                    // Persons without a PersonId still go into selectedDrivers, so they take part
                    // in the driver check and database cleanup.
                    selectedDrivers.Add(person);
                }
            }

            var timeStatusRequest = new TimeStatusRequest();
            timeStatusRequest.Persons = PersonList;
            CurrentStatusIsSelected = true;

            await GetStatusses(timeStatusRequest);
        }

        public void OnDisappearing()
        { }

        /// <summary>
        /// Each returned status gets its Id as both Id and StatusId. On failure the error view
        /// retries with the same request, and IsBusy is only reset after Show returns.
        /// </summary>
        private async Task GetStatusses(TimeStatusRequest request)
        {
            IsBusy = true;

            (var response, var statusses) = await gateway.PostTimeStatuses(request);

            if (response.Success)
            {
                foreach (var status in statusses)
                {
                    Statuses.Add(new TemplateStatusActivity
                    {
                        Id = status.Id,
                        StatusId = status.Id,
                        StatusDescription = status.Description,
                        StatusColor = status.Color,
                        IsSelected = false
                    });
                }
            }
            else
            {
                await DataErrorView.Show(async () => await GetStatusses(request));
            }

            IsBusy = false;
        }

        private async Task OnLeaveVehicle()
        {
            IsBusy = true;
            // True if any selected person is a driver; for example, two leavers of whom one
            // IsDriver gives true.
            bool driverLeaving = false;
            foreach (var item in selectedDrivers)
            {
                if (item.IsDriver)
                {
                    driverLeaving = true;
                }
            }

            // Keeping the current status means leaving straight away through the gateway;
            // otherwise the flow continues on the status details page.
            if (CurrentStatusIsSelected)
            {
                var gpsLocation = await locationService.GetGpsLocationAsync();
                LeaveVehicleRequest request;
                request = new LeaveVehicleRequest
                {
                    Persons = PersonList,
                    Unit = session.Login.RelatedUnit
                };
                // The coordinate is optional: it is attached only when a GPS fix came back.
                if (gpsLocation != null)
                    request.Coordinate = new Coordinate { Latitude = gpsLocation.Latitude, Longitude = gpsLocation.Longitude };

                var result = await gateway.PostLeaveVehicle(request);
                if (result.Item1.Success)
                {
                    await FinishFlow(driverLeaving);
                }
                else
                {
                    // A retry reruns the whole method, including a fresh GPS read and a new
                    // request.
                    var tryAgain = new Action(async () => await OnLeaveVehicle());

                    var noInternetService = App.ServiceProvider.GetRequiredService<INoInternetService>();
                    if (!await noInternetService.HasInternet(false))
                    {
                        await PopupNavigation.Instance.PushAsync(new NoInternetView(tryAgain), true);
                    }
                    else
                    {
                        // Only in the VEHICLE app view does a response naming WRONG_ASSOCIATION
                        // send the user back to vehicle selection, with the unit logged, instead
                        // of showing the retry popup.
                        if (result.Item1?.Content != null)
                        {
                            if (TimeAppView.VEHICLE.Equals(session.Login.AppView) &&
                                result.Item1.Content.Contains(ReasonPhrase.WRONG_ASSOCIATION.ToString()))
                            {
                                logService.LogError(
                                    new Exception("Wrong unit association"), new Dictionary<string, string>() { { "VALUE", session.Login.RelatedUnit.ToString() } });
                                await Shell.Current.Navigation.PopToRootAsync();
                                await Shell.Current.GoToAsync($"{nameof(SelectVehicleView)}?QPFilterAppToken={true}");
                                await PopupNavigation.Instance.PushAsync(new WrongUnitAssociation(), true);
                                return;
                            }
                        }

                        // Aborting still runs the local cleanup and navigation as if the leave had
                        // succeeded.
                        var abort = new Action(async () => await FinishFlow(driverLeaving));
                        await PopupNavigation.Instance.PushAsync(new FailedLeaveVehicle(tryAgain, abort), true);
                    }
                }
            }
            else
            {
                await driverDao.SelectDrivers(session.Login.RelatedUnit.Value, true);
                // The checked status travels through the session; the driver flag is added to the
                // query only when a driver is among the leavers.
                session.SelectedStatus = lastStatusChecked;

                if (driverLeaving == true)
                {
                    await Shell.Current.GoToAsync($"{nameof(SetStatusDetailsView)}?QPLeavingVehicle={true}&QPDriverIsLeaving={true}");
                }
                else
                {
                    await Shell.Current.GoToAsync($"{nameof(SetStatusDetailsView)}?QPLeavingVehicle={true}");
                }
            }

            IsBusy = false;
        }

        /// <summary>
        /// Removes the leavers locally first, so the following driver query sees only those who
        /// stay. Example: three stored drivers, the driver leaves, two remain, so the top page is
        /// dropped and driver selection opens; with none left, or no driver leaving, navigation
        /// pops to root.
        /// </summary>
        private async Task FinishFlow(bool driverLeaving)
        {
            await RemoveDriverFromDataBase();

            var restDrivers = await driverDao.SelectDrivers(session.Login.RelatedUnit.Value, true);

            if (driverLeaving == true && restDrivers.Count > 0)
            {
                // The stack count minus one indexes the topmost page, which is removed so going
                // back won't return to it.
                int i = Application.Current.MainPage.Navigation.NavigationStack.Count;
                var pageToRemove = Application.Current.MainPage.Navigation.NavigationStack[i - 1];

                Application.Current.MainPage.Navigation.RemovePage(pageToRemove);
                await Shell.Current.GoToAsync($"{nameof(SelectDriverView)}");
            }
            else
                await Shell.Current.Navigation.PopToRootAsync();
        }

        /// <summary>
        /// For each leaver, the stored driver is found by Name, first match only, so two drivers
        /// with the same name resolve to the same record.
        /// </summary>
        private async Task RemoveDriverFromDataBase()
        {
            foreach (var item in selectedDrivers)
            {
                var drivers = await driverDao.SelectDrivers(session.Login.RelatedUnit.Value, true);
                var driver = drivers.FirstOrDefault(x => x.Name == item.Name);

                if (session.DriverList.Contains(item))
                {
                    session.DriverList.Remove(item);
                }
                // SelectedPersons is rebuilt from the remaining DriverList on every pass, so after
                // the loop it mirrors the drivers still in the vehicle.
                session.SelectedPersons.Clear();
                foreach (var i in session.DriverList)
                {
                    session.SelectedPersons.Add(i);
                }

                await driverDao.Delete(driver);

                // Identifications are deleted by the stored record's PersonId, and only when a
                // record matched by name.
                if (driver != null)
                    await timeIdentificationDao.DeleteIdentifications(driver.PersonId);
            }
        }
    }
}
