/*
 * Runs the person home screen. It keeps the logged-in user and a list of team members, and tracks
 * who is selected on a You tab and a Team tab. It passes those selections to the status, overview
 * and check-in pages through the shared session service. On each appearance it subscribes to cloud
 * messages and NFC scans, syncs the current state from the gateway at most once every five
 * minutes, reloads the user and the team, replays any NFC value the app was opened with, and may
 * suggest a status. Session fields such as User, SelectedPersons, SelectedStatus and LastSync are
 * shared with other pages, so the order in which they are cleared and filled before each
 * navigation matters.
 */
using System;
using ZXing;
using System.IO;
using System.Net;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using DorvoRix.Utils;
using System.Threading;
using Time.Views.Popups;
using Time.ViewModels.Base;
using System.Collections.Generic;
using DorvoRix.Services.Internet;
using DorvoRix.Services.Logging;
using System.Collections.ObjectModel;
using DorvoRix.Services.Scanning;
using DorvoRix.Services.DevicePermission;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;

using Time.Models;
using Time.Utils;
using Time.Helpers;
using Time.Resources;
using Time.Database.Daos;
using Time.Database.Tables;
using Time.Services.Session;
using Time.Services.Configuration;
using Time.Services.Firebase;
using Time.Services.Database;
using Time.Services.Location;

using Xamarin.Essentials;
using Microsoft.Extensions.DependencyInjection;

namespace Time.ViewModels.PersonSection
{
    /// <summary>
    /// Property setters go through SetProperty so the view is notified. Long-running commands are
    /// wrapped in RunIsBusyTaskAsync. Gateway calls return a pair: Item1 carries the success flag,
    /// status code and content, and Item2 carries the payload.
    /// </summary>
    public class PersonHomeViewModel : ScanBaseViewModel
    {
        private readonly IBralaVoService gateway;
        private readonly ILogService logService;
        private readonly ISessionService session;
        private readonly ITimeConfigService timeConfig;

        private readonly IDataService dataService;
        private readonly ILocationService locationService;
        private readonly Mapper mapper;
        private readonly ICloudMessageService cloudMessage;

        /// <summary>
        /// A single delegate instance is kept so OnDisappearing can remove exactly the handler
        /// OnAppearing added. A fresh lambda at removal time would not match the subscribed one and
        /// would not unsubscribe.
        /// </summary>
        private readonly EventHandler<string> OnMessageReceived;

        private readonly TeamMemberDao teamMembersdao;
        private readonly TimeIdentificationDao timeIdentificationDao;
        private readonly LoginDao loginDao;

        /// <summary>
        /// Copied from config once, in the constructor. It gates the automatic status suggestion
        /// both after an NFC team scan and in SuggestStatus.
        /// </summary>
        private bool suggestStatus;
        private bool youTabActive;
        private bool teamTabActive;
        private PersonModel user;
        private string selectedVehicle;
        private string selectedVehicleCategory;
        private bool vehicleIsSelected;
        private string checkin;
        private CheckinState checkinState;
        private bool noCheckin;
        private bool hasCheckin;
        private bool enableSetStatus;
        private bool allowChoosePersonFromList;
        private bool isNFCScanning;
        private bool nfcSucces;
        private string scannedName;
        private int failedCheckins;
        private int remainingCheckins;
        private int countSelected;

        private bool selectedAll;
        private bool enableDelete;
        private bool canViewOwnIdentifications;

        /// <summary>
        /// Backs the pending two-second reset of the NFC indicators. HandleNfcScan cancels it at
        /// the start of each new scan, and ResetNfcWithDelay replaces it.
        /// </summary>
        private CancellationTokenSource cancelToken;

        public bool YouTabActive
        {
            get { return youTabActive; }
            set { SetProperty(ref youTabActive, value); }
        }

        public bool TeamTabActive
        {
            get { return teamTabActive; }
            set { SetProperty(ref teamTabActive, value); }
        }

        public PersonModel User
        {
            get { return user; }
            set { SetProperty(ref user, value); }
        }

        /// <summary>
        /// This is the view's copy of session.TeamMembers. LoadTeamMembers refills it with the same
        /// PersonModel instances the session holds, so selection flags set through either list are
        /// seen through both.
        /// </summary>
        public ObservableCollection<PersonModel> TeamMembers { get; set; }

        public string SelectedVehicle
        {
            get { return selectedVehicle; }
            set { SetProperty(ref selectedVehicle, value); }
        }

        public string SelectedVehicleCategory
        {
            get { return selectedVehicleCategory; }
            set { SetProperty(ref selectedVehicleCategory, value); }
        }

        public bool VehicleIsSelected
        {
            get { return vehicleIsSelected; }
            set { SetProperty(ref vehicleIsSelected, value); }
        }

        public string Checkin
        {
            get { return checkin; }
            set { SetProperty(ref checkin, value); }
        }

        public CheckinState CheckinState
        {
            get { return checkinState; }
            set { SetProperty(ref checkinState, value); }
        }

        public bool NoCheckin
        {
            get { return noCheckin; }
            set { SetProperty(ref noCheckin, value); }
        }

        public bool HasCheckin
        {
            get { return hasCheckin; }
            set { SetProperty(ref hasCheckin, value); }
        }

        public bool EnableSetStatus
        {
            get { return enableSetStatus; }
            set { SetProperty(ref enableSetStatus, value); }
        }

        public bool AllowChoosePersonFromList
        {
            get { return allowChoosePersonFromList; }
            set { SetProperty(ref allowChoosePersonFromList, value); }
        }

        public bool IsNFCScanning
        {
            get { return isNFCScanning; }
            set { SetProperty(ref isNFCScanning, value); }
        }

        public bool NFCSucces
        {
            get { return nfcSucces; }
            set { SetProperty(ref nfcSucces, value); }
        }

        public string ScannedName
        {
            get { return scannedName; }
            set { SetProperty(ref scannedName, value); }
        }

        public int FailedCheckins
        {
            get => failedCheckins;
            set => SetProperty(ref failedCheckins, value);
        }

        public int RemainingCheckins
        {
            get => remainingCheckins;
            set => SetProperty(ref remainingCheckins, value);
        }

        public int CountSelected
        {
            get => countSelected;
            set => SetProperty(ref countSelected, value);
        }

        public bool SelectedAll
        {
            get { return selectedAll; }
            set { SetProperty(ref selectedAll, value); }
        }

        public bool EnableDelete
        {
            get => enableDelete;
            set => SetProperty(ref enableDelete, value);
        }

        public bool CanViewOwnIdentifications
        {
            get { return canViewOwnIdentifications; }
            set { SetProperty(ref canViewOwnIdentifications, value); }
        }

        /// <summary>
        /// Each command is an expression-bodied getter, so a new Command object is created every
        /// time the property is read.
        /// </summary>
        public ICommand YouTabActiveCommand => new Command(() => OnYouTabActive());

        /// <summary>
        /// The tab button passes reset=true and clears all selections. NFC scans call
        /// OnTeamTabActive without reset, so existing selections survive a scan.
        /// </summary>
        public ICommand TeamTabActiveCommand => new Command(() => OnTeamTabActive(true));

        /// <summary>
        /// This command and several others run inside RunIsBusyTaskAsync. The overview, item,
        /// team-info and delete commands call their handlers directly, and some of those set IsBusy
        /// themselves.
        /// </summary>
        public ICommand AddPersonCommand => new Command(async () => await RunIsBusyTaskAsync.Execute(async () => await OnAddPerson()));

        public ICommand CheckinCommand => new Command(async () => await RunIsBusyTaskAsync.Execute(async () => await OnCheckin()));

        public ICommand EditVehicleCommand => new Command(async () => await RunIsBusyTaskAsync.Execute(async () => await OnEditVehicle()));

        public ICommand ScanVehicleCommand => new Command(async () => await RunIsBusyTaskAsync.Execute(async () => await OnScanVehicle()));

        public ICommand StatusOverviewCommand => new Command(async () => await OnStatusOverview());

        public ICommand SetStatusCommand => new Command(async () => await RunIsBusyTaskAsync.Execute(async () => await OnSetStatus()));

        public ICommand ItemSelectedCommand => new Command<PersonModel>(async (PersonModel item) => await OnItemSelected(item));

        public ICommand TeamMemberSelectedCommand => new Command<PersonModel>(TeamMemberSelected);

        public ICommand SetTeamMemberStatusCommand => new Command(async () => await SetTeamMemberStatus());

        public ICommand UserSelectedCommand => new Command<CheckedChangedEventArgs>(UserSelected);

        public ICommand TeamInfoCommand => new Command(async () => await OnTeamInfo());

        public ICommand DeletePersonCommand => new Command(async () => await OnDeletePerson());

        public ICommand SelectAllCommand => new Command(() => SelectAll(true));

        public ICommand DeSelectAllCommand => new Command(() => SelectAll(false));

        public ICommand NFCRequestCommand => new Command(() => StartiOSNfc());

        /// <summary>
        /// Resolves services from the app-wide provider and creates its own DAO instances.
        /// SuggestStatus and the config flags are copied here only once, but HasCheckin is
        /// overwritten from session.CheckinPermission on every appearance.
        /// </summary>
        public PersonHomeViewModel()
        {
            timeConfig = App.ServiceProvider.GetRequiredService<ITimeConfigService>();
            gateway = App.ServiceProvider.GetRequiredService<IBralaVoService>();
            logService = App.ServiceProvider.GetRequiredService<ILogService>();
            session = App.ServiceProvider.GetRequiredService<ISessionService>();
            dataService = App.ServiceProvider.GetRequiredService<IDataService>();
            locationService = App.ServiceProvider.GetRequiredService<ILocationService>();
            mapper = App.ServiceProvider.GetRequiredService<Mapper>();
            cloudMessage = App.ServiceProvider.GetRequiredService<ICloudMessageService>();

            teamMembersdao = new TeamMemberDao();
            timeIdentificationDao = new TimeIdentificationDao();
            loginDao = new LoginDao();

            YouTabActive = true;
            TeamTabActive = false;
            VehicleIsSelected = false;

            suggestStatus = timeConfig.SuggestStatus;
            HasCheckin = timeConfig.HasCheckin;
            AllowChoosePersonFromList = timeConfig.AllowChoosePersonFromList;
            CanViewOwnIdentifications = timeConfig.AllowViewOwnIdentifications;

            TeamMembers = new ObservableCollection<PersonModel>();

            OnMessageReceived = new EventHandler<string>(async (s, e) => await HandleMessageReceived(s, e));
        }

        /// <summary>
        /// Updates the counters first. When picking people from the list is not allowed, a member's
        /// checkbox is visible only while that member is selected, and it hides again once the
        /// member is deselected.
        /// </summary>
        private void TeamMemberSelected(PersonModel obj)
        {
            CheckSelectedPeople();

            if (!AllowChoosePersonFromList)
            {
                if (obj.IsSelected)
                {
                    obj.ShowCheckBox = true;
                }
                else
                {
                    obj.ShowCheckBox = false;
                }
            }
        }

        private void UserSelected(CheckedChangedEventArgs e)
        {
            CheckSelectedPeople();
        }

        /// <summary>
        /// Recomputes the selection count, the select-all state and the set-status and delete
        /// buttons. Counting only happens on the Team tab while no popup is flagged in the session.
        /// </summary>
        private void CheckSelectedPeople()
        {
            if (TeamTabActive && !session.InPopup)
            {
                CountSelected = TeamMembers.Where(x => x.IsSelected).Count();
                CountSelected += User.IsSelected ? 1 : 0;

                // CountSelected includes the user. Example: with 3 team members all selected plus
                // the user, CountSelected is 4, 4 - 1 equals 3 and the user is selected, so
                // SelectedAll is true. If the user is not selected, the sum is 3, 3 - 1 does not
                // equal 3, and SelectedAll is false.
                if ((CountSelected - 1 == TeamMembers.Count() && User.IsSelected))
                {
                    SelectedAll = true;
                }
                else
                {
                    SelectedAll = false;
                }

                // Set status becomes available as soon as anyone is selected, and that includes
                // the user alone.
                EnableSetStatus = User.IsSelected || TeamMembers.Any(x => x.IsSelected);
            }
            else
            {
                // On the You tab, or while a popup is flagged, the count resets to zero and set
                // status stays off.
                EnableSetStatus = false;
                CountSelected = 0;
            }

            // Evaluated on both branches. Delete is enabled when the team has members and the
            // session user is not selected.
            EnableDelete = !session.User.IsSelected && TeamMembers.Count != 0;
        }

        /// <summary>
        /// Applies the same flag to every team member and to the user, then recomputes the counters
        /// and buttons from the new flags.
        /// </summary>
        private void SelectAll(bool value)
        {
            TeamMembers.ForEach(X => X.IsSelected = value);
            User.IsSelected = value;

            CheckSelectedPeople();
        }

        /// <summary>
        /// Leaving for the You tab clears every selection and passenger badge. The recount then
        /// takes the else branch, which zeroes the count and disables set status.
        /// </summary>
        private void OnYouTabActive()
        {
            TeamTabActive = false;
            YouTabActive = true;

            foreach (PersonModel member in TeamMembers)
            {
                if (member.IsSelected)
                {
                    member.IsSelected = false;
                    member.PassengerBadge = false;
                }
            }

            if (user.IsSelected)
            {
                user.IsSelected = false;
                user.PassengerBadge = false;
            }

            CheckSelectedPeople();
        }

        /// <summary>
        /// With reset false, as called from an NFC scan, current selections are kept while the Team
        /// tab is shown.
        /// </summary>
        private void OnTeamTabActive(bool reset = false)
        {
            if (reset)
            {
                foreach (PersonModel member in TeamMembers)
                {
                    if (member.IsSelected)
                    {
                        member.IsSelected = false;
                        member.PassengerBadge = false;
                    }
                }

                if (user.IsSelected)
                {
                    user.IsSelected = false;
                    user.PassengerBadge = false;
                }
            }

            TeamTabActive = true;
            YouTabActive = false;

            CheckSelectedPeople();
        }

        /// <summary>
        /// Handles one badge read. It looks the person up on the gateway and then either acts for
        /// the session user or adds or toggles a team member. On failure it shows a register,
        /// not-found or retry popup. Each path that does not throw ends by scheduling the indicator
        /// reset.
        /// </summary>
        public async Task HandleNfcScan(string value)
        {
            // Cancelling the previous reset's delay makes its continuation see the cancel request,
            // so it skips clearing the indicators.
            cancelToken?.Cancel();
            IsNFCScanning = true;

            // Lookups and session.NfcValue use the reversed value; the retry passes the scanned one.
            var scannedValue = value;
            value = NfcHelper.Reverse(value);

            var response = await gateway.PostPersonsScan(new EntityScanRequest { Identifier = value, ScanType = AssetInfoScanType.NFC });

            if (response.Item1.Success)
            {
                // The badge belongs to the logged-in user. After LoadPersonData, session.User is
                // the same object as User, so toggling it here shows in the view. On the You tab
                // the scan opens the user's own set-status page instead.
                if (response.Item2.Id == session.User.PersonId.Value)
                {
                    if (YouTabActive)
                    {
                        await OnSetStatus();
                    }
                    else
                    {
                        session.User.IsSelected = !session.User.IsSelected;
                        // A null Passenger value counts as false.
                        session.User.PassengerBadge = response.Item2.Passenger == null ? false : (bool)response.Item2.Passenger;
                    }
                }
                else
                {
                    // Any other person's badge switches to the Team tab without clearing current
                    // selections.
                    OnTeamTabActive();

                    bool differentStatus = true;
                    PersonModel newMember = mapper.MapThis(response.Item2).To<PersonModel>();

                    // Members are matched by PersonId. An existing member's selection is flipped
                    // on the newly mapped copy. A person not yet in the list starts selected and
                    // gets its small avatar fetched.
                    PersonModel existing = TeamMembers.FirstOrDefault(x => x.PersonId != null && x.PersonId == response.Item2.Id);

                    if (existing != null)
                    {
                        newMember.IsSelected = !existing.IsSelected;

                        // differentStatus becomes false when there is no latest identification, or
                        // when the member's current status equals it. A newly added person always
                        // keeps true.
                        if (session.LatestIdentification == null || existing.Status.StatusId == session.LatestIdentification.StatusId)
                        {
                            differentStatus = false;
                        }
                    }
                    else
                    {
                        newMember.IsSelected = true;
                        newMember.AvatarByte = await GetAvatar(response.Item2.Id);
                    }

                    newMember.PassengerBadge = response.Item2.Passenger == null ? false : (bool)response.Item2.Passenger;

                    // The mapped copy is handed to the data service. LoadTeamMembers then rebuilds
                    // the view list from session.TeamMembers, and the counters are refreshed.
                    await dataService.AddTeamMember(newMember);

                    await LoadTeamMembers();
                    CheckSelectedPeople();

                    var today = DateTime.Now;

                    // A status is suggested only when all of these hold: suggestions are enabled;
                    // the latest identification exists and belongs to someone other than the
                    // scanned person; it was made today; and the scanned person is new or had a
                    // different status. Only the scanned member, and only if currently selected,
                    // goes into SelectedPersons.
                    if (suggestStatus && session.LatestIdentification != null && session.LatestIdentification.PersonId != response.Item2.Id && today.Date == session.LatestIdentification.IdentificationTimestamp.Date && differentStatus)
                    {
                        session.SelectedPersons.Clear();

                        foreach (var member in TeamMembers)
                        {
                            if (member.IsSelected)
                            {
                                if (member.PersonId != null && member.PersonId == response.Item2.Id)
                                {
                                    session.SelectedPersons.Add(member);
                                }
                            }
                        }

                        // A null GPS fix sends no coordinate. The login's related unit is sent as
                        // the unit, and persons without an id are dropped from the request.
                        var gps = await locationService.GetGpsLocationAsync();
                        var persons = session.SelectedPersons.ToList();

                        var request = new TimeStatusDetailsRequest
                        {
                            Coordinate = gps == null ? null : new Coordinate() { Latitude = gps.Latitude, Longitude = gps.Longitude },
                            Unit = session.Login.RelatedUnit,
                            Persons = persons.Where(x => x.PersonId != null).Select(x => (long)x.PersonId).ToList()
                        };

                        // Requires LatestIdentification.StatusId to have a value, because the cast
                        // from the nullable throws otherwise.
                        var responsePost = await gateway.PostTimeStatusesDetails((long)session.LatestIdentification.StatusId, request);

                        if (responsePost.Item1.Success)
                        {
                            // The suggested status is stored in session.SelectedStatus before the
                            // details page is opened with QPSuggesting=true.
                            session.SelectedStatus = new TemplateStatusActivity { StatusId = (long)session.LatestIdentification.StatusId, StatusDescription = session.LatestIdentification.StatusDescription, StatusColor = session.LatestIdentification.Color };
                            await Shell.Current.GoToAsync($"SetStatusDetailsView?QPSuggesting={true}");
                        }
                    }
                }

                // ScannedName and NFCSucces hold the success indicator until the delayed reset
                // clears them.
                ScannedName = response.Item2.Description;
                NFCSucces = true;
            }
            else
            {
                // A 404 means no person carries this badge. When person creation is allowed, the
                // register popup's action stores the reversed value in session.NfcValue and opens
                // person creation with QPNfc=true. Otherwise a not-found popup is shown.
                if (response.Item1.StatusCode == HttpStatusCode.NotFound)
                {
                    if (timeConfig.AllowCreatePerson)
                    {
                        Action goToRegister = async () =>
                        {
                            session.NfcValue = value;
                            await Shell.Current.GoToAsync($"CreatePersonView?QPNfc={true}");
                        };

                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new RegisterBadgeView(goToRegister, null));
                    }
                    else
                    {
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new NFCScanPersonNotFound());
                    }
                }
                else
                {
                    // Any other failure offers a retry that runs a complete new scan, including
                    // its own indicator reset.
                    await DataErrorView.Show(async () => await HandleNfcScan(scannedValue));
                }
            }

            // Reached on success and on every failure branch, so the indicators are always
            // scheduled to clear.
            await ResetNfcWithDelay();
        }

        /// <summary>
        /// Waits two seconds and then clears both NFC indicators, unless the wait was cancelled.
        /// ContinueWith runs whether the delay completed or was cancelled, so the await does not
        /// throw on cancel; the IsCancellationRequested check decides what happens.
        /// </summary>
        private async Task ResetNfcWithDelay()
        {
            cancelToken = new CancellationTokenSource();

            await Task.Delay(2000, cancelToken.Token).ContinueWith((task) =>
            {
                if (!cancelToken.IsCancellationRequested)
                {
                    IsNFCScanning = false;
                    NFCSucces = false;
                }
            });
        }

        /// <summary>
        /// Requests the small-format avatar for a single person through the batch endpoint. Returns
        /// the first avatar's bytes, or null when the call fails, returns no payload or returns an
        /// empty list.
        /// </summary>
        private async Task<byte[]> GetAvatar(long id)
        {
            var request = new EntityAvatarBatchRequest
            {
                EntityIds = new List<long> { id },
                EntityType = GroupType.PERSON,
                Format = AvatarFormatMo.SMALL
            };

            var response = await gateway.PostEntityAvatarsBatch(request);

            if (response.Item1.Success && response.Item2?.EntityAvatars != null && response.Item2.EntityAvatars.Count > 0)
            {
                return response.Item2.EntityAvatars[0].Data;
            }

            return null;
        }

        private async Task OnAddPerson()
        {
            await Shell.Current.GoToAsync("SearchPersonView");
        }

        /// <summary>
        /// Does nothing unless viewing one's own identifications is allowed. It leaves the session
        /// with the user selected and no other persons before opening the overview, then recomputes
        /// the buttons once navigation completes.
        /// </summary>
        private async Task OnStatusOverview()
        {
            if (timeConfig.AllowViewOwnIdentifications)
            {
                IsBusy = true;

                session.SelectedPersons.Clear();
                session.User.IsSelected = true;

                await Shell.Current.GoToAsync("PersonTimeoverviewView");

                CheckSelectedPeople();

                IsBusy = false;
            }
        }

        /// <summary>
        /// Opens the check-in list only when a last check-in site is known and the session grants
        /// check-in permission.
        /// </summary>
        private async Task OnCheckin()
        {
            if (!NoCheckin && session.CheckinPermission)
            {
                await Shell.Current.GoToAsync("CheckinListView");
            }
        }

        private async Task OnEditVehicle()
        {
            await Shell.Current.GoToAsync("SelectVehicleView");
        }

        /// <summary>
        /// Without camera permission it shows a popup and stops. A null scan result does nothing.
        /// Services are resolved here on each call rather than in the constructor.
        /// </summary>
        private async Task OnScanVehicle()
        {
            var deviceService = App.ServiceProvider.GetRequiredService<IDevicePermissionService>();
            var barcodeScanService = App.ServiceProvider.GetRequiredService<IBarcodeScanService>();

            if (!await deviceService.CheckPermissionGranted<Permissions.Camera>())
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new NoCameraPersmissionView());
                return;
            }

            Result result = await barcodeScanService.Scan(true, null, Strings.scanVehicle);

            if (result != null)
            {
                // The QR text is looked up as a unit, with the application-token filter switched
                // on.
                var response = await gateway.PostUnitByCode(new EntityScanRequest
                {
                    ScanType = AssetInfoScanType.QR,
                    Identifier = result.Text,
                    FilterApplicationToken = true
                });

                // On success the unit's id, name and category are written to the login and saved.
                // Retries from the no-internet and invalid-vehicle popups re-run the whole scan,
                // including the permission check.
                if (response.Item1.Success)
                {
                    SelectedVehicle = response.Item2.Description;
                    SelectedVehicleCategory = response.Item2.Category;

                    VehicleIsSelected = true;

                    session.Login.RelatedUnit = response.Item2.Id;
                    session.Login.RelatedUnitName = response.Item2.Description;
                    session.Login.RelatedUnitCategory = response.Item2.Category;

                    LoginDao loginDao = new LoginDao();
                    await loginDao.Update(session.Login);
                }
                else if (!await App.ServiceProvider.GetRequiredService<INoInternetService>().HasInternet(false))
                {
                    Action retry = async () => await OnScanVehicle();
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new NoInternetView(retry));
                }
                else
                {
                    // The scanned text is logged under VALUE only when the device is online and
                    // the lookup still failed.
                    logService.LogError(new Exception("Invalid asset scanned"), new Dictionary<string, string> { { "VALUE", result.Text } });

                    Action retry = async () => await OnScanVehicle();
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new InvalidScannedVehicleView(retry));
                }
            }
        }

        /// <summary>
        /// Prepares the session for the user's own status. Other persons and any earlier chosen
        /// status are cleared, and the user is marked selected. The button stays disabled while
        /// navigation runs.
        /// </summary>
        private async Task OnSetStatus()
        {
            EnableSetStatus = false;

            session.SelectedPersons.Clear();

            session.User.IsSelected = true;
            session.SelectedStatus = null;

            await Shell.Current.GoToAsync("SetStatusView");

            EnableSetStatus = true;
        }

        /// <summary>
        /// Only runs when viewing other people's identifications is allowed. It deselects the user
        /// and puts just the tapped member into SelectedPersons, so the overview gets exactly that
        /// one person.
        /// </summary>
        private async Task OnItemSelected(PersonModel item)
        {
            if (timeConfig.AllowViewOtherIdentifications)
            {
                IsBusy = true;

                session.User.IsSelected = false;
                session.SelectedPersons.Clear();
                session.SelectedPersons.Add(item);

                await Shell.Current.GoToAsync("PersonTimeoverviewView");

                CheckSelectedPeople();

                IsBusy = false;
            }
        }

        /// <summary>
        /// Only selected team members are copied into SelectedPersons. The user's own selection is
        /// not added here; it stays on session.User.IsSelected.
        /// </summary>
        private async Task SetTeamMemberStatus()
        {
            EnableSetStatus = false;

            session.SelectedPersons.Clear();
            session.SelectedStatus = null;

            foreach (PersonModel member in TeamMembers)
            {
                if (member.IsSelected)
                {
                    session.SelectedPersons.Add(member);
                }
            }

            await Shell.Current.GoToAsync("SetStatusView");

            EnableSetStatus = true;
        }

        private async Task OnTeamInfo()
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new TeamMemberInfoView());
        }

        /// <summary>
        /// With members selected, it asks for confirmation and then removes them. With none
        /// selected, it opens a list popup for choosing members, and sets session.InPopup so
        /// CheckSelectedPeople keeps the counters off until the popup's close action clears the
        /// flag and reloads the list.
        /// </summary>
        private async Task OnDeletePerson()
        {
            IsBusy = true;

            List<PersonModel> selectedMembers = new List<PersonModel>();

            foreach (PersonModel member in TeamMembers)
            {
                if (member.IsSelected)
                {
                    selectedMembers.Add(member);
                }
            }

            if (selectedMembers.Count > 0)
            {
                // This action runs only when the user confirms, which is after this method has
                // already set IsBusy back to false.
                Action onConfirm = async () =>
                {
                    foreach (PersonModel entity in selectedMembers)
                    {
                        // A member with no local row is still removed from both lists, and its
                        // stored identifications are still deleted.
                        TeamMemberModel member = await teamMembersdao.SelectSpecificMember(entity.PersonId);

                        if (member != null)
                        {
                            await teamMembersdao.Delete(member);
                        }

                        // List changes are posted to the main thread, so they may be applied after
                        // the identification deletion that follows.
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            TeamMembers.Remove(entity);

                            PersonModel memberInGlobal = session.TeamMembers.Where(x => x.PersonId != null && x.PersonId == entity.PersonId).FirstOrDefault();

                            if (memberInGlobal != null)
                            {
                                session.TeamMembers.Remove(memberInGlobal);
                            }
                        });

                        await timeIdentificationDao.DeleteIdentifications(entity.PersonId);
                    }
                };

                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new RemoveMemberConfirmationPopup(onConfirm));
            }
            else
            {
                session.InPopup = true;

                Action onClose = async () =>
                {
                    session.InPopup = false;
                    await LoadTeamMembers();
                };

                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new DeletePersonListView(TeamMembers, onClose));
            }

            IsBusy = false;
        }

        /// <summary>
        /// Fills the header from session state: first the vehicle, then the last check-in site or
        /// the not-checked-in text, then User from the login's related person. With no related
        /// person, User and session.User are left unchanged.
        /// </summary>
        private async Task LoadPersonData()
        {
            CheckVehicleDetails();

            if (!string.IsNullOrEmpty(session.CurrentCheckinState.LastCheckinSite))
            {
                Checkin = session.CurrentCheckinState.LastCheckinSite;
                CheckinState = session.CurrentCheckinState.LastCheckinState;
                NoCheckin = false;
            }
            else
            {
                NoCheckin = true;
                Checkin = Strings.notCheckedin;
            }

            if (session.Login.RelatedPerson != null)
            {
                // The current locally stored identification supplies the status, its start time
                // and the project code.
                TimeIdentificationsModel ident = await timeIdentificationDao.SelectCurrentIdentification(session.Login.RelatedPerson);

                if (ident != null)
                {
                    // A null status id shows the no-status text. The duration starts as "0" until
                    // StartTimer formats it.
                    User = new PersonModel { PersonId = session.Login.RelatedPerson, Name = session.Login.RelatedPersonName, Status = new StatusModel { StatusId = ident.StatusId, StatusDescription = ident.StatusId == null ? Strings.noAdvStatus : ident.StatusDescription, Color = ident.Color, StatusStartTime = ident.IdentificationTimestamp }, StatusDuration = "0", Project = ident.Code };

                    StartTimer();

                    // The avatar is attached only in this branch, so a user without a current
                    // identification shows none.
                    if (session.Login.RelatedPersonAvatarByteArr != null)
                    {
                        User.AvatarByte = session.Login.RelatedPersonAvatarByteArr;
                        User.Avatar = ImageSource.FromStream(() => new MemoryStream(session.Login.RelatedPersonAvatarByteArr));
                    }
                }
                else
                {
                    User = new PersonModel { PersonId = session.Login.RelatedPerson, Name = session.Login.RelatedPersonName };
                }

                // Flags are copied from the previous session.User so selection and driver state
                // survive the rebuild. session.User then points at the new object.
                if (session.User != null)
                {
                    User.IsSelected = session.User.IsSelected;
                    User.IsDriver = session.User.IsDriver;
                    User.PassengerBadge = session.User.PassengerBadge;
                    User.NeverDriver = session.User.NeverDriver;
                    User.CanBeDriver = session.User.CanBeDriver;
                }

                session.User = User;
            }
        }

        /// <summary>
        /// Formats the elapsed time since the status started right away, then again every five
        /// seconds on the main thread, broadcasting each value as a Duration message. The callback
        /// always returns true, so each timer keeps repeating, and it reads User afresh on every
        /// tick. Example: a start time of 90 seconds ago gives a TimeSpan of 00:01:30 to format.
        /// </summary>
        private void StartTimer()
        {
            if (User.Status?.StatusStartTime != null)
            {
                TimeSpan ts = DateTime.Now - (DateTime)User.Status.StatusStartTime;
                User.StatusDuration = FormatHelpers.FormatTimespan(ts);

                Device.StartTimer(TimeSpan.FromSeconds(5), () =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (User.Status?.StatusStartTime != null)
                        {
                            TimeSpan tss = DateTime.Now - (DateTime)User.Status.StatusStartTime;
                            User.StatusDuration = FormatHelpers.FormatTimespan(tss);
                            MessagingCenter.Send(this, "Duration", User.StatusDuration);
                        }
                    });

                    return true;
                });
            }
        }

        /// <summary>
        /// session.TeamMembers works as the cache: it is filled from the local table only when it
        /// is empty, with checkboxes hidden when list picking is off. The view list is cleared
        /// immediately but refilled in a main-thread callback, which may run after this method
        /// returns.
        /// </summary>
        private async Task LoadTeamMembers()
        {
            TeamMembers.Clear();

            if (session.TeamMembers.Count == 0)
            {
                List<TeamMemberModel> newTeamMembers = await teamMembersdao.SelecTeamMembers(true);

                foreach (TeamMemberModel newMember in newTeamMembers)
                {
                    PersonModel newTeamMember = mapper.MapThis(newMember).To<PersonModel>();
                    
                    if (!AllowChoosePersonFromList)
                    {
                        newTeamMember.ShowCheckBox = false;
                    }
                    
                    session.TeamMembers.Add(newTeamMember);
                }
            }

            MainThread.BeginInvokeOnMainThread(() =>
            {
                foreach (PersonModel member in session.TeamMembers)
                {
                    TeamMembers.Add(member);
                }
            });
        }

        /// <summary>
        /// Syncs with the gateway only when LastSync is null or older than five minutes. Example:
        /// with a last sync at 10:00, a call at 10:03 goes straight to LoadPersonData, while a call
        /// at 10:06 syncs. The unknown-person branch returns early and skips both the shell reload
        /// and LoadPersonData.
        /// </summary>
        private async Task CheckCurrentState()
        {
            if (session.LastSync == null || session.LastSync < DateTime.Now.AddMinutes(-5))
            {
                // Stamped before any await, so nested or repeated calls made during this sync
                // (CheckRelatedPerson) hit the throttle instead of syncing again. A failed sync
                // clears it, so its retry and the next appearance sync again.
                session.LastSync = DateTime.Now;

                await CheckRelatedPerson();

                if (session.Login.RelatedPerson != null)
                {
                    var currentState = await gateway.GetTimeCurrentState((long)session.Login.RelatedPerson);

                    if (currentState.Item1.Success)
                    {
                        // Every identification inserted during this sync is stamped with this
                        // login id.
                        var loginId = loginDao.GetLoginId();

                        session.CurrentCheckinState.LastCheckinId = currentState.Item2.LastCheckinId;
                        session.CurrentCheckinState.LastCheckinSite = currentState.Item2.LastCheckinSite;
                        session.CurrentCheckinState.LastCheckinState = currentState.Item2.LastCheckinState;
                        session.CurrentCheckinState.TotalCheckins = currentState.Item2.TotalCheckins;

                        FailedCheckins = currentState.Item2.TotalFailedCheckins;
                        // Example: a TotalCheckins of 3 gives 2 remaining, and 1 or 0 gives 0.
                        RemainingCheckins = currentState.Item2.TotalCheckins > 1 ? currentState.Item2.TotalCheckins - 1 : 0;

                        if (currentState.Item2.LastIdentifications != null && currentState.Item2.LastIdentifications.Count > 0)
                        {
                            // Identifications already stored with the same id are skipped. One
                            // with person entries is inserted once per entry that has a Person
                            // value, reusing the same mapped object with its PersonId changed each
                            // time. An empty entry list inserts nothing. One with no entry list is
                            // stored for the related person.
                            List<TimeIdentificationsModel> existingIdentifications = await timeIdentificationDao.SelectIdentifications(session.Login.RelatedPerson);

                            foreach (var timeIdentification in currentState.Item2.LastIdentifications)
                            {
                                if (!existingIdentifications.Any(x => x.IdentificationId == timeIdentification.Id))
                                {
                                    TimeIdentificationsModel identification;

                                    identification = mapper.MapThis(timeIdentification).To<TimeIdentificationsModel>();
                                    identification.LoginId = loginId;

                                    if (timeIdentification.PersonIdentificationMos != null)
                                    {
                                        foreach (var person in timeIdentification.PersonIdentificationMos)
                                        {
                                            if (person.Person != null)
                                            {
                                                identification.PersonId = person.Person;
                                                await timeIdentificationDao.Insert(identification);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        identification.PersonId = session.Login.RelatedPerson;

                                        await timeIdentificationDao.Insert(identification);
                                    }
                                }
                            }

                            // Only the first returned identification's timestamp is compared. When
                            // it is equal to or older than the saved unit timestamp, the saved
                            // unit stays as it is.
                            if (session.Login.RelatedUnitTimeStamp == null || currentState.Item2.LastIdentifications.First().IdentificationTimestamp > session.Login.RelatedUnitTimeStamp)
                            {
                                session.Login.RelatedUnit = currentState.Item2.Unit;
                                session.Login.RelatedUnitName = currentState.Item2.UnitName;
                                session.Login.RelatedUnitCategory = currentState.Item2.UnitCategory;
                                session.Login.RelatedUnitTimeStamp = currentState.Item2.LastIdentifications.First().IdentificationTimestamp;

                                await loginDao.Update(session.Login);
                            }
                        }
                    }
                    else
                    {
                        // Clearing LastSync makes the next call sync again instead of waiting out
                        // the five minutes.
                        session.LastSync = null;

                        // The error kind is found by searching the response content for the reason
                        // phrase's name.
                        if (currentState.Item1?.Content != null && currentState.Item1.Content.Contains(ReasonPhrase.ERROR_INSUFFICIENT_ENTITY_ACCESS.ToString()))
                        {
                            Action retry = null;
                            retry = async () =>
                            {
                                await CheckRelatedPerson();
                                await CheckCurrentState();
                            };

                            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new NoPersonLinked(retry));
                        }
                        else if (currentState.Item1?.Content != null && currentState.Item1.Content.Contains(ReasonPhrase.ERROR_UNKNOWN_PERSON.ToString()))
                        {
                            // Both branches log the login value under CODE. Username logins
                            // re-resolve the related person, and other login types show a
                            // not-supported popup.
                            if (LoginValueType.USERNAME.Equals(session.Login.ValueType))
                            {
                                logService.LogError(new Exception("Person code association changed"), new Dictionary<string, string> { { "CODE", session.Login.Value } });
                                await CheckRelatedPerson();
                            }
                            else
                            {
                                logService.LogError(new Exception("Person code association changed"), new Dictionary<string, string> { { "CODE", session.Login.Value } });
                                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new FunctionNotSupportedView());
                            }

                            return;
                        }
                        else
                        {
                            await DataErrorView.Show(async () => await CheckCurrentState());
                        }
                    }
                }
                else
                {
                    // Still no related person after CheckRelatedPerson. The popup's retry runs the
                    // whole check again, which is possible because LastSync was cleared.
                    session.LastSync = null;

                    Action retry = null;
                    retry = async () => await CheckCurrentState();

                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new NoPersonLinked(retry));
                }

                // Reload only runs when the current shell is an AppShell.
                if (Shell.Current is AppShell shell)
                {
                    shell.Reload();
                }
            }

            // Runs on every call, throttled or not, so the header always reflects the current
            // session state.
            await LoadPersonData();
        }

        /// <summary>
        /// Only applies to username logins. When an already linked person differs from the one
        /// returned, the login is saved and LastSync cleared, so the nested CheckCurrentState
        /// really syncs. Its own CheckRelatedPerson call then sees the saved id and only saves
        /// again, which ends the nesting, and the association-changed popup follows. A null person
        /// shows a no-person popup with a retry, and a failed call shows a data-error retry.
        /// </summary>
        private async Task CheckRelatedPerson()
        {
            if (LoginValueType.USERNAME.Equals(session.Login.ValueType))
            {
                var response = await gateway.GetRelatedPerson();

                if (response.Item1.Success)
                {
                    if (response.Item2 != null)
                    {
                        if (session.Login.RelatedPerson != null && !session.Login.RelatedPerson.Equals(response.Item2.Id))
                        {
                            await SaveLogin(response.Item2);

                            session.LastSync = null;

                            await CheckCurrentState();

                            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new AssociationChanged(null));
                        }
                        else
                        {
                            await SaveLogin(response.Item2);
                        }
                    }
                    else
                    {
                        Action retry = null;
                        retry = async () => await CheckRelatedPerson();

                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new NoPersonLinked(retry));
                    }
                }
                else
                {
                    await DataErrorView.Show(async () => await CheckRelatedPerson());
                }
            }
        }

        /// <summary>
        /// Copies the person's id, name and never-driver flag onto the login, with a null flag
        /// counted as false. It then fetches the small avatar, which is null when none is returned,
        /// and saves the login.
        /// </summary>
        private async Task SaveLogin(PersonSummaryMo personSummaryMo)
        {
            session.Login.RelatedPerson = personSummaryMo.Id;
            session.Login.RelatedPersonName = personSummaryMo.Description;
            session.Login.NeverDriver = personSummaryMo?.NeverDriver == null ? false : (bool)personSummaryMo.NeverDriver;
            session.Login.RelatedPersonAvatarByteArr = await GetAvatar(personSummaryMo.Id);

            await loginDao.Update(session.Login);
        }

        /// <summary>
        /// With no related unit, the header shows the no-vehicle text and VehicleIsSelected is
        /// false.
        /// </summary>
        private void CheckVehicleDetails()
        {
            if (session.Login.RelatedUnit != null)
            {
                SelectedVehicle = session.Login.RelatedUnitName;
                SelectedVehicleCategory = session.Login.RelatedUnitCategory;
                VehicleIsSelected = true;
            }
            else
            {
                SelectedVehicle = Strings.noVehicle;
                SelectedVehicleCategory = "VEHICLE";
                VehicleIsSelected = false;
            }
        }

        /// <summary>
        /// Runs after each appearance, but only on the Team tab and only when session.MemberAdded
        /// is set. The member with the latest TimeAdded is the candidate. Its status is compared
        /// with the latest identification, which must be from today and belong to another person.
        /// MemberAdded is cleared on every path through the outer check, so each addition gets at
        /// most one suggestion.
        /// </summary>
        private async Task SuggestStatus()
        {
            if (TeamTabActive && session.MemberAdded)
            {
                if (TeamMembers.Count != 0)
                {
                    var today = DateTime.Now.Date;
                    var lastTimeAdded = TeamMembers.OrderByDescending(x => x.TimeAdded).FirstOrDefault();

                    if (suggestStatus && session.LatestIdentification != null && session.LatestIdentification.PersonId != lastTimeAdded.PersonId)
                    {
                        if (today.Date == session.LatestIdentification.IdentificationTimestamp.Date && lastTimeAdded.Status.StatusId != session.LatestIdentification.StatusId)
                        {
                            session.SelectedPersons.Clear();
                            session.SelectedPersons.Add(lastTimeAdded);

                            var gps = await locationService.GetGpsLocationAsync();
                            var persons = session.SelectedPersons.ToList();

                            var request = new TimeStatusDetailsRequest
                            {
                                Coordinate = gps == null ? null : new Coordinate() { Latitude = gps.Latitude, Longitude = gps.Longitude },
                                Unit = session.Login.RelatedUnit,
                                Persons = persons.Where(x => x.PersonId != null).Select(x => (long)x.PersonId).ToList()
                            };

                            // As in HandleNfcScan, this requires the latest identification's
                            // StatusId to be set. On success the details page opens in suggesting
                            // mode.
                            var response = await gateway.PostTimeStatusesDetails((long)session.LatestIdentification.StatusId, request);

                            if (response.Item1.Success)
                            {
                                session.SelectedStatus = new TemplateStatusActivity { StatusId = (long)session.LatestIdentification.StatusId, StatusDescription = session.LatestIdentification.StatusDescription, StatusColor = session.LatestIdentification.Color };

                                await Shell.Current.GoToAsync($"SetStatusDetailsView?QPSuggesting={true}");
                            }

                            session.MemberAdded = false;
                        }
                    }
                }

                session.MemberAdded = false;
            }
        }

        /// <summary>
        /// A CHECKIN_UPDATE message clears the throttle and forces a full sync; any other message
        /// is ignored.
        /// </summary>
        private async Task HandleMessageReceived(object sender, string args)
        {
            if ("CHECKIN_UPDATE".Equals(args))
            {
                session.LastSync = null;
                await CheckCurrentState();
            }
        }

        /// <summary>
        /// The steps run in order. Sync first so the login's person, unit and check-in state are
        /// current. Then load the team and counters, then replay any NFC value the app was opened
        /// with, clearing it afterwards, and only then try a suggestion.
        /// </summary>
        public override async void OnAppearing()
        {
            base.OnAppearing();

            cloudMessage.MessageReceived += OnMessageReceived;

            SetNfcEventHander(async value => await HandleNfcScan(value));

            IsBusy = true;
            // Reset on every appearance so CheckSelectedPeople counts selections again on the Team
            // tab.
            session.InPopup = false;

            HasCheckin = session.CheckinPermission;

            await CheckCurrentState();
            await LoadTeamMembers();
            CheckSelectedPeople();

            if (session.OpenWithNfcValue != null)
            {
                await HandleNfcScan(session.OpenWithNfcValue);
                session.OpenWithNfcValue = null;
            }

            await SuggestStatus();

            IsBusy = false;
        }

        /// <summary>
        /// Removes the handler instance added in OnAppearing, so check-in update messages no longer
        /// trigger syncs while the page is hidden.
        /// </summary>
        public override void OnDisappearing()
        {
            base.OnDisappearing();

            cloudMessage.MessageReceived -= OnMessageReceived;
        }
    }
}
