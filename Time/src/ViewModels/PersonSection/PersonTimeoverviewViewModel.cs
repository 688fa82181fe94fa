/*
 * Shows one person's time records for a single day, fetching status history from the gateway and
 * turning it into timeline entries with durations, per-status totals, or a list of check-ins. The
 * constructor picks the person, either the session user when flagged selected or the first
 * selected person, and reads the permission flags. OnAppearing loads the day's statuses and sets
 * the vehicle or team options. Changing SelectedDate through the picker or the day-step commands
 * reloads the statuses, and also the check-ins when that tab is active. Lists bound to the page
 * are built off the UI thread and swapped in on the main thread; for today the newest status is
 * also written back to the local database and the shared session objects.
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
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Time.Database.Daos;
using Time.Database.Tables;
using Time.Helpers;
using Time.Models;
using Time.Resources;
using Time.Services.Configuration;
using Time.Services.Location;
using Time.Services.Session;
using Time.Utils;
using Time.Views.Popups;
using Time.Views.StatusSelection;
using Time.Views.VehicleSection;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Time.ViewModels.PersonSection
{
    /// <summary>
    /// Page view model; the page calls OnAppearing and OnDisappearing through IPageAppearing, and
    /// most actions either reload data for SelectedDate or navigate to other pages after adjusting
    /// shared session state.
    /// </summary>
    public class PersonTimeoverviewViewModel : BaseViewModel, IPageAppearing
    {
        /// <summary>
        /// Fixed list of three check-in states, shared by all instances.
        /// </summary>
        private static readonly List<CheckinState> unresolvedStates = new List<CheckinState>
        {
            CheckinState.UNKWOWN,
            CheckinState.PENDING,
            CheckinState.UNCERTAIN
        };

        /// <summary>
        /// Shared session state: user, selected persons, team members, driver list, login view and
        /// check-in info; this class both reads and writes it.
        /// </summary>
        private readonly ISessionService session;
        /// <summary>
        /// Remote service; each call returns a pair whose Item1 carries Success (and error Content)
        /// and whose Item2 carries the payload.
        /// </summary>
        private readonly IBralaVoService gateway;
        private readonly ILogService logService;
        private readonly ITimeConfigService timeConfigService;
        /// <summary>
        /// Local database access objects are created directly here, not taken from the service
        /// provider like the services above.
        /// </summary>
        private readonly TimeIdentificationDao timeIdentificationDao;
        private readonly TeamMemberDao teamMemberDao;
        private readonly DriverDao driverDao;
        private readonly Mapper mapper;

        private bool disableAddDate;
        private DateTime selectedDate;
        private DateTime maxDate;
        private string dateTitle;
        private bool youTabActive;
        private bool teamTabActive;
        private bool timelineSelected;
        private bool totalTodaySelected;
        private bool checkinSelected;
        private Color statusColor;
        /// <summary>
        /// Copied from SelectedPerson in the constructor and not reassigned afterwards; requests
        /// use personId.Value, so it must hold a value.
        /// </summary>
        private long? personId;
        private string person;
        private PersonModel selectedPerson;
        private bool canDelete;
        private bool canEditDriverStatus;
        private bool personView;
        private bool showTeamOptions;
        private bool showVehicleOptions;
        private bool canChangeDriver;
        private bool isCurrentDriver;
        private bool hasCheckin;
        private bool isEditAllowed;
        /// <summary>
        /// Set once in the constructor: true only when a session user exists and is flagged
        /// selected at that moment. It picks which edit permission applies and whether the user
        /// flag is set again before navigating away.
        /// </summary>
        private bool isPersonUser;

        /// <summary>
        /// True while SelectedDate is today; AddDate checks it so the date cannot move past today.
        /// </summary>
        public bool DisableAddDate
        {
            get => disableAddDate;
            set => SetProperty(ref disableAddDate, value);
        }

        /// <summary>
        /// Setting a new date starts a reload for it; assigning the same value returns early and
        /// reloads nothing.
        /// </summary>
        public DateTime SelectedDate
        {
            get => selectedDate;
            set
            {
                if (value == selectedDate) return;

                SetProperty(ref selectedDate, value);

                // The reload runs on a background task, which is why the list updates inside it
                // are posted to the main thread.
                _ = Task.Run(async () => { await OnSelectedDate(SelectedDate); });
            }
        }

        /// <summary>
        /// Set to today in the constructor and not changed elsewhere in this class.
        /// </summary>
        public DateTime MaxDate
        {
            get => maxDate;
            set => SetProperty(ref maxDate, value);
        }

        /// <summary>
        /// Filled by OnSelectedDate with the localized word for today or a formatted day.
        /// </summary>
        public string DateTitle
        {
            get => dateTitle;
            set => SetProperty(ref dateTitle, value);
        }

        public bool YouTabActive
        {
            get => youTabActive;
            set => SetProperty(ref youTabActive, value);
        }

        public bool TeamTabActive
        {
            get => teamTabActive;
            set => SetProperty(ref teamTabActive, value);
        }

        /// <summary>
        /// TimelineSelected, TotalTodaySelected and CheckinSelected act as one tab choice: each
        /// selection handler sets exactly one of them to true.
        /// </summary>
        public bool TimelineSelected
        {
            get => timelineSelected;
            set => SetProperty(ref timelineSelected, value);
        }

        public bool TotalTodaySelected
        {
            get => totalTodaySelected;
            set => SetProperty(ref totalTodaySelected, value);
        }

        public bool CheckinSelected
        {
            get => checkinSelected;
            set => SetProperty(ref checkinSelected, value);
        }

        /// <summary>
        /// Groups of timeline entries that CheckCheckinStatus searches for matching check-in ids.
        /// </summary>
        public ObservableCollection<TimeLineListGroupHeader> StatusList { get; set; } = new ObservableCollection<TimeLineListGroupHeader>();
        /// <summary>
        /// Per-status totals for the selected date, one entry per status id, rebuilt by
        /// OnTotalTodaySelected from SelectedDateList.
        /// </summary>
        public ObservableRangeCollection<TemplateStatusActivity> TodayList { get; set; }
        /// <summary>
        /// Timeline entries for SelectedDate in the order received (treated as newest first), plus
        /// one appended entry for a status carried over from an earlier day.
        /// </summary>
        public ObservableRangeCollection<TemplateStatusActivity> SelectedDateList { get; set; }
        public ObservableCollection<TemplateCheckin> Checkins { get; set; }
        /// <summary>
        /// Latest status that began before SelectedDate; reset at the start of every GetStatusList
        /// so a previous day's carry-over does not leak into the next load.
        /// </summary>
        private TemplateStatusActivity LastPreviousDayStatus { get; set; }

        public Color StatusColor
        {
            get => statusColor;
            set => SetProperty(ref statusColor, value);
        }

        public string Person
        {
            get => person;
            set => SetProperty(ref person, value);
        }

        public PersonModel SelectedPerson
        {
            get => selectedPerson;
            set => SetProperty(ref selectedPerson, value);
        }

        public bool CanDelete
        {
            get => canDelete;
            set => SetProperty(ref canDelete, value);
        }

        public bool CanEditDriverStatus
        {
            get => canEditDriverStatus;
            set => SetProperty(ref canEditDriverStatus, value);
        }

        public bool PersonView
        {
            get => personView;
            set => SetProperty(ref personView, value);
        }

        public bool ShowTeamOptions
        {
            get => showTeamOptions;
            set => SetProperty(ref showTeamOptions, value);
        }

        public bool ShowVehicleOptions
        {
            get => showVehicleOptions;
            set => SetProperty(ref showVehicleOptions, value);
        }

        public bool CanChangeDriver
        {
            get => canChangeDriver;
            set => SetProperty(ref canChangeDriver, value);
        }

        public bool IsCurrentDriver
        {
            get => isCurrentDriver;
            set => SetProperty(ref isCurrentDriver, value);
        }

        public bool HasCheckin
        {
            get => hasCheckin;
            set => SetProperty(ref hasCheckin, value);
        }

        public bool IsEditAllowed
        {
            get => isEditAllowed;
            set => SetProperty(ref isEditAllowed, value);
        }
        #region Commands

        /// <summary>
        /// Each command property builds a new Command each time it is read; the async ones are
        /// awaited inside the lambda.
        /// </summary>
        public ICommand TimelineSelectedCommand => new Command(() => { OnTimelineSelected(); });

        public ICommand TotalTodaySelectedCommand => new Command(() => { OnTotalTodaySelected(); });

        /// <summary>
        /// These three wrap their work in RunIsBusyTaskAsync.Execute rather than setting IsBusy
        /// themselves.
        /// </summary>
        public ICommand CheckinSelectedCommand => new Command(async () => await RunIsBusyTaskAsync.Execute(async () => await OnCheckinSelected()));

        public ICommand ShowCheckinDetailsCommand => new Command<TemplateCheckin>(async item => await RunIsBusyTaskAsync.Execute(async () => await OnShowCheckinDetails(item)));

        public ICommand EditStatusCommand => new Command<TemplateStatusActivity>(async item => await RunIsBusyTaskAsync.Execute(async () => await OnEditStatusCommand(item)));

        public ICommand OpenDatePickerCommand => new Command<object>(OpenDatePicker);

        public ICommand AddDateCommand => new Command(AddDate);

        public ICommand SubtractDateCommand => new Command(SubtractDate);

        public ICommand AddStatusCommand => new Command(async () => await OnAddStatusCommand());

        public ICommand SetStatusCommand => new Command(async () => await OnSetStatus());

        public ICommand ChangeDriverCommand => new Command(async () => await SelectDriver());

        public ICommand DeleteMemberCommand => new Command(async () => await OnDeleteMember());

        public ICommand LeaveVehicleCommand => new Command(async () => await LeaveVehicle());

        #endregion
        
        /// <summary>
        /// Resolves services from App.ServiceProvider and sets the initial state. SelectedPerson
        /// comes from FirstOrDefault and is then dereferenced, so either the session user must be
        /// selected or at least one person must be in session.SelectedPersons.
        /// </summary>
        public PersonTimeoverviewViewModel()
        {
            session = App.ServiceProvider.GetRequiredService<ISessionService>();
            gateway = App.ServiceProvider.GetRequiredService<IBralaVoService>();
            mapper = App.ServiceProvider.GetRequiredService<Mapper>();
            logService = App.ServiceProvider.GetRequiredService<ILogService>();
            timeConfigService = App.ServiceProvider.GetRequiredService<ITimeConfigService>();
            timeIdentificationDao = new TimeIdentificationDao();
            teamMemberDao = new TeamMemberDao();
            driverDao = new DriverDao();

            TimelineSelected = true;
            TotalTodaySelected = false;
            CheckinSelected = false;
            // Backing fields are assigned directly so the SelectedDate setter does not start a
            // reload during construction.
            selectedDate = DateTime.Today;
            maxDate = DateTime.Today;
            dateTitle = Strings.today;
            DisableAddDate = true;
            TodayList = new ObservableRangeCollection<TemplateStatusActivity>();
            SelectedDateList = new ObservableRangeCollection<TemplateStatusActivity>();
            Checkins = new ObservableCollection<TemplateCheckin>();
            isPersonUser = session.User != null && session.User.IsSelected;
            SelectedPerson = isPersonUser ? session.User : session.SelectedPersons.FirstOrDefault();

            personId = SelectedPerson.PersonId;
            Person = SelectedPerson.Name;
            HasCheckin = session.CheckinPermission;
            // Deleting is offered only in the PERSONAL view, driver editing only in the VEHICLE
            // view, and both also require AllowChoosePersonFromList.
            CanDelete = session.Login.AppView == TimeAppView.PERSONAL && timeConfigService.AllowChoosePersonFromList;
            CanEditDriverStatus = session.Login.AppView == TimeAppView.VEHICLE && timeConfigService.AllowChoosePersonFromList;
            // Editing needs AllowChoosePersonFromList plus the own-records permission when viewing
            // the session user, or the other-records permission when viewing someone else.
            IsEditAllowed = timeConfigService.AllowChoosePersonFromList && (isPersonUser ? timeConfigService.AllowEditOwnIdentifications : timeConfigService.AllowEditOtherIdentifications);
        }

        /// <summary>
        ///     Add current or specific status
        /// </summary>
        private async Task OnAddStatusCommand()
        {
            // OnAppearing clears this flag, so it is set again before leaving for the status page.
            if (isPersonUser)
            {
                session.User.IsSelected = true;
            }
            // Passes the add-status flag and SelectedDate in the query string; the date is written
            // with the current culture's DateTime formatting.
            await Shell.Current.GoToAsync($"{nameof(SetStatusView)}?QPAddStatus={true}&QPAddStatusDateTime={SelectedDate}");
        }

        private void OnTimelineSelected()
        {
            TotalTodaySelected = false;
            CheckinSelected = false;
            TimelineSelected = true;
        }

        /// <summary>
        /// Builds per-status totals by summing DurationDiff for entries sharing a StatusId; the
        /// first entry met for a status (the newest, given the list order) supplies Id, color,
        /// project, start time and site. Example: A 1h, B 30m, A 2h yields A 3h and B 30m.
        /// </summary>
        private void OnTotalTodaySelected()
        {
            TotalTodaySelected = true;
            CheckinSelected = false;
            TimelineSelected = false;

            IsBusy = true;

            var tempTodayList = new Dictionary<long?, TemplateStatusActivity>();

            for (int i = 0; i < SelectedDateList.Count; i++)
            {
                var diff = SelectedDateList[i].DurationDiff;
                // Entries without a status id all share key -1 and appear as a single "no status"
                // row.
                var key = SelectedDateList[i].StatusId.HasValue ? SelectedDateList[i].StatusId.Value : -1;
                if (tempTodayList.ContainsKey(key))
                {
                    // Adds to the running total and regenerates the display text from the new sum.
                    diff += tempTodayList[key].DurationDiff;
                    tempTodayList[key].DurationDiff = diff;
                    tempTodayList[key].Duration = FormatHelpers.FormatTimespan(diff);
                }
                else
                {
                    var time = FormatHelpers.FormatTimespan(diff);
                    tempTodayList.Add(key, new TemplateStatusActivity
                    {
                        Id = SelectedDateList[i].Id,
                        StatusId = key,
                        StatusDescription = key == -1 ? Strings.noAdvStatus : SelectedDateList[i].StatusDescription,
                        StatusColor = SelectedDateList[i].StatusColor,
                        Project = SelectedDateList[i].Project,
                        StartTime = SelectedDateList[i].StartTime,
                        Duration = time,
                        DurationDiff = diff,
                        Site = SelectedDateList[i].Site
                    });
                }
            }

            // TodayList is bound to the UI, so it is cleared and refilled on the main thread.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                TodayList.Clear();
                TodayList.AddRange(tempTodayList.Values, NotifyCollectionChangedAction.Add);
            });
            IsBusy = false;
        }

        /// <summary>
        /// Switches to the check-in tab and then loads check-ins for SelectedDate.
        /// </summary>
        private async Task OnCheckinSelected()
        {
            TotalTodaySelected = false;
            TimelineSelected = false;
            CheckinSelected = true;

            await LoadCheckins();
        }

        /// <summary>
        /// Fetches check-ins for personId on SelectedDate, saves each returned state to the local
        /// database, and clears session.LastSync when the data disagrees with the session's
        /// recorded check-in state. IsBusy is reset in finally even if a call throws.
        /// </summary>
        private async Task LoadCheckins()
        {
            try
            {
                IsBusy = true;

                // Empty the checkin list
                MainThread.BeginInvokeOnMainThread(()=> Checkins.Clear());

                // Get Checkins
                var relatedCheckins = await gateway.PostTimeCheckinsPerson(new TimeCheckinPersonRequest
                {
                    Person = personId.Value,
                    Timestamp = SelectedDate
                });

                // On failure the error view is shown with a retry callback that runs this method
                // again.
                if (relatedCheckins.Item1.Success)
                {
                    // Zero check-ins leaves the list empty and the session untouched.
                    if (relatedCheckins.Item2.Count > 0)
                    {
                        var tempItems = new List<TemplateCheckin>();
                        foreach (var item in relatedCheckins.Item2)
                        {
                            tempItems.Add(new TemplateCheckin
                            {
                                CheckinSite = mapper.MapThis(item.CheckinSite).To<TemplateCheckinSite>(),
                                CheckinState = mapper.MapThis(item.CheckinState).To<TemplateCheckinStateMo>()
                            });

                            // States are written to the local database one by one, in response
                            // order.
                            await timeIdentificationDao.UpdateCheckinState(item.CheckinState.CheckinItemId, item.CheckinState.CheckinState);

                            // Clears LastSync when the session's last check-in is in this response
                            // with a different state.
                            if (session.CurrentCheckinState != null && session.CurrentCheckinState.LastCheckinId != null && session.CurrentCheckinState.LastCheckinId.Equals(item.CheckinState.CheckinItemId) && !session.CurrentCheckinState.LastCheckinState.Equals(item.CheckinState.CheckinState))
                            {
                                session.LastSync = null;
                            }
                        }

                        if (session.CurrentCheckinState != null)
                        {
                            // A count differing from the session's recorded total also clears
                            // LastSync.
                            if (relatedCheckins.Item2.Count != session.CurrentCheckinState.TotalCheckins)
                            {
                                session.LastSync = null;
                            }
                        }

                        // Items are added on the main thread only after all database updates have
                        // finished.
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            foreach (var item in tempItems)
                            {
                                Checkins.Add(item);
                            }
                        });
                    }
                }
                else
                {
                    await DataErrorView.Show(async () => await LoadCheckins());
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Gives the end time of the newest entry: now when it started today, otherwise the last
        /// tick of its own day. Example: start today 08:00 with the time now 10:30 gives 2h30m;
        /// start at 14:00 on an earlier day ends at 23:59:59.9999999 of that day.
        /// </summary>
        private DateTime GetFirstItemStopDate(DateTime startTime)
        {
            var startDateTime = startTime.Date;
            if (startDateTime.Equals(DateTime.Now.Date))
            {
                return DateTime.Now;
            }
            else
            {
                return startTime.Date.AddDays(1).AddTicks(-1);
            }
        }

        /// <summary>
        /// Opens the check-in details as a popup over the page.
        /// </summary>
        private async Task OnShowCheckinDetails(TemplateCheckin item)
        {
            await PopupNavigation.Instance.PushAsync(new CheckinDetailsView(item));
        }
        #region Intefaces

        /// <summary>
        /// Async void entry point called by the page. Clears the user flag set before navigating
        /// away, loads the day's statuses, then sets options for the current app view.
        /// </summary>
        public async void OnAppearing()
        {
            IsBusy = true;

            if (isPersonUser)
            {
                session.User.IsSelected = false;
            }

            await GetStatusList();

            // PERSONAL view shows team options only when viewing someone other than the session
            // user; any other view shows vehicle options.
            PersonView = session.Login.AppView == TimeAppView.PERSONAL;

            if (!PersonView)
            {
                ShowTeamOptions = false;
                ShowVehicleOptions = true;
                // Changing driver needs CanBeDriver, no passenger badge and not NeverDriver.
                CanChangeDriver = SelectedPerson != null && SelectedPerson.CanBeDriver && !SelectedPerson.PassengerBadge && !SelectedPerson.NeverDriver;
                IsCurrentDriver = SelectedPerson != null && SelectedPerson.IsDriver;
                // When the selected person is no longer among the unit's locally stored drivers,
                // the page is closed. Requires session.Login.RelatedUnit to have a value.
                var currentDriver = (await driverDao.SelectDrivers(session.Login.RelatedUnit.Value, true)).FirstOrDefault(x => x.PersonId == selectedPerson.PersonId);
                if (currentDriver == null)
                {
                    await Shell.Current.Navigation.PopAsync();
                }
            }
            else
            {
                ShowVehicleOptions = false;
                ShowTeamOptions = PersonView && !isPersonUser;
            }
            IsBusy = false;
        }

        /// <summary>
        /// Requests status history from midnight of SelectedDate to its last tick. Entries before
        /// SelectedDate only keep the latest one as a carry-over; each entry on the day gets a
        /// duration ending at the start of the next-newer entry, or at GetFirstItemStopDate for the
        /// newest.
        /// </summary>
        private async Task GetStatusList()
        {
            IsBusy = true;

            MainThread.BeginInvokeOnMainThread(() => SelectedDateList.Clear());

            LastPreviousDayStatus = null;

            // Stop is the last tick of the selected day, so the range covers exactly that calendar
            // day.
            var relatedTimeStatusResult = await gateway.GetTimeStatusHistory(personId.Value, new StatusHistoryRequest
            {
                Start = SelectedDate,
                Stop = SelectedDate.AddDays(1).AddTicks(-1)
            });

            if (relatedTimeStatusResult.Item1.Success)
            {
                // A successful call with no payload leaves the list cleared.
                if (relatedTimeStatusResult.Item2 != null)
                {
                    var tempStatuses = new List<TemplateStatusActivity>();
                    for (int i = 0; i < relatedTimeStatusResult.Item2.Count; i++)
                    {
                        var item = mapper.MapThis(relatedTimeStatusResult.Item2[i]).To<TemplateStatusActivity>();

                        if (relatedTimeStatusResult.Item2[i].IdentificationTimestamp < SelectedDate)
                        {
                            if (LastPreviousDayStatus == null || LastPreviousDayStatus.StartTime < item.StartTime)
                            {
                                LastPreviousDayStatus = item;
                            }
                        }
                        else
                        {
                            // Example for today at 15:00 with entries C 14:00 and B 09:00: C lasts
                            // 1h (until now), B lasts 5h (until C's timestamp).
                            var itemStopDate = i == 0 ? GetFirstItemStopDate(item.StartTime) : relatedTimeStatusResult.Item2[i - 1].IdentificationTimestamp;
                            var duration = itemStopDate - item.StartTime;
                            var time = FormatHelpers.FormatTimespan(duration);
                            item.DurationDiff = duration;
                            item.Duration = time;
                            tempStatuses.Add(item);
                        }
                    }
                    // The carry-over entry covers midnight to the oldest entry of the day, or the
                    // whole day (up to now for today) when the day has none. Continuing the
                    // example with a status from the previous evening: midnight to 09:00 gives 9h.
                    if (LastPreviousDayStatus != null)
                    {
                        var duration = (tempStatuses.Count > 0 ? tempStatuses.Last().StartTime : GetFirstItemStopDate(SelectedDate)) - SelectedDate;
                        var time = FormatHelpers.FormatTimespan(duration);
                        tempStatuses.Add(new TemplateStatusActivity
                        {
                            Id = LastPreviousDayStatus.Id,
                            StatusId = LastPreviousDayStatus.StatusId,
                            StatusDescription = LastPreviousDayStatus.StatusDescription,
                            StatusColor = LastPreviousDayStatus.StatusColor,
                            Project = LastPreviousDayStatus.Project,
                            StartTime = LastPreviousDayStatus.StartTime.Date,
                            Duration = time,
                            DurationDiff = duration,
                            Site = LastPreviousDayStatus.Site
                        });
                    }

                    // Swaps the list on the main thread and rebuilds the totals there when that
                    // tab is active, so totals follow the newly loaded entries.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        SelectedDateList.Clear();

                        SelectedDateList.AddRange(tempStatuses, NotifyCollectionChangedAction.Add);
                        if (TotalTodaySelected)
                        {
                            OnTotalTodaySelected();
                        }
                    });

                    // Only for today, and only with at least one entry: the newest entry is mapped
                    // and pushed to the local database and session.
                    if (selectedDate.Date.Equals(DateTime.Today.Date) && relatedTimeStatusResult.Item2.Count > 0)
                    {
                        var lastStatus = mapper.MapThis(relatedTimeStatusResult.Item2.First()).To<TimeIdentificationsModel>();
                        await UpdateLocalDatabaseAndSession(lastStatus);
                    }
                }
            }
            else
            {
                // On failure the error view offers a retry that reruns this method; IsBusy is
                // reset after the error view returns.
                await DataErrorView.Show(async () => await GetStatusList());
            }
            IsBusy = false;
        }

        /// <summary>
        /// Runs only with a non-empty id list and check-in permission. For each state returned by
        /// the gateway it walks every group of StatusList, sets CheckinStatus on entries whose
        /// CheckinId matches, and writes the state to the local database once per group where an
        /// entry was updated.
        /// </summary>
        private async Task CheckCheckinStatus(List<long> checkinIds)
        {
            if (checkinIds != null && checkinIds.Count > 0 && session.CheckinPermission)
            {
                var relatedState = await gateway.GetTimeCheckinState(new TimeCheckinStateRequest
                {
                    CheckinIds = checkinIds
                });

                if (relatedState.Item1.Success)
                {
                    if (relatedState.Item2 != null && relatedState.Item2.CheckinStates != null)
                    {
                        foreach (var item in relatedState.Item2.CheckinStates)
                        {
                            foreach (var elem in StatusList)
                            {
                                var selected = elem.Where(x => x.CheckinId == item.CheckinItemId).ToList();
                                if (selected != null)
                                {
                                    bool changed = false;
                                    foreach (var sub in selected)
                                    {
                                        if (!sub.Equals(item.CheckinState))
                                        {
                                            sub.CheckinStatus = item.CheckinState;
                                            changed = true;
                                        }
                                    }
                                    if (changed)
                                    {
                                        await timeIdentificationDao.UpdateCheckinState(item.CheckinItemId, item.CheckinState);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs only when IsEditAllowed. The entry is marked as editing and handed over through
        /// session.SelectedStatus before opening the details page.
        /// </summary>
        public async Task OnEditStatusCommand(TemplateStatusActivity item)
        {
            if (IsEditAllowed)
            {
                IsBusy = true;
                item.Editing = true;
                session.SelectedStatus = item;
                if (isPersonUser)
                {
                    session.User.IsSelected = true;
                }
                await Shell.Current.GoToAsync(nameof(SetStatusDetailsView));
                IsBusy = false;
            }
        }

        /// <summary>
        /// Required by IPageAppearing; nothing to do when the page disappears.
        /// </summary>
        public void OnDisappearing()
        {
        }
        #endregion
        #region Sections

        /// <summary>
        /// Clears session.SelectedStatus so the status page does not receive an entry left over
        /// from an earlier edit.
        /// </summary>
        private async Task OnSetStatus()
        {
            IsBusy = true;
            if (isPersonUser)
            {
                session.User.IsSelected = true;
            }
            session.SelectedStatus = null;
            await Shell.Current.GoToAsync(nameof(SetStatusView));
            IsBusy = false;
        }

        /// <summary>
        /// Wraps the removal in an action handed to the confirmation popup, so nothing is deleted
        /// unless the popup invokes it. IsBusy goes back to false once the popup is shown.
        /// </summary>
        private async Task OnDeleteMember()
        {
            IsBusy = true;

            Action deleteMethod = async () =>
            {
                // Removal order: local team member row, session team member, the person's local
                // identifications, then back to the root page.
                var teamMemeber = await teamMemberDao.SelectSpecificMember(personId);

                if (teamMemeber != null)
                {
                    await teamMemberDao.Delete(teamMemeber);
                }
                
                var sessionMember = session.TeamMembers.FirstOrDefault(x => x.PersonId != null && x.PersonId == personId);
                if (sessionMember != null)
                {
                    session.TeamMembers.Remove(sessionMember);
                }

                await timeIdentificationDao.DeleteIdentifications(personId);

                await Shell.Current.Navigation.PopToRootAsync();
            };
            await PopupNavigation.Instance.PushAsync(new RemoveMemberConfirmationPopup(deleteMethod));

            IsBusy = false;
        }

        /// <summary>
        /// Only navigates; IsBusy covers the navigation call.
        /// </summary>
        private async Task LeaveVehicle()
        {
            IsBusy = true;
            await Shell.Current.GoToAsync(nameof(LeaveVehicleView));
            IsBusy = false;
        }

        /// <summary>
        /// Asks the gateway to make SelectedPerson the unit's driver, attaching the GPS position
        /// when one is available. On success the local drivers and session.DriverList are updated
        /// to match and the page closes; specific error reasons are handled below, and any other
        /// failure offers a retry.
        /// </summary>
        private async Task SelectDriver()
        {
            IsBusy = true;   

            var driverDao = new DriverDao();
            var drivers = await driverDao.SelectDrivers(session.Login.RelatedUnit.Value, true);

            if (drivers != null)
            {
                // A null location sends no coordinate rather than failing the request.
                var currentLocation = await App.ServiceProvider.GetRequiredService<ILocationService>().GetGpsLocationAsync();

                var driverResult = await gateway.PostChangeDriver(new PersonDriverRequest
                {
                    Person = new PersonIdentificationMo
                    {
                        Person = SelectedPerson.PersonId
                    },
                    Unit = session.Login.RelatedUnit.Value,
                    Coordinate = currentLocation == null ? null : new Coordinate
                    {
                        Latitude = currentLocation.Latitude,
                        Longitude = currentLocation.Longitude
                    }
                });

                if (driverResult.Item1.Success)
                {
                    // Clears the flag on every current driver first, then sets it on the selected
                    // person, so exactly one stored driver ends marked; if the selected person was
                    // already driver, the row is updated twice.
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

                    // Every session driver loses the driver, selected and passenger-badge flags
                    // before the new driver is marked.
                    session.DriverList.ForEach(x =>
                    {
                        x.IsDriver = false;
                        x.IsSelected = false;
                        x.PassengerBadge = false;
                    });

                    // Requires the selected person to be present in session.DriverList.
                    session.DriverList.FirstOrDefault(x => x.PersonId != null && x.PersonId == SelectedPerson.PersonId).IsDriver = true;

                    session.SelectedPersons.Clear();
                    await Shell.Current.Navigation.PopAsync();
                }
                else
                {
                    // When the server reports the person has no status, all driver flags are
                    // cleared locally and in the session, and the page stays open.
                    if (driverResult.Item1?.Content != null && driverResult.Item1.Content.Contains(ReasonPhrase.ERROR_PERSON_WITHOUT_STATUS.ToString()))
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
                    else if (TimeAppView.VEHICLE.Equals(session.Login.AppView) && driverResult.Item1?.Content != null && driverResult.Item1.Content.Contains(ReasonPhrase.WRONG_ASSOCIATION.ToString()))
                    {
                        logService.LogError(new Exception("Wrong unit association"), new Dictionary<string, string> { { "VALUE", session.Login.RelatedUnit.ToString() } });
                        await Shell.Current.Navigation.PopToRootAsync();
                        await Shell.Current.GoToAsync($"{nameof(SelectVehicleView)}?QPFilterAppToken={true}");
                        await PopupNavigation.Instance.PushAsync(new WrongUnitAssociation());
                    }
                    else
                    {
                        await SaveFailedErrorView.Show(async () => await SelectDriver());
                    }
                }
            }
            IsBusy = false;
        }

        /// <summary>
        /// Sets the title (the word for today, or a weekday and day with a short month on iOS and a
        /// full month elsewhere) and enables stepping forward only for past days, then reloads
        /// statuses and, when that tab is active, check-ins.
        /// </summary>
        private async Task OnSelectedDate(DateTime date)
        {
            if (date == DateTime.Today)
            {
                DisableAddDate = true;
                DateTitle = Strings.today;
            }
            else
            {
                DisableAddDate = false;
                if (Device.RuntimePlatform == Device.iOS)
                {
                    DateTitle = date.ToString("ddd, MMM dd");
                }
                else
                {
                    DateTitle = date.ToString("ddd, MMMM dd");
                }
            }

            await RunIsBusyTaskAsync.Execute(async () =>
            {
                await GetStatusList();

                if (CheckinSelected)
                {
                    await LoadCheckins();
                }
            });
        }

        /// <summary>
        /// Expects the command parameter to be the DatePicker; focusing it opens the platform
        /// picker.
        /// </summary>
        private void OpenDatePicker(object obj)
        {
            ((DatePicker)obj).Focus();
        }

        /// <summary>
        /// Ignored while on today, so stepping forward stops at today.
        /// </summary>
        private async void AddDate()
        {
            if (!DisableAddDate)
            {
                SelectedDate = SelectedDate.AddDays(1);
                await Task.Run(async () => { await OnSelectedDate(SelectedDate); });
            }
        }

        /// <summary>
        /// Stepping back has no lower bound.
        /// </summary>
        private async void SubtractDate()
        {
            SelectedDate = SelectedDate.AddDays(-1);
            await Task.Run(async () => { await OnSelectedDate(SelectedDate); });
        }
        #endregion

        /// <summary>
        /// Copies the newest status into local storage and session objects for the current app
        /// view. PERSONAL updates either the session user or the matching team member (local row
        /// and session entry); VEHICLE updates the matching stored driver and session driver entry;
        /// TIMECLOCK changes nothing.
        /// </summary>
        private async Task UpdateLocalDatabaseAndSession(TimeIdentificationsModel item)
        {
            IsBusy = true;

            switch (session.Login.AppView)
            {
                case TimeAppView.PERSONAL:
                    List<TeamMemberModel> relatedTeamMembers = new List<TeamMemberModel>();
                    // Stored team members are read only when persons are selected; otherwise the
                    // lookup below finds nothing to update.
                    if (session.SelectedPersons.Count > 0)
                    {
                        relatedTeamMembers = await teamMemberDao.SelecTeamMembers(true);
                    }

                    if (item.PersonId != null)
                    {
                        if (session.User != null && session.User.PersonId == item.PersonId.Value)
                        {
                            session.User.Status = new StatusModel
                            {
                                StatusId = item.StatusId,
                                StatusDescription = item.StatusDescription,
                                Color = item.Color,
                                StatusStartTime = item.IdentificationTimestamp
                            };
                            session.User.Project = item.Code;
                            // Leaves the switch, so when the status belongs to the session user no
                            // team-member records are touched.
                            break;
                        }

                        var teamMemeber = relatedTeamMembers.FirstOrDefault(x => x.PersonId == item.PersonId.Value);
                        if (teamMemeber != null)
                        {
                            teamMemeber.StatusId = item.StatusId;
                            teamMemeber.StatusDescription = item.StatusDescription;
                            teamMemeber.StatusColor = item.Color;
                            teamMemeber.StatusStartTime = item.IdentificationTimestamp;
                            await teamMemberDao.Update(teamMemeber);
                        }

                        var sessionMember = session.TeamMembers.FirstOrDefault(d => d.PersonId != null && d.PersonId == item.PersonId.Value);
                        if (sessionMember != null)
                        {
                            sessionMember.Status = new StatusModel
                            {
                                StatusId = item.StatusId,
                                StatusDescription = item.StatusDescription,
                                Color = item.Color,
                                StatusStartTime = item.IdentificationTimestamp
                            };
                            sessionMember.Project = item.Code;
                        }
                    }
                    break;
                case TimeAppView.VEHICLE:
                    // Requires item.PersonId to have a value and session.Login.RelatedUnit to be
                    // set.
                    var driver = (await driverDao.SelectDrivers(session.Login.RelatedUnit.Value, true)).FirstOrDefault(d => d.PersonId == item.PersonId.Value);
                    if (driver != null)
                    {
                        driver.StatusId = item.StatusId;
                        driver.StatusDescription = item.StatusDescription;
                        driver.StatusColor = item.Color;
                        driver.StatusStartTime = item.IdentificationTimestamp;
                        await driverDao.Update(driver);
                    }

                    var driverList = session.DriverList.FirstOrDefault(d => d.PersonId == item.PersonId);
                    if (driverList != null)
                    {
                        driverList.Status = new StatusModel
                        {
                            StatusId = item.StatusId,
                            StatusDescription = item.StatusDescription,
                            Color = item.Color,
                            StatusStartTime = item.IdentificationTimestamp
                        };
                        driverList.Project = item.Code;
                    }
                    break;
                case TimeAppView.TIMECLOCK:
                    break;
            }

            IsBusy = false;
        }
    }
}
