/*
 * Shows one selected person with their identification timeline grouped by day, plus actions to
 * delete them from the team, set a status, leave the vehicle or make them the vehicle's driver.
 * The constructor takes the first entry of session.SelectedPersons and decides from the app view
 * and configuration which actions are offered. OnAppearing loads identifications from the local
 * DAO and builds day groups on the main thread. It then asks the gateway in the background for
 * check-ins that are still unresolved, writing the answers into the shown rows and the database.
 * In vehicle view it also closes the page when the person is not among the unit's drivers.
 * Changing the driver posts to the gateway and, on success, rewrites driver flags in the database
 * and in session.DriverList.
 */
using Microsoft.Extensions.DependencyInjection;
using MvvmHelpers;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Time.Database.Daos;
using Time.Database.Tables;
using Time.Models;
using Time.Services.Configuration;
using Time.Services.Location;
using Time.Services.Session;
using Time.Utils;
using Time.Views.Popups;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using DorvoRix.Interfaces;
using DorvoRix.Services.Logging;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.Utils;
using System.Linq;
using Time.Helpers;

namespace Time.ViewModels.PersonSection
{
    public class MemberDeviceRegistrationViewModel : BaseViewModel, IPageAppearing
    {
        readonly ISessionService session;
        readonly ITimeConfigService timeConfigService;
        readonly IBralaVoService gateway;
        readonly ILogService logService;
        readonly TimeIdentificationDao timeIdentificationDao;
        readonly Mapper mapper;
        readonly TeamMemberDao teamMemberDao;
        readonly DriverDao driverDao;
        /// <summary>
        /// Copied from SelectedPerson in the constructor and used as the key for loading
        /// identifications and deleting the member.
        /// </summary>
        long? personId;

        #region properties
        /// <summary>
        /// Only identifications in one of these states, and with a CheckinId, are sent to the
        /// gateway for a fresh state in CheckCheckinStatus.
        /// </summary>
        static readonly List<CheckinState> unresolvedStates = new List<CheckinState>
        {
            CheckinState.PENDING,
            CheckinState.UNCERTAIN,
            CheckinState.UNKWOWN,
        };

        string person;
        public string Person
        {
            get { return person; }
            set { SetProperty(ref person, value); }
        }

        PersonModel selectedPerson;
        public PersonModel SelectedPerson
        {
            get { return selectedPerson; }
            set { SetProperty(ref selectedPerson, value); }
        }

        public ObservableCollection<TimeLineListGroupHeader> Registrations { get; set; }

        bool canDelete;
        public bool CanDelete
        {
            get { return canDelete; }
            set { SetProperty(ref canDelete, value); }
        }

        bool canEditDriverStatus;
        public bool CanEditDriverStatus
        {
            get { return canEditDriverStatus; }
            set { SetProperty(ref canEditDriverStatus, value); }
        }

        bool personView;
        public bool PersonView
        {
            get { return personView; }
            set { SetProperty(ref personView, value); }
        }

        bool canChangeDriver;
        public bool CanChangeDriver
        {
            get { return canChangeDriver; }
            set { SetProperty(ref canChangeDriver, value); }
        }

        bool isCurrentDriver;
        public bool IsCurrentDriver
        {
            get { return isCurrentDriver; }
            set { SetProperty(ref isCurrentDriver, value); }
        }
        #endregion

        #region commands
        public ICommand SetStatusCommand => new Command(async () => await OnSetStatus());
        public ICommand ChangeDriverCommand => new Command(async () => await SelectDriver());
        public ICommand DeleteMemberCommand => new Command(async () => await OnDeleteMember());
        public ICommand ShowCheckinDetailsCommand => new Command<TemplateStatusActivity>(async (item) => await RunIsBusyTaskAsync.Execute(async () => await OnShowCheckinDetails(item)));
        public ICommand LeaveVehicleCommand => new Command(async () => await LeaveVehicle());
        #endregion

        public MemberDeviceRegistrationViewModel()
        {
            session = App.ServiceProvider.GetRequiredService<ISessionService>();
            timeConfigService = App.ServiceProvider.GetRequiredService<ITimeConfigService>();
            gateway = App.ServiceProvider.GetRequiredService<IBralaVoService>();
            logService = App.ServiceProvider.GetRequiredService<ILogService>();
            mapper = App.ServiceProvider.GetRequiredService<Mapper>();
            Registrations = new ObservableCollection<TimeLineListGroupHeader>();
            timeIdentificationDao = new TimeIdentificationDao();
            teamMemberDao = new TeamMemberDao();
            driverDao = new DriverDao();
            // FirstOrDefault gives null when SelectedPersons is empty, and the next line reads
            // from it, so a person must be selected before this view model is built.
            SelectedPerson = session.SelectedPersons.FirstOrDefault();
            personId = SelectedPerson.PersonId;
            Person = SelectedPerson.Name;
            // CanDelete needs TIMECLOCK view and CanEditDriverStatus needs VEHICLE view, both
            // together with AllowChoosePersonFromList, so at most one of them is true.
            CanDelete = session.Login.AppView == TimeAppView.TIMECLOCK && timeConfigService.AllowChoosePersonFromList;
            CanEditDriverStatus = session.Login.AppView == TimeAppView.VEHICLE && timeConfigService.AllowChoosePersonFromList;
        }

        async Task LoadData()
        {
            IsBusy = true;
            // Cleared first so that each appearance rebuilds the list instead of adding to it.
            Registrations.Clear();
            var identifications = await timeIdentificationDao.SelectIdentifications(personId);
            List<long> checkinIds = new List<long>();
            if (identifications != null && identifications.Count > 0)
            {
                // Identifications are bucketed by the calendar date of their timestamp; readings
                // at 08:00 and 17:00 on the same day land in one list and so in one group.
                var tempStatuses = new Dictionary<DateTime, List<TemplateStatusActivity>>();
                foreach (var identification in identifications)
                {
                    // Ids are collected in the same pass as the grouping so the status check can
                    // run once for all of them.
                    if (identification.CheckinId.HasValue && unresolvedStates.Contains(identification.CheckinState))
                    {
                        checkinIds.Add(identification.CheckinId.Value);
                    }

                    TemplateStatusActivity temp = mapper.MapThis(identification).To<TemplateStatusActivity>();
                    if (tempStatuses.ContainsKey(identification.IdentificationTimestamp.Date))
                    {
                        tempStatuses[identification.IdentificationTimestamp.Date].Add(temp);
                    }
                    else
                    {
                        tempStatuses.Add(identification.IdentificationTimestamp.Date, new List<TemplateStatusActivity> { temp });
                    }
                }

                // Both dates are taken once; if today is the 10th, a group keyed on the 9th is
                // titled with the yesterday string and one keyed on the 8th with FormatDate.
                DateTime today = DateTime.Now.Date;
                DateTime yesterday = DateTime.Now.AddDays(-1).Date;

                // The groups are added on the main thread because Registrations is bound to the
                // UI; BeginInvokeOnMainThread queues the work without waiting, so the lines after
                // this block can run before the groups exist.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    foreach (var registration in tempStatuses)
                    {
                        TimeLineListGroupHeader tempGroup = new TimeLineListGroupHeader
                        {
                            GroupTitle = registration.Key == today ? Resources.Strings.today :
                                         registration.Key == yesterday ? Resources.Strings.yesterday : registration.Key.FormatDate()
                        };
                        registration.Value.ForEach(item =>
                        {
                            tempGroup.Add(item);
                        });
                        Registrations.Add(tempGroup);
                    }

                });
            }
            IsBusy = false;
            // The status check is discarded rather than awaited, so OnAppearing carries on without
            // waiting for the gateway.
            _ = CheckCheckinStatus(checkinIds);
        }

        async Task OnSetStatus()
        {
            IsBusy = true;
            await Shell.Current.GoToAsync("SetStatusView");
            IsBusy = false;
        }

        async Task OnDeleteMember()
        {
            IsBusy = true;
            // The delete steps are only wrapped here and handed to the confirmation popup, which
            // decides whether they run: the database member row, then the session team entry, then
            // the person's identifications, then back to the root page.
            Action deleteAction = async () =>
            {
                var member = await teamMemberDao.SelectSpecificMember(personId);
                if (member is not null)
                {
                    await teamMemberDao.Delete(member);
                }

                // Only the first session entry with this PersonId is removed.
                var removeMember = session.TeamMembers.FirstOrDefault(x => x.PersonId.HasValue && x.PersonId == personId);

                if (removeMember is not null)
                {
                    session.TeamMembers.Remove(removeMember);
                }

                await timeIdentificationDao.DeleteIdentifications(personId);
                await Shell.Current.Navigation.PopToRootAsync();
            };

            await PopupNavigation.Instance.PushAsync(new RemoveMemberConfirmationPopup(deleteAction));
            // IsBusy is cleared once the popup is shown, not after the delete itself.
            IsBusy = false;
        }

        public async void OnAppearing()
        {
            await LoadData();

            // mode is 1 only in TIMECLOCK view, so PersonView is true there and false in every
            // other view.
            int mode = session.Login.AppView != TimeAppView.TIMECLOCK ? 0 : 1;
            PersonView = mode == 1 ? true : false;

            if (PersonView == false)
            {
                // A person can be made driver only if allowed to drive and neither holding a
                // passenger badge nor marked as never driving.
                CanChangeDriver = SelectedPerson is not null && SelectedPerson.CanBeDriver && !SelectedPerson.PassengerBadge && !SelectedPerson.NeverDriver;
                IsCurrentDriver = SelectedPerson is not null && SelectedPerson.IsDriver;
                // RelatedUnit must have a value in this branch; the true argument is the filter
                // flag that SelectDriver passes by name.
                var drivers = await driverDao.SelectDrivers(session.Login.RelatedUnit.Value, true);
                var selectedPersonIsDriver = drivers.FirstOrDefault(x => x.PersonId == selectedPerson.PersonId);

                // If the person is missing from the filtered driver list, the page closes itself.
                if (selectedPersonIsDriver is null)
                {
                    await Shell.Current.Navigation.PopAsync();
                }
            }
        }

        public void OnDisappearing()
        {
        }

        async Task LeaveVehicle()
        {
            IsBusy = true;
            await Shell.Current.GoToAsync("LeaveVehicleView");
            IsBusy = false;
        }

        async Task SelectDriver()
        {
            IsBusy = true;

            // This local DriverDao hides the field of the same name for the rest of the method.
            DriverDao driverDao = new DriverDao();
            var drivers = await driverDao.SelectDrivers(session.Login.RelatedUnit.Value, filter: true);

            if (drivers is not null)
            {
                // When no GPS location is available, the request is sent with a null Coordinate.
                var gpsLocation = await App.ServiceProvider.GetRequiredService<ILocationService>().GetGpsLocationAsync();

                var checkinResult = await gateway.PostChangeDriver(new PersonDriverRequest()
                {
                    Person = new PersonIdentificationMo { Person = this.SelectedPerson.PersonId },
                    Unit = this.session.Login.RelatedUnit.Value,
                    Coordinate = gpsLocation is null ? null : new Coordinate()
                    {
                        Latitude = gpsLocation.Latitude,
                        Longitude = gpsLocation.Longitude
                    }
                });

                // On success each local driver loses its flag, and the selected person's row is
                // then flagged, in the same iteration. Example: with A as driver and B selected, A
                // is updated to false and B to true, and B stays driver even if B already was.
                if (checkinResult.response.Success)
                {
                    foreach (var driver in drivers)
                    {
                        if (driver.IsDriver)
                        {
                            driver.IsDriver = false;
                            await driverDao.Update(driver);
                        }

                        if (driver.PersonId == SelectedPerson.PersonId.Value)
                        {
                            driver.IsDriver = true;
                            await driverDao.Update(driver);
                        }
                    }

                    // Session copies are reset as well, including IsSelected and PassengerBadge,
                    // so the in-memory list matches the database.
                    session.DriverList.ForEach(x =>
                    {
                        x.IsDriver = false;
                        x.IsSelected = false;
                        x.PassengerBadge = false;
                    });

                    // The selected person must be in session.DriverList, because the
                    // FirstOrDefault result is used directly.
                    session.DriverList.FirstOrDefault(x => x.PersonId == SelectedPerson.PersonId).IsDriver = true;

                    // The selection is cleared before leaving, so the next page starts with no
                    // chosen person.
                    session.SelectedPersons.Clear();
                    await Shell.Current.Navigation.PopAsync();
                }
                else
                {
                    // If the server reports a person without a status, every local driver flag is
                    // cleared and the page stays open.
                    if (checkinResult.response?.Content != null 
                        && checkinResult.response.Content.Contains(ReasonPhrase.ERROR_PERSON_WITHOUT_STATUS.ToString()))
                    {
                        foreach (var driver in drivers)
                        {
                            if (driver.IsDriver)
                            {
                                driver.IsDriver = false;
                                await driverDao.Update(driver);
                            }
                        }

                        session.DriverList.ForEach(x =>
                        {
                            x.IsDriver = false;
                            x.IsSelected = false;
                            x.PassengerBadge = false;
                        });

                        session.SelectedPersons.Clear();
                    }
                    else if (TimeAppView.VEHICLE.Equals(session.Login.AppView) 
                        && checkinResult.response?.Content != null 
                        && checkinResult.response.Content.Contains(ReasonPhrase.WRONG_ASSOCIATION.ToString()))
                    {
                        // A wrong association is handled only in vehicle view: the unit is logged,
                        // navigation returns to the root and opens vehicle selection filtered by
                        // app token, and a popup explains the problem.
                        logService.LogError(new Exception("Wrong unit association"), new Dictionary<string, string>() {
                            { "VALUE", session.Login.RelatedUnit.ToString() }
                        });

                        await Shell.Current.Navigation.PopToRootAsync();
                        await Shell.Current.GoToAsync($"SelectVehicleView?{nameof(RouteParameter.QPFilterAppToken)}={true}");
                        await PopupNavigation.Instance.PushAsync(new WrongUnitAssociation());
                    }
                    else
                    {
                        // Any other failure shows an error view whose retry runs this whole method
                        // again, including the driver query and the GPS lookup.
                        await SaveFailedErrorView.Show(async () => { await SelectDriver(); });
                    }
                }
            }

            IsBusy = false;
        }

        async Task CheckCheckinStatus(List<long> checkinIds)
        {
            // Nothing is queried when there are no unresolved ids or the session lacks check-in
            // permission.
            if (checkinIds != null && checkinIds.Count > 0 && session.CheckinPermission)
            {
                var result = await gateway.GetTimeCheckinState(new TimeCheckinStateRequest()
                {
                    CheckinIds = checkinIds
                });

                if (result.response.Success)
                {
                    if (result.checkinState?.CheckinStates != null)
                    {
                        // For each returned state, only the first group with a matching row is
                        // updated and persisted; the break stops the search, so rows with the same
                        // CheckinId in later groups keep their old status.
                        foreach (var item in result.checkinState.CheckinStates)
                        {
                            foreach (var registration in Registrations)
                            {
                                var temp = registration.Where(x => x.CheckinId == item.CheckinItemId).ToList();
                                if (temp != null && temp.Count > 0)
                                {
                                    temp.ForEach(x =>
                                    {
                                        x.CheckinStatus = item.CheckinState;
                                    });
                                    // The database is written only when a matching row is on
                                    // screen, so a state for an id not found in Registrations is
                                    // not stored.
                                    await timeIdentificationDao.UpdateCheckinState(item.CheckinItemId, item.CheckinState);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Details can be shown only with check-in permission and a CheckinId on the tapped row;
        /// a failed call offers a retry.
        /// </summary>
        async Task OnShowCheckinDetails(TemplateStatusActivity item)
        {
            if (session.CheckinPermission && item.CheckinId.HasValue)
            {
                var result = await gateway.GetTimeCheckinDetails(item.CheckinId.Value);

                if (result.response.Success)
                {
                    // The site and state from the response are mapped into a TemplateCheckin that
                    // the details popup shows.
                    TemplateCheckin checkin = new TemplateCheckin()
                    {
                        CheckinSite = mapper.MapThis(result.result.CheckinSite).To<TemplateCheckinSite>(),
                        CheckinState = mapper.MapThis(result.result.CheckinState).To<TemplateCheckinStateMo>()
                    };

                    await PopupNavigation.Instance.PushAsync(new CheckinDetailsView(checkin));
                }
                else
                {
                    await DataErrorView.Show(async () => { await OnShowCheckinDetails(item); });
                }
            }
        }
    }
}
