/*
 * Runs the details page for setting or editing a time status for the selected persons. On the
 * first appearance, OnAppearing calls LoadStatusDetails, which asks the gateway for the status
 * details, stores the reply in Status and runs CheckConfig to prefill the site and project code.
 * Confirming goes from OnConfirmStatus to OnConfirmStatusHelper, then to
 * IsNotMobilityOrKnownDriver and finally to PostIdentifications. That last step posts or updates
 * the identification, writes the successful results to the local DAOs and the session, and picks
 * where to navigate. Shell query properties bring the leaving flags, the suggestion mode and a
 * chosen driver back in from other pages. The shared session object holds the selected status, the
 * persons and the login, and almost every method reads or changes it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Extensions.DependencyInjection;
using MvvmHelpers;
using Rg.Plugins.Popup.Services;
using DorvoRix.Services.DevicePermission;
using DorvoRix.Services.Internet;
using DorvoRix.Services.Logging;
using DorvoRix.Services.Scanning;
using DorvoRix.Utils;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using Time.Database;
using Time.Database.Daos;
using Time.Database.Tables;
using Time.Models;
using Time.Resources;
using Time.Services.Configuration;
using Time.Services.Firebase;
using Time.Services.Location;
using Time.Services.Session;
using Time.Utils;
using Time.Views.Popups;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Time.ViewModels.StatusSelection
{
    /// <summary>
    /// Shell sets these four properties from query parameters of the same name when it navigates to
    /// this page. Of the four, only QPSelectedDriver starts work in its setter; the others only
    /// store flags.
    /// </summary>
    [QueryProperty(nameof(QPLeavingVehicle), nameof(QPLeavingVehicle))]
    [QueryProperty(nameof(QPDriverIsLeaving), nameof(QPDriverIsLeaving))]
    [QueryProperty(nameof(QPSelectedDriver), nameof(QPSelectedDriver))]
    [QueryProperty(nameof(QPSuggesting), nameof(QPSuggesting))]
    public class SetStatusDetailsViewModel : BaseViewModel, DorvoRix.Interfaces.IPageAppearing
    {
        /// <summary>
        /// Remote calls made through this gateway: status details, posting, updating and deleting
        /// identifications, site and code scans, project by site, and unit avatars.
        /// </summary>
        private readonly IBralaVoService gateway;
        private readonly ILogService logService;
        private readonly ISessionService session;
        private readonly Time.Services.Location.ILocationService locationService;
        /// <summary>
        /// Used only in the SelectedTime setter, to choose between 24-hour and 12-hour formatting.
        /// </summary>
        private readonly IDateTimeSettings dtS;
        private readonly Mapper mapper;
        /// <summary>
        /// Local store of time identifications. Rows are inserted or updated after a successful
        /// post and deleted after a successful remote delete.
        /// </summary>
        private readonly TimeIdentificationDao timeIdentificationsDao;
        /// <summary>
        /// Local driver rows of the vehicle. This DAO also supplies the login id stamped on each
        /// stored identification.
        /// </summary>
        private readonly DriverDao driverDao;
        private readonly TeamMemberDao teamMemberDao;

        /// <summary>
        /// Person id of the driver picked on the driver selection page. When it is set and several
        /// persons are posting a mobility status, that person gets the DRIVER role and everyone
        /// else PASSENGER.
        /// </summary>
        private long? selectedDriver;
        /// <summary>
        /// When true, the posted identification carries no unit, and after a fully successful post
        /// the persons are logged off the vehicle or the personal login's unit is cleared.
        /// </summary>
        private bool leavingVehicle = false;
        /// <summary>
        /// In the vehicle view, this decides whether a fully successful post leads to choosing a
        /// new driver from the remaining drivers.
        /// </summary>
        private bool driverIsLeaving = false;
        // The leaving flags the page was opened with, which a change of status keeps.
        private bool leavingVehicleOnOpen;
        private bool driverIsLeavingOnOpen;
        /// <summary>
        /// Suggestion mode fills in the site, code and badge name from the latest identification.
        /// It also changes what the retry does when the project lookup for a site fails.
        /// </summary>
        private bool suggestingStatus = false;
        private string setSelectedStatus;
        private string statusColor;
        private string codeSearchText;
        private bool remarkAvailable;
        private string remark;
        /// <summary>
        /// Holds the AutofillSite, AutofillComment and HasCheckin switches that CheckConfig reads.
        /// </summary>
        private TimeConfigService timeConfig;
        private bool enableRemark;
        private bool writtenRemark;
        private TemplateSite selectedSite;
        private TemplateCodeProject selectedCodeProject;
        private bool showSite;
        private bool showMobilityOptions;
        private bool canBeDriver;
        private bool isDriverSelected;
        private TemplateSelectedPersonsSetStatus morePersons;
        private string badgeName;
        private string remarkText;
        /// <summary>
        /// True both for an existing identification being edited and for one being added in edit
        /// mode. In either case the user picks the time and the timestamp is built from it.
        /// </summary>
        private bool editing;
        private TimeSpan selectedTime;
        private string selectedTimeString;

        private string unitName;
        private ImageSource unitAvatar;
        private bool delete;
        private string adress;
        /// <summary>
        /// The status details reply. It stays null until LoadStatusDetails succeeds, and
        /// OnConfirmStatus does nothing while it is null.
        /// </summary>
        private TimeStatusDetailsMo Status;
        private RecentProjectCodesDao recentProjectCodesDao;
        /// <summary>
        /// Per-person rules from the details reply: whether each person may switch between
        /// passenger and driver, and whether they may drive.
        /// </summary>
        private List<PersonStatusConfig> personStatusConfigs;

        public ObservableCollection<PersonModel> Avatars { get; set; }

        /// <summary>
        /// The setter writes both the live flag and the value from when the page opened, so
        /// OnChangeStatusCommand can go back to it later.
        /// </summary>
        public bool QPLeavingVehicle
        {
            get => LeavingVehicle;
            set => LeavingVehicle = leavingVehicleOnOpen = value;
        }

        /// <summary>
        /// Works like QPLeavingVehicle: the setter stores the live flag together with the copy from
        /// when the page opened.
        /// </summary>
        public bool QPDriverIsLeaving
        {
            get => DriverIsLeaving;
            set => DriverIsLeaving = driverIsLeavingOnOpen = value;
        }

        public bool QPSuggesting
        {
            get => SuggestingStatus;
            set => SuggestingStatus = value;
        }

        /// <summary>
        /// For a null driver the getter returns an empty string, because a null nullable long
        /// converts to "".
        /// </summary>
        public string QPSelectedDriver
        {
            get => selectedDriver.ToString();
            set
            {
                if (value == null)
                {
                    SetProperty(ref selectedDriver, null, nameof(QPSelectedDriver));
                }
                else
                {
                    // Shell query values can arrive URL-escaped, so the value is unescaped before
                    // it is parsed as a long.
                    value = Uri.UnescapeDataString(value);
                    if (long.TryParse(value, out long parsedVal))
                    {
                        SetProperty(ref selectedDriver, parsedVal, nameof(QPSelectedDriver));
                        // Parsing a driver id restarts the confirmation on the main thread. With
                        // selectedDriver set, IsNotMobilityOrKnownDriver marks that person as
                        // DRIVER and everyone else as PASSENGER, instead of opening driver
                        // selection again. A null or unparsable value only clears the driver and
                        // does not restart anything.
                        MainThread.BeginInvokeOnMainThread(async () => await OnConfirmStatus());
                    }
                    else
                    {
                        SetProperty(ref selectedDriver, null, nameof(QPSelectedDriver));
                    }
                }
            }
        }

        /// <summary>
        /// True until the first details load starts. OnChangeStatusCommand sets it back to true so
        /// the next appearance loads the details for the newly picked status.
        /// </summary>
        private bool init = true;

        /// <summary>
        /// Resolves the services from App.ServiceProvider and copies the header fields from
        /// session.SelectedStatus, so a status must already be selected when the page is built.
        /// Delete is offered only when an existing identification is edited, not when one is being
        /// added in edit mode.
        /// </summary>
        public SetStatusDetailsViewModel()
        {
            gateway = App.ServiceProvider.GetRequiredService<IBralaVoService>();
            logService = App.ServiceProvider.GetRequiredService<ILogService>();
            session = App.ServiceProvider.GetRequiredService<ISessionService>();
            // The cast with "as" gives null if the registered service is some other type.
            // CheckConfig and ShowSite read TimeConfig without a null check, so the registered
            // implementation has to be a TimeConfigService.
            TimeConfig = App.ServiceProvider.GetRequiredService<ITimeConfigService>() as TimeConfigService;
            locationService = App.ServiceProvider.GetRequiredService<Time.Services.Location.ILocationService>();
            mapper = App.ServiceProvider.GetRequiredService<Mapper>();
            dtS = App.ServiceProvider.GetRequiredService<IDateTimeSettings>();
            timeIdentificationsDao = new TimeIdentificationDao();
            driverDao = new DriverDao();
            teamMemberDao = new TeamMemberDao();
            recentProjectCodesDao = new RecentProjectCodesDao();

            Avatars = new ObservableCollection<PersonModel>();

            Editing = session.SelectedStatus.Editing || session.SelectedStatus.AddEditing;
            Delete = session.SelectedStatus.Editing;
            SetSelectedStatus = session.SelectedStatus.StatusDescription;
            StatusColor = session.SelectedStatus.StatusColor;
            UnitName = session.SelectedStatus.UnitName;
        }

        public bool LeavingVehicle
        {
            get => leavingVehicle;
            set => SetProperty(ref leavingVehicle, value);
        }
        public bool DriverIsLeaving
        {
            get => driverIsLeaving;
            set => SetProperty(ref driverIsLeaving, value);
        }

        public bool SuggestingStatus
        {
            get => suggestingStatus;
            set => SetProperty(ref suggestingStatus, value);
        }

        public string SetSelectedStatus
        {
            get => setSelectedStatus;
            set => SetProperty(ref setSelectedStatus, value);
        }

        public string StatusColor
        {
            get => statusColor;
            set => SetProperty(ref statusColor, value);
        }

        /// <summary>
        /// Each read of a command property builds a new Command. The search and confirm commands
        /// run their work through RunIsBusyTaskAsync.Execute.
        /// </summary>
        public ICommand SiteSearchCommand => new Command(async () => await RunIsBusyTaskAsync.Execute(async () => await OnSiteSearch()));

        public ICommand CodeSearchCommand => new Command(async () => await RunIsBusyTaskAsync.Execute(async () => await OnCodeSearch()));

        public string CodeSearchText
        {
            get => codeSearchText;
            set => SetProperty(ref codeSearchText, value);
        }

        public bool RemarkAvailable
        {
            get => remarkAvailable;
            set => SetProperty(ref remarkAvailable, value);
        }

        public string Remark
        {
            get => remark;
            set => SetProperty(ref remark, value);
        }

        /// <summary>
        /// Goes through the same checks as a retry: there is no effect until Status has loaded, a
        /// required code must be chosen, and a mobility status without a related unit shows a
        /// warning first.
        /// </summary>
        public ICommand ConfirmStatusCommand => new Command(async () => await RunIsBusyTaskAsync.Execute(async () => await OnConfirmStatus()));

        /// <summary>
        /// Cancelling returns to the root page and posts nothing.
        /// </summary>
        public ICommand CancelStatusCommand => new Command(async () => await RunIsBusyTaskAsync.Execute(async () => { await Shell.Current.Navigation.PopToRootAsync(); }));

        /// <summary>
        /// The scan commands are not wrapped in RunIsBusyTaskAsync. OnScanSiteQr and OnScanCodeQr
        /// set and clear IsBusy themselves, including on their early return.
        /// </summary>
        public ICommand ScanSiteQrCommand => new Command(async () => await OnScanSiteQr());

        public ICommand ScanCodeQrCommand => new Command(async () => await OnScanCodeQr());

        public Time.Services.Configuration.TimeConfigService TimeConfig
        {
            get => timeConfig;
            set => SetProperty(ref timeConfig, value);
        }

        public bool EnableRemark
        {
            get => enableRemark;
            set => SetProperty(ref enableRemark, value);
        }

        public bool WrittenRemark
        {
            get => writtenRemark;
            set => SetProperty(ref writtenRemark, value);
        }

        public TemplateSite SelectedSite
        {
            get => selectedSite;
            set
            {
                SetProperty(ref selectedSite, value);
            }
        }

        public TemplateCodeProject SelectedCodeProject
        {
            get => selectedCodeProject;
            set
            {
                SetProperty(ref selectedCodeProject, value);
            }
        }

        public bool ShowSite
        {
            get => showSite;
            set => SetProperty(ref showSite, value);
        }

        public bool ShowMobilityOptions
        {
            get => showMobilityOptions;
            set => SetProperty(ref showMobilityOptions, value);
        }

        public bool CanBeDriver
        {
            get => canBeDriver;
            set => SetProperty(ref canBeDriver, value);
        }

        /// <summary>
        /// A string view of a bool, suited to binding. Boolean.Parse accepts only "true" or
        /// "false", ignoring case and surrounding spaces, and throws on any other value, including
        /// null. With one person and a mobility status, this flag picks DRIVER or PASSENGER.
        /// </summary>
        public string IsDriverSelected
        {
            get => isDriverSelected.ToString();
            set => SetProperty(ref isDriverSelected, Boolean.Parse(value));
        }

        public TemplateSelectedPersonsSetStatus MorePersons
        {
            get => morePersons;
            set => SetProperty(ref morePersons, value);
        }

        /// <summary>
        /// Unselecting the site leaves the project that was looked up for it in place.
        /// </summary>
        public ICommand UnselectSiteCommand => new Command(UnselectSite);

        /// <summary>
        /// Unselecting the project also hides the free-text remark field. RemarkAvailable is not
        /// changed here.
        /// </summary>
        public ICommand UnselectProjectCommand => new Command(UnselectProject);

        public string BadgeName
        {
            get => badgeName;
            set => SetProperty(ref badgeName, value);
        }

        public string RemarkText
        {
            get => remarkText;
            set => SetProperty(ref remarkText, value);
        }

        public bool Editing
        {
            get => editing;
            set => SetProperty(ref editing, value);
        }

        public bool Delete
        {
            get => delete;
            set => SetProperty(ref delete, value);
        }

        /// <summary>
        /// The TimeSpan is turned into a DateTime built from the same ticks so that it can be
        /// formatted as a time of day. For example, 14:05 shows as "14:05" in 24-hour notation and
        /// as "02:05 PM" otherwise, depending on the culture's designator. A negative span would
        /// throw in the DateTime constructor; the values set here come from TimeOfDay and are never
        /// negative.
        /// </summary>
        public TimeSpan SelectedTime
        {
            get => selectedTime;
            set
            {
                SetProperty(ref selectedTime, value);
                SelectedTimeString = null;
                var d = new DateTime(value.Ticks);
                if (dtS.Is24HourNotation())
                {
                    SelectedTimeString = d.ToString("HH:mm");
                }
                else
                {
                    SelectedTimeString = d.ToString("hh:mm tt");
                }
            }
        }

        public string SelectedTimeString
        {
            get => selectedTimeString;
            set => SetProperty(ref selectedTimeString, value);
        }

        public string UnitName
        {
            get => unitName;
            set => SetProperty(ref unitName, value);
        }

        public ImageSource UnitAvatar
        {
            get => unitAvatar;
            set => SetProperty(ref unitAvatar, value);
        }

        public ICommand DeleteStatusCommand => new Command(async () => await OnDeleteStatusCommand());

        /// <summary>
        /// The command parameter must be the TimePicker itself, since it is cast without a check.
        /// Focusing the picker opens it.
        /// </summary>
        private void OnOpenTimePicker(object obj)
        {
            ((TimePicker)obj).Focus();
        }

        public string Adress { get => adress; set => SetProperty(ref adress, value); }

        public ICommand ChangeStatusCommand => new Command(async () => await OnChangeStatusCommand());

        public ICommand SuggestedMomentsCommand => new Command(async () => await OnSuggestedMomentsCommand());

        public ICommand VehicleSearchCommand => new Command(async () => await RunIsBusyTaskAsync.Execute(async () => await OnVehicleSearch()));

        public ICommand AdressClickedCommand => new Command(async () => await RunIsBusyTaskAsync.Execute(async () => await OnAdressClicked()));

        public ICommand OpenTimePickerCommand => new Command<object>(OnOpenTimePicker);

        /// <summary>
        /// The popup hands back a moment and a flag. When the flag is true, the moment's end time
        /// and end location are taken; otherwise its start time and start location are.
        /// </summary>
        private async Task OnSuggestedMomentsCommand()
        {
            Action<UnitMomentMo, bool> selectTime = (time, to) =>
            {
                SelectedTime = to ? time.To.TimeOfDay : time.From.TimeOfDay;
                Adress = to ? time.ToLocation : time.FromLocation;
            };
            await PopupNavigation.Instance.PushAsync(new SuggestedMomentsView(selectTime));
        }

        /// <summary>
        /// Reset so the details for the newly picked status are loaded on the next appearance. The
        /// leaving flags go back to those the page was opened with, dropping any that a vehicle
        /// logout status set.
        /// </summary>
        private async Task OnChangeStatusCommand()
        {
            // Resetting init here makes OnAppearing reload the details, and with them the
            // prefills, once this page shows again after a new status is picked.
            init = true;
            LeavingVehicle = leavingVehicleOnOpen;
            DriverIsLeaving = driverIsLeavingOnOpen;
            // Opens status selection with QPGoBack set, and this page stays on the stack under it.
            await Shell.Current.GoToAsync($"SetStatusView?{nameof(SetStatusViewModel.QPGoBack)}={true}");
        }

        /// <summary>
        /// Asks for confirmation in a popup. The success callback deletes the identification
        /// remotely first and locally only if that worked. It then clears session.SelectedStatus
        /// and pops this page. If the server reports failure, the callback does nothing and the
        /// page stays.
        /// </summary>
        private async Task OnDeleteStatusCommand()
        {
            Action success = async () =>
            {
                (BralaVoResponse deleteStatus, UriMo uriMo) = await gateway.DeleteTimeIdentification(session.SelectedStatus.IdentificationId);
                if (deleteStatus.Success)
                {
                    await timeIdentificationsDao.DeleteIdentification(session.SelectedStatus.IdentificationId);
                    session.SelectedStatus = null;
                    await Shell.Current.Navigation.PopAsync();
                }
            };
            await PopupNavigation.Instance.PushAsync(new DeleteStatus(success));
        }

        /// <summary>
        /// Spaces become "+" for the map query; for example, "Main Street 5" becomes
        /// "Main+Street+5". Android gets a geo URI, iOS gets an Apple Maps URL, and other platforms
        /// open nothing. The adress field must be set before this runs.
        /// </summary>
        private async Task OnAdressClicked()
        {
            var formattedString = adress.Replace(" ", "+");

            if (Device.RuntimePlatform == Device.Android)
            {
                await Launcher.OpenAsync($"geo:0,0?q={formattedString}");
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                await Launcher.OpenAsync($"http://maps.apple.com/?q={formattedString}");
            }
        }

        /// <summary>
        /// The popup calls back with the chosen site. The project lookup is awaited before
        /// SelectedSite changes, so inside the callback the comparison is always against the
        /// previous selection.
        /// </summary>
        private async Task OnSiteSearch()
        {
            Action<TemplateSite> selectSite = async (TemplateSite site) =>
            {
                //Only get the project list if it wasn't the same site
                if (SelectedSite != site)
                {
                    await SearchProjectBySite(site.Id);
                }

                SelectedSite = site;
            };
            await PopupNavigation.Instance.PushAsync(new SelectSiteView(selectSite));
        }

        /// <summary>
        /// Opens vehicle selection with QPEditingStatus set.
        /// </summary>
        private async Task OnVehicleSearch()
        {
            await Shell.Current.GoToAsync($"SelectVehicleView?QPEditingStatus={true}");
        }

        /// <summary>
        /// Used when the Code search button is clicked.
        /// <c>OnCodeSearch</c> Launches a SelectCodeView popup and creates a delegate.
        /// </summary>
        private async Task OnCodeSearch()
        {
            // An "other" project turns on both the free-text remark and its availability. A listed
            // project turns both off. A null project leaves the current selection untouched.
            Action<TemplateCodeProject> selectCode = project =>
            {
                //Project can be null when the user clicks on 'Not listed'
                if (project != null)
                {
                    if (!project.IsOther)
                    {
                        SelectedCodeProject = project;
                        WrittenRemark = false;
                        RemarkAvailable = false;
                    }
                    else
                    {
                        SelectedCodeProject = project;
                        WrittenRemark = true;
                        RemarkAvailable = true;
                    }
                }
            };

            await PopupNavigation.Instance.PushAsync(new SelectCodeView(selectCode));
        }

        /// <summary>
        /// Looks up the project linked to the given site and selects it.
        /// </summary>
        private async Task SearchProjectBySite(long siteId)
        {
            (BralaVoResponse response, ProjectCodeMo responseMo) = await gateway.GetProjectBySite(Convert.ToInt64(siteId));

            // A successful reply with no project keeps whatever project was already selected.
            if (response.Success)
            {
                if (responseMo != null)
                {
                    // LastSelected is set to now, and SaveRecentCodes later stores it as the
                    // recent entry's CreateTime.
                    SelectedCodeProject = new TemplateCodeProject
                    {
                        Id = responseMo.Id,
                        Description = responseMo.Code,
                        Distance = responseMo.Distance,
                        LastSelected = DateTime.Now,
                        Start = responseMo.Start,
                        Stop = responseMo.Stop
                    };
                }
            }
            else
            {
                // On a failed lookup, the retry in normal mode opens the site popup again. In
                // suggestion mode, where no popup was shown, it repeats the lookup for the same
                // site id.
                if (!SuggestingStatus)
                {
                    await DataErrorView.Show(async () => await OnSiteSearch());
                }
                else
                {
                    await DataErrorView.Show(async () => await SearchProjectBySite(siteId));
                }
            }
        }

        /// <summary>
        /// Every route into confirmation goes through here: the confirm command, a parsed driver
        /// id, and most retry popups. The checks run in this order: status loaded, required code
        /// present, then unit present for mobility options.
        /// </summary>
        private async Task OnConfirmStatus()
        {
            if (Status == null)
            {
                return;
            }

            if (Status.CodeBehavior == CodeBehavior.REQUIRED && SelectedCodeProject == null)
            {
                // The popup gets no callback, so the user has to pick a code and confirm again.
                await PopupNavigation.Instance.PushAsync(new NoCodeWhenRequiredView(null), true);
                return;
            }

            // The unit check applies only when the mobility options are shown. The warning popup's
            // success callback continues with OnConfirmStatusHelper and skips the checks above.
            if (ShowMobilityOptions)
            {
                if (session.Login.RelatedUnit == null)
                {
                    Action success = async () => { await OnConfirmStatusHelper(); };
                    await PopupNavigation.Instance.PushAsync(new WarningMobilityStatusWithoutUnit(success), true);
                    return;
                }
            }

            await OnConfirmStatusHelper();
        }

        /// <summary>
        /// Used as a helper in <c>OnConfirmStatus</c> when there is a driver.
        /// </summary>
        private async Task OnConfirmStatusHelper()
        {
            // Builds one entry per selected person, plus the user if the user is selected, each
            // holding only a person id. Roles are added later by IsNotMobilityOrKnownDriver.
            var personIdentifications = new List<PersonIdentificationMo>();
            session.SelectedPersons.ForEach(p =>
            {
                personIdentifications.Add(new PersonIdentificationMo()
                {
                    Person = p.PersonId,
                });
            });
            if (session.User != null && session.User.IsSelected)
            {
                personIdentifications.Add(new PersonIdentificationMo()
                {
                    Person = session.User.PersonId,
                });
            }            


            // A false result means the driver selection page was opened. Posting resumes when that
            // page sets QPSelectedDriver on this page.
            if (await IsNotMobilityOrKnownDriver(personIdentifications))
            {
                await PostIdentifications(personIdentifications);
            }
        }

        /// <summary>
        /// Logs the selected persons off the vehicle: their driver rows are deleted and they are
        /// removed from DriverList. SelectedPersons is then refilled with the drivers who remain.
        /// For example, with drivers A, B and C and A selected, A is removed and SelectedPersons
        /// becomes B and C.
        /// </summary>
        private async Task RemoveDriversFromVehicle()
        {
            await driverDao.DeleteItems(session.SelectedPersons.Select(x => x.DatabaseId).ToList());

            foreach (var driver in session.SelectedPersons)
            {
                session.DriverList.Remove(driver);
            }

            session.SelectedPersons.Clear();

            foreach (var driver in session.DriverList)
            {
                session.SelectedPersons.Add(driver);
            }
        }

        /// <summary>
        /// Sends the identification, then records the results and navigates. Requires Status and
        /// session.SelectedStatus to be set.
        /// </summary>
        private async Task PostIdentifications(List<PersonIdentificationMo> personIdentifications)
        {
            // In edit mode, the chosen time on the original start date may not be later than now.
            // For example, a start date of today with 18:00 picked at 17:00 shows the error and
            // sends nothing.
            if (Editing)
            {
                var startDateTime = session.SelectedStatus.StartTime;
                if (startDateTime.Date + SelectedTime > DateTime.Now)
                {
                    await PopupNavigation.Instance.PushAsync(new ErrorTimeInFutureView());
                    return;
                }
            }


            // The early return above happens before IsBusy is set, so that path leaves IsBusy as
            // it was.
            IsBusy = true;

            (BralaVoResponse response, List<TimeIdentificationResponse> responseList) postResponse;
            // The remark text is copied onto every selected project, but only an "other" project
            // uses it as the posted code.
            if (SelectedCodeProject != null)
            {
                SelectedCodeProject.OtherCodeDescription = RemarkText;
            }

            // A null location is allowed and results in an identification without a coordinate.
            var gpsSuccess = await locationService.GetGpsLocationAsync();

            // For a new status, the timestamp is now. In edit mode it is the original start date
            // plus SelectedTime; for example, a start on some day at 08:00 with 09:30 picked gives
            // 09:30 on that day, and UseMoIdentificationTimestamp marks that this time is to be
            // used.
            TimeIdentificationMo schedule = new TimeIdentificationMo()
            {
                Code = SelectedCodeProject != null
                    && SelectedCodeProject.IsOther
                    ? SelectedCodeProject?.OtherCodeDescription
                    : SelectedCodeProject?.Description,

                Color = statusColor,
                IdentificationTimestamp = !Editing ?
                    DateTime.Now :
                    session.SelectedStatus.StartTime.Date +
                    SelectedTime,
                PersonIdentificationMos = personIdentifications,
                Status = Status.Status.Id,
                StatusDescription = Status.Status.Description,
                UnitName = session.Login.RelatedUnitName,
                Unit = session.Login.RelatedUnit,
                Coordinate = (gpsSuccess != null) ? new Coordinate { Latitude = gpsSuccess.Latitude, Longitude = gpsSuccess.Longitude } : null,
                Site = SelectedSite?.Id,
                UseMoIdentificationTimestamp = Editing,
                Edited = Editing
            };

            // When leaving the vehicle, the unit is removed from the identification even though it
            // was filled from the login above.
            if (LeavingVehicle)
            {
                schedule.Unit = null;
                schedule.UnitName = null;
            }

            // Only an existing identification is updated with PUT. A new one, including one added
            // in edit mode, is posted and carries a notification token.
            if (session.SelectedStatus.Editing)
            {
                postResponse = await gateway.PutTimeIdentification(session.SelectedStatus.IdentificationId, schedule);
            }
            else
            {
                schedule.NotificationToken = await App.ServiceProvider.GetRequiredService<ITokenService>().GetToken();
                postResponse = await gateway.PostTimeIdentification(schedule);
            }

            // A successful call can still hold per-person failures, marked by entries without an
            // IdentificationId. SuccesSetStatus is true when at least one person succeeded.
            if (postResponse.response.Success)
            {
                session.SuccesSetStatus = postResponse.responseList.Any(x => x.IdentificationId.HasValue);

                List<TimeIdentificationsModel> timeIdentifications = new List<TimeIdentificationsModel>();

                foreach (var item in postResponse.responseList)
                {
                    if (item.IdentificationId.HasValue)
                    {
                        // Each successful entry starts as a copy mapped from the posted
                        // identification. Its person, id, site and check-in fields are then
                        // overwritten, and its status id comes from session.SelectedStatus.
                        TimeIdentificationsModel timeIdentification = mapper.MapThis(schedule).To<TimeIdentificationsModel>();
                        timeIdentification.LoginId = driverDao.GetLoginId();
                        timeIdentification.Site = SelectedSite?.Id;
                        timeIdentification.SiteName = SelectedSite?.Description;
                        timeIdentification.IdentificationId = (long)item.IdentificationId;
                        timeIdentification.PersonId = item.Person.Person;
                        timeIdentification.StatusId = session.SelectedStatus.StatusId;
                        // The role is stored only for mobility statuses. A missing role becomes
                        // the enum's default value.
                        if (Status.Mobility)
                        {
                            timeIdentification.RoleType = item.Person.RoleType.GetValueOrDefault();
                        }

                        if (item.CheckinResponse != null)
                        {
                            timeIdentification.CheckinId = item.CheckinResponse.CheckinItemId;
                            timeIdentification.CheckinState = ConvertToCheckinState(item.CheckinResponse.CheckinState);
                        }

                        timeIdentifications.Add(timeIdentification);
                        // After the loop, LatestIdentification holds the last successful entry.
                        // FillInSuggestion reads its site and code.
                        session.LatestIdentification = timeIdentification;
                    }
                }

                // When editing, only the first result replaces the edited local row. A new status
                // inserts one row per successful person.
                if (timeIdentifications.Count > 0)
                {
                    if (session.SelectedStatus.Editing)
                    {
                        await timeIdentificationsDao.UpdateIdentification(session.SelectedStatus.IdentificationId, timeIdentifications[0]);
                    }
                    else
                    {
                        await timeIdentificationsDao.InsertAll(timeIdentifications);
                    }

                    await UpdateLocalDatabaseAndSession(timeIdentifications);

                    // Recent sites and codes are saved only when at least one person succeeded.
                    await SaveRecentSites();
                    await SaveRecentCodes();
                }

                // Partial failure: the loop collects the names of failed persons, found among
                // SelectedPersons or as the user. A failed entry without a person id stops the
                // loop and marks the whole save as failed. That case offers a full retry through
                // OnConfirmStatus; otherwise the failed names are listed, and the retry runs from
                // OnConfirmStatusHelper.
                if (postResponse.responseList.Any(x => !x.IdentificationId.HasValue))
                {
                    bool failed = false;
                    List<string> personsFailed = new List<string>();
                    foreach (var item in postResponse.responseList)
                    {
                        if (item.IdentificationId.HasValue)
                        {
                            personIdentifications.Remove(item.Person);
                            continue;
                        }
                        if (item.Person.Person.HasValue)
                        {
                            var selectedPerson = session.SelectedPersons.FirstOrDefault(x => x.PersonId == item.Person.Person.Value);
                            if (selectedPerson != null)
                            {
                                personsFailed.Add(selectedPerson.Name);
                            }
                            else if (session.User != null && session.User.PersonId == item.Person.Person.Value)
                            {
                                personsFailed.Add(session.User.Name);
                            }
                            continue;
                        }
                        failed = true;
                        break;
                    }

                    if (failed)
                    {
                        Action retry = () => { OnConfirmStatus(); };
                        await PopupNavigation.Instance.PushAsync(new FailedToSaveData(retry));
                    }
                    else
                    {
                        Action retry = () => { OnConfirmStatusHelper(); };
                        await PopupNavigation.Instance.PushAsync(new Time.Views.Popups.IdentificationErrorView(retry, personsFailed));
                    }
                }
                else
                {
                    // Every person succeeded. Where to go next depends on the leaving flags, the
                    // app view and the edit mode.
                    if (DriverIsLeaving || LeavingVehicle)
                    {
                        // In the vehicle view, the selected persons are logged off the vehicle
                        // first. If the driver left and other drivers remain, a new driver is
                        // chosen from the root page; otherwise the app returns to the root.
                        if (session.Login.AppView.Equals(TimeAppView.VEHICLE))
                        {
                            await RemoveDriversFromVehicle();

                            if (DriverIsLeaving && session.DriverList.Count > 0)
                            {
                                await Shell.Current.Navigation.PopToRootAsync(false);
                                await Shell.Current.GoToAsync("SelectDriverView");
                            }
                            else
                            {
                                await Shell.Current.Navigation.PopToRootAsync();
                            }
                        }
                        else if (session.Login.AppView.Equals(TimeAppView.PERSONAL))
                        {
                            // In the personal view, leaving clears every related-unit field on the
                            // login, stamps the time and saves the login locally.
                            session.Login.RelatedUnit = null;
                            session.Login.RelatedUnitName = null;
                            session.Login.RelatedUnitAvatarByteArr = null;
                            session.Login.RelatedUnitCategory = null;
                            session.Login.RelatedUnitTimeStamp = DateTime.Now;
                            await new LoginDao().Update(session.Login);

                            // Editing an existing identification pops one page. An identification
                            // added in edit mode first removes the page directly below this one,
                            // and then pops this one. The loop runs once, with b equal to 1. For a
                            // stack ending in P, Q and this page, Q is removed and the pop leaves
                            // P on top.
                            if (Editing)
                            {
                                if (session.SelectedStatus.Editing)
                                {
                                    await Shell.Current.Navigation.PopAsync();
                                }
                                else
                                {
                                    for (int b = 1; b < 2; b++)
                                    {
                                        Shell.Current.Navigation.RemovePage(Shell.Current.Navigation.NavigationStack[Shell.Current.Navigation.NavigationStack.Count - 2]);
                                    }
                                    await Shell.Current.Navigation.PopAsync();
                                }
                            }
                            else
                            {
                                await Shell.Current.Navigation.PopToRootAsync();
                            }
                        }
                    }
                    else
                    {
                        // Same navigation as the personal leaving case, without clearing the unit.
                        if (Editing)
                        {
                            if (session.SelectedStatus.Editing)
                            {
                                await Shell.Current.Navigation.PopAsync();
                            }
                            else
                            {
                                for (int b = 1; b < 2; b++)
                                {
                                    Shell.Current.Navigation.RemovePage(Shell.Current.Navigation.NavigationStack[Shell.Current.Navigation.NavigationStack.Count - 2]);
                                }
                                await Shell.Current.Navigation.PopAsync();
                            }
                        }
                        else
                        {
                            // A new status with no leaving clears the person-related session state
                            // before returning to the root.
                            session.ClearPersonRelatedInfo();
                            await Shell.Current.Navigation.PopToRootAsync();
                        }
                    }
                }

                timeIdentifications = null;
            }
            else
            {
                // Server reasons are recognised by searching the response content for the name
                // of the reason code. A missing site offers a site choice and then repeats the
                // confirmation.
                if (postResponse.response?.Content != null && postResponse.response.Content.Contains(ReasonPhrase.ERROR_TIMECLOCK_WITHOUT_SITE.ToString()))
                {
                    Action success = async () => { await OnConfirmStatus(); };
                    await PopupNavigation.Instance.PushAsync(new TimeClockWithoutSite(success));
                }
                else if (session.Login.AppView.Equals(TimeAppView.VEHICLE) && postResponse.response?.Content != null && postResponse.response.Content.Contains(ReasonPhrase.WRONG_ASSOCIATION.ToString()))
                {
                    // In the vehicle view, a wrong-association reply is logged with the unit id.
                    // The app then returns to the root, opens vehicle selection with
                    // QPFilterAppToken set, and explains the problem in a popup. A null unit is
                    // logged as an empty string.
                    logService.LogError(new Exception("Wrong unit association"), new Dictionary<string, string>() { { "VALUE", session.Login.RelatedUnit.ToString() } });

                    await Shell.Current.Navigation.PopToRootAsync();
                    await Shell.Current.GoToAsync($"SelectVehicleView?QPFilterAppToken={true}");

                    await PopupNavigation.Instance.PushAsync(new WrongUnitAssociation(), false);
                }
                else
                {
                    // Any other failure, including a missing content body, shows the generic save
                    // error with a full retry.
                    await SaveFailedErrorView.Show(async () => { await OnConfirmStatus(); });
                }
            }

            // IsBusy is cleared here after every path that passed the future-time check, once the
            // popups or navigation above have been awaited.
            IsBusy = false;
        }

        /// <summary>
        /// Maps the immediate check-in result to the stored state. SENT becomes SUBMITTED; ERROR,
        /// UPDATED and NOT_ALLOWED all become PENDING; IGNORE and any other value become IGNORE.
        /// </summary>
        private CheckinState ConvertToCheckinState(ImmediateCheckinState state)
        {
            switch (state)
            {
                case ImmediateCheckinState.IGNORE:
                    return CheckinState.IGNORE;
                case ImmediateCheckinState.ERROR:
                    return CheckinState.PENDING;
                case ImmediateCheckinState.SENT:
                    return CheckinState.SUBMITTED;
                case ImmediateCheckinState.UPDATED:
                    return CheckinState.PENDING;
                case ImmediateCheckinState.NOT_ALLOWED:
                    return CheckinState.PENDING;
                default:
                    return CheckinState.IGNORE;
            }
        }

        /// <summary>
        /// Sets the mobility roles on the entries and returns whether posting can go on. A status
        /// without mobility returns true and leaves every role unset.
        /// </summary>
        private async Task<bool> IsNotMobilityOrKnownDriver(List<PersonIdentificationMo> personIdentifications)
        {
            if (Status.Mobility)
            {
                // A single person's role comes from the IsDriverSelected switch on this page.
                if (personIdentifications.Count == 1)
                {
                    if (isDriverSelected)
                    {
                        personIdentifications.First().RoleType = PersonRoleType.DRIVER;
                    }
                    else
                    {
                        personIdentifications.First().RoleType = PersonRoleType.PASSENGER;
                    }
                }
                else
                {
                    // A driver picked on the driver selection page makes that person DRIVER and
                    // everyone else PASSENGER, so the page is not opened again.
                    if (selectedDriver != null)
                    {
                        foreach (var id in personIdentifications)
                        {
                            if (id.Person == selectedDriver)
                            {
                                id.RoleType = PersonRoleType.DRIVER;
                            }
                            else
                            {
                                id.RoleType = PersonRoleType.PASSENGER;
                            }
                        }
                    }
                    else
                    {
                        // No driver is known yet. Each person config updates that person's
                        // CanBeDriver, which is true only when they may switch and may drive.
                        // Persons who may switch but not drive become PASSENGER. Persons who
                        // cannot switch keep no role.
                        List<PersonIdentificationMo> personsWithoutDriver = new List<PersonIdentificationMo>();

                        if (personStatusConfigs != null)
                        {
                            foreach (var personConfig in personStatusConfigs)
                            {
                                if (personConfig.Person.Person != null)
                                {
                                    if (session.User != null && session.User.PersonId == personConfig.Person.Person.Value)
                                    {
                                        session.User.CanBeDriver = personConfig.CanChangePassengerDriver && personConfig.CanBeDriver;
                                    }
                                    else
                                    {
                                        var selectedPerson = session.SelectedPersons.Where(x => x.PersonId == personConfig.Person.Person.Value).FirstOrDefault();
                                        if (selectedPerson != null)
                                        {
                                            selectedPerson.CanBeDriver = personConfig.CanChangePassengerDriver && personConfig.CanBeDriver;
                                        }
                                    }

                                    if (personConfig.CanChangePassengerDriver)
                                    {
                                        if (personConfig.CanBeDriver)
                                        {
                                            personsWithoutDriver.Add(personConfig.Person);
                                        }
                                        else
                                        {
                                            // Every entry must carry a person id here, since
                                            // .Value is read without a check.
                                            var id = personIdentifications.Where(x => x.Person.Value == personConfig.Person.Person.Value).FirstOrDefault();
                                            if (id != null)
                                            {
                                                id.RoleType = PersonRoleType.PASSENGER;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // If anyone may become the driver, the choice is left to the driver
                        // selection page. For example, three persons of whom two may drive lead
                        // there; if none may drive, this returns true with the passengers set.
                        if (personsWithoutDriver.Count > 0)
                        {
                            await Shell.Current.GoToAsync($"SelectDriverView?QPGoBack={true}");
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Keeps at most ten recent sites. A new site first drops the last entry of the list from
        /// SelectRecent when that list already holds ten or more, so ten entries stay ten after the
        /// insert. A site already present is updated in place under its existing row Id, with its
        /// CreateTime taken from LastSelected.
        /// </summary>
        private async Task SaveRecentSites()
        {
            if (SelectedSite != null)
            {
                RecentSitesDao recentSite = new RecentSitesDao();
                List<SiteModel> recentSites = await recentSite.SelectRecent(true);
                SiteModel recentSitesDb = recentSites.FirstOrDefault(x => x.SiteId == SelectedSite.Id);

                if (recentSitesDb == null)
                {
                    if (recentSites.Count > 9)
                    {
                        await recentSite.Delete(recentSites[recentSites.Count - 1]);
                    }

                    SiteModel s = new SiteModel()
                    {
                        SiteId = SelectedSite.Id,
                        CreateTime = SelectedSite.LastSelected,
                        SiteDescription = SelectedSite.Description,
                        Distance = SelectedSite.Distance,
                        Start = SelectedSite.Start,
                        Stop = SelectedSite.Stop,
                        LoginId = recentSite.GetLoginId()
                    };

                    await recentSite.Insert(s);
                }
                else
                {
                    SiteModel s = new SiteModel()
                    {
                        Id = recentSitesDb.Id,
                        SiteId = selectedSite.Id,
                        CreateTime = SelectedSite.LastSelected,
                        SiteDescription = SelectedSite.Description,
                        Distance = SelectedSite.Distance,
                        Start = SelectedSite.Start,
                        Stop = SelectedSite.Stop,
                        LoginId = recentSite.GetLoginId()
                    };
                    await recentSite.Update(s);
                }
            }
        }

        /// <summary>
        /// Same ten-entry rule as SaveRecentSites, applied to project codes and keyed on the
        /// project code id.
        /// </summary>
        private async Task SaveRecentCodes()
        {
            if (SelectedCodeProject != null)
            {
                List<ProjectCodeModel> recentProjectCodes = await recentProjectCodesDao.SelectRecent(true);
                ProjectCodeModel recentProjectCodesDb = recentProjectCodes.FirstOrDefault(x => x.ProjectCodeId == SelectedCodeProject.Id);

                if (recentProjectCodesDb == null)
                {
                    if (recentProjectCodes.Count > 9)
                    {
                        await recentProjectCodesDao.Delete(recentProjectCodes[recentProjectCodes.Count - 1]);
                    }

                    ProjectCodeModel projectCode = new ProjectCodeModel()
                    {
                        ProjectCodeId = SelectedCodeProject.Id,
                        CreateTime = SelectedCodeProject.LastSelected,
                        Code = SelectedCodeProject.Description,
                        Distance = SelectedCodeProject.Distance,
                        Start = SelectedCodeProject.Start,
                        Stop = SelectedCodeProject.Stop,
                        LoginId = recentProjectCodesDao.GetLoginId()
                    };

                    await recentProjectCodesDao.Insert(projectCode);
                }
                else
                {
                    ProjectCodeModel projectCode = new ProjectCodeModel()
                    {
                        Id = recentProjectCodesDb.Id,
                        ProjectCodeId = selectedCodeProject.Id,
                        CreateTime = SelectedCodeProject.LastSelected,
                        Code = SelectedCodeProject.Description,
                        Distance = SelectedCodeProject.Distance,
                        Start = SelectedCodeProject.Start,
                        Stop = SelectedCodeProject.Stop,
                        LoginId = recentProjectCodesDao.GetLoginId()
                    };
                    await recentProjectCodesDao.Update(projectCode);
                }
            }
        }

        /// <summary>
        /// Copies the new status onto the local rows and session objects of each successful person,
        /// depending on the app view. Other views change nothing. IsBusy is set and cleared here as
        /// well.
        /// </summary>
        private async Task UpdateLocalDatabaseAndSession(List<Time.Database.Tables.TimeIdentificationsModel> identifications)
        {
            IsBusy = true;

            TimeAppView appView = session.Login.AppView;
            switch (appView)
            {
                case TimeAppView.PERSONAL:
                    // Team member rows are loaded only when persons other than the user are
                    // selected. Otherwise the list stays empty and no row can match.
                    List<TeamMemberModel> team = new List<TeamMemberModel>();
                    if (session.SelectedPersons.Count > 0)
                    {
                        team = await teamMemberDao.SelecTeamMembers(true);
                    }

                    foreach (var item in identifications)
                    {
                        if (item.PersonId != null)
                        {
                            // The user's session copy gets the new status and project and is
                            // deselected. The loop then skips the team member updates for the
                            // user.
                            if (session.User != null && session.User.PersonId == item.PersonId.Value)
                            {
                                session.User.Status = new StatusModel()
                                {
                                    StatusId = session.SelectedStatus.StatusId,
                                    StatusDescription = session.SelectedStatus.StatusDescription,
                                    Color = session.SelectedStatus.StatusColor,
                                    StatusStartTime = item.IdentificationTimestamp
                                };
                                session.User.Project = SelectedCodeProject?.Description;
                                session.User.IsSelected = false;
                                session.User.PassengerBadge = false;

                                // Only an identification with a site updates the check-in state.
                                // LastSync is cleared at the same time.
                                if (item.Site != null)
                                {
                                    session.CurrentCheckinState.LastCheckinId = item.CheckinId;
                                    session.CurrentCheckinState.LastCheckinSite = item.SiteName;
                                    session.CurrentCheckinState.LastCheckinState = item.CheckinState;
                                    session.LastSync = null;
                                }

                                continue;
                            }

                            // A person can be updated both in the stored team member rows and in
                            // the session's TeamMembers list; each is matched separately.
                            TeamMemberModel found = team.FirstOrDefault(x => x.PersonId == item.PersonId.Value);
                            if (found != null)
                            {
                                found.StatusId = session.SelectedStatus.StatusId;
                                found.StatusDescription = session.SelectedStatus.StatusDescription;
                                found.StatusColor = session.SelectedStatus.StatusColor;
                                found.StatusStartTime = item.IdentificationTimestamp;

                                await teamMemberDao.Update(found);
                            }

                            PersonModel found2 = session.TeamMembers.FirstOrDefault(d => d.PersonId == item.PersonId.Value);
                            if (found2 != null)
                            {
                                found2.Status = new StatusModel()
                                {
                                    StatusId = session.SelectedStatus.StatusId,
                                    StatusDescription = session.SelectedStatus.StatusDescription,
                                    Color = session.SelectedStatus.StatusColor,
                                    StatusStartTime = item.IdentificationTimestamp
                                };

                                found2.IsSelected = false;
                                found2.PassengerBadge = false;
                                found2.Project = SelectedCodeProject?.Description;
                                // IsDriver changes only for mobility statuses, so other statuses
                                // keep the current flag.
                                if (Status.Mobility)
                                {
                                    found2.IsDriver = item.RoleType == PersonRoleType.DRIVER;
                                }
                            }
                        }
                    }
                    break;
                case TimeAppView.VEHICLE:
                    // The vehicle view skips this whole update when leaving, because
                    // RemoveDriversFromVehicle deletes those driver rows afterwards. It needs the
                    // login's RelatedUnit and each entry's PersonId to be set.
                    if (!LeavingVehicle)
                    {
                        List<DriverModel> drivers = await driverDao.SelectDrivers(session.Login.RelatedUnit.Value, true);
                        foreach (var item in identifications)
                        {
                            DriverModel driver = drivers.FirstOrDefault(d => d.PersonId == item.PersonId.Value);
                            if (driver != null)
                            {
                                driver.StatusId = session.SelectedStatus.StatusId;
                                driver.StatusDescription = session.SelectedStatus.StatusDescription;
                                driver.StatusColor = session.SelectedStatus.StatusColor;
                                driver.StatusStartTime = item.IdentificationTimestamp;

                                if (Status.Mobility)
                                {
                                    // When this person becomes the driver, a stored driver flag on
                                    // another person is cleared and saved. This person's flag is
                                    // then set from the returned role.
                                    var oldDriver = drivers.Where(x => x.IsDriver).FirstOrDefault();

                                    if (oldDriver != null && oldDriver.PersonId != driver.PersonId && item.RoleType == PersonRoleType.DRIVER)
                                    {
                                        oldDriver.IsDriver = false;
                                        await driverDao.Update(oldDriver);
                                    }

                                    driver.IsDriver = item.RoleType == PersonRoleType.DRIVER;
                                }
                                await driverDao.Update(driver);
                            }

                            // The session's DriverList gets the same status, deselection and
                            // driver-flag rule as the stored rows, without saving.
                            PersonModel found = session.DriverList.FirstOrDefault(d => d.PersonId == item.PersonId);
                            if (found != null)
                            {
                                found.Status = new StatusModel()
                                {
                                    StatusId = session.SelectedStatus.StatusId,
                                    StatusDescription = session.SelectedStatus.StatusDescription,
                                    Color = session.SelectedStatus.StatusColor,
                                    StatusStartTime = item.IdentificationTimestamp
                                };

                                found.IsSelected = false;
                                found.PassengerBadge = false;
                                found.Project = SelectedCodeProject?.Description;

                                if (Status.Mobility)
                                {
                                    var oldDriver = session.DriverList.Where(x => x.IsDriver).FirstOrDefault();
                                    if (oldDriver != null && oldDriver.PersonId != found.PersonId && item.RoleType == PersonRoleType.DRIVER)
                                    {
                                        oldDriver.IsDriver = false;
                                    }

                                    found.IsDriver = item.RoleType == PersonRoleType.DRIVER;
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }

            IsBusy = false;
        }

        /// <summary>
        /// The command parameter is ignored; only the selection is cleared.
        /// </summary>
        private void UnselectSite(object obj)
        {
            SelectedSite = null;
        }

        private void UnselectProject(object obj)
        {
            SelectedCodeProject = null;
            WrittenRemark = false;
        }

        /// <summary>
        /// Checks camera permission, then scans. A null scan result skips everything else. On
        /// success the scanned site is selected directly, with no project lookup as the site popup
        /// does. A failure is shown as no internet when there is no connection and as an invalid
        /// site otherwise, and both retries start a new scan.
        /// </summary>
        private async Task OnScanSiteQr()
        {
            IsBusy = true;

            IDevicePermissionService devicePermissionService = App.ServiceProvider.GetRequiredService<IDevicePermissionService>();
            IBarcodeScanService barcodeScanService = App.ServiceProvider.GetRequiredService<IBarcodeScanService>();
            bool cameraAccessIsGranted = await devicePermissionService.CheckPermissionGranted<Xamarin.Essentials.Permissions.Camera>();

            if (!cameraAccessIsGranted)
            {
                await PopupNavigation.Instance.PushAsync(new NoCameraPersmissionView(), true);
                IsBusy = false;
                return;
            }

            var result = await barcodeScanService.Scan(true, null, Strings.scanSite);
            if (result != null)
            {
                SiteScanRequest siteScanRequest = new SiteScanRequest()
                {
                    RszRegistrationId = result.Text
                };
                (BralaVoResponse response, SiteMo responseMo) = await gateway.PostSitesScan(siteScanRequest);

                if (response.Success)
                {
                    // LastSelected is not set here, so SaveRecentSites stores this property's
                    // default as CreateTime.
                    SelectedSite = new TemplateSite { Id = responseMo.Id, Description = responseMo.Description, Distance = responseMo.Distance, Start = responseMo.Start, Stop = responseMo.Stop };
                }
                else
                {
                    if (!await App.ServiceProvider.GetRequiredService<INoInternetService>().HasInternet(false))
                    {
                        Action retry = async () => { await OnScanSiteQr(); };
                        await PopupNavigation.Instance.PushAsync(new NoInternetView(retry));
                    }
                    else
                    {
                        // The scanned text is logged only when a connection exists, so the failure
                        // is taken to be the code itself.
                        logService.LogError(new Exception("Invalid site scanned"), new Dictionary<string, string>() { { "VALUE", result.Text } });

                        Action retry = async () => { await OnScanSiteQr(); };
                        await PopupNavigation.Instance.PushAsync(new InvalidScannedSiteView(retry));
                    }
                }
            }

            IsBusy = false;
        }

        /// <summary>
        /// Same flow as the site scan, but for a project code. The remark switches are not changed,
        /// unlike when a code is picked from the popup.
        /// </summary>
        private async Task OnScanCodeQr()
        {
            IsBusy = true;

            IDevicePermissionService devicePermissionService = App.ServiceProvider.GetRequiredService<IDevicePermissionService>();
            IBarcodeScanService barcodeScanService = App.ServiceProvider.GetRequiredService<IBarcodeScanService>();
            bool cameraAccessIsGranted = await devicePermissionService.CheckPermissionGranted<Xamarin.Essentials.Permissions.Camera>();

            if (!cameraAccessIsGranted)
            {
                await PopupNavigation.Instance.PushAsync(new NoCameraPersmissionView(), true);
                IsBusy = false;
                return;
            }

            var result = await barcodeScanService.Scan(true, null, Strings.scanCode);
            if (result != null)
            {
                ProjectCodeScanRequest projectCodeScanRequest = new ProjectCodeScanRequest()
                {
                    Code = result.Text
                };

                (BralaVoResponse response, ProjectCodeMo responseMo) = await gateway.PostProjectsScan(projectCodeScanRequest);
                if (response.Success)
                {
                    SelectedCodeProject = new TemplateCodeProject
                    {
                        Id = responseMo.Id,
                        Description = responseMo.Code,
                        Distance = responseMo.Distance,
                        Start = responseMo.Start,
                        Stop = responseMo.Stop
                    };
                }
                else
                {
                    if (!await App.ServiceProvider.GetRequiredService<INoInternetService>().HasInternet(false))
                    {
                        Action retry = async () => { await OnScanCodeQr(); };
                        await PopupNavigation.Instance.PushAsync(new NoInternetView(retry));
                    }
                    else
                    {
                        logService.LogError(new Exception("Invalid code scanned"), new Dictionary<string, string>() { { "VALUE", result.Text } });

                        Action retry = async () => { await OnScanCodeQr(); };
                        await PopupNavigation.Instance.PushAsync(new InvalidScannedCodeView(retry));
                    }
                }
            }

            IsBusy = false;
        }


        /// <summary>
        /// Refreshes the selected status and unit when editing, and loads <c>StatusDetails</c> the first time the page appears.
        /// </summary>
        public async void OnAppearing()
        {
            // In edit mode, the header is refreshed on every appearance, because picking another
            // status changes session.SelectedStatus while this page stays on the stack.
            if (Editing)
            {
                SetSelectedStatus = session.SelectedStatus.StatusDescription;
                StatusColor = session.SelectedStatus.StatusColor;
                UnitName = session.SelectedStatus.UnitName;
                // On the first appearance of an identification added in edit mode, the unit name
                // falls back from the status to the login's unit. The unit id is filled from the
                // login only when a name exists and no id is set.
                if (session.SelectedStatus.AddEditing && init)
                {
                    UnitName = session.SelectedStatus.UnitName != null ? session.SelectedStatus.UnitName : (session.Login.RelatedUnitName != null) ? session.Login.RelatedUnitName : null;
                    if (UnitName != null && session.SelectedStatus.UnitId == null)
                    {
                        session.SelectedStatus.UnitId = session.Login.RelatedUnit == null ? null : session.Login.RelatedUnit;
                    }
                }
                // A stored avatar is used when present. Otherwise the small avatar is fetched by
                // UnitId, which must then be set. A successful reply with no avatars clears the
                // image, and a failed reply keeps the current one. The stream factory creates a
                // new MemoryStream on every call, so the image can be read more than once.
                if (UnitName != null)
                {
                    (BralaVoResponse response, EntityAvatarBatchResponse entityAvatarBatchResponse) res;
                    if (session.SelectedStatus.UnitAvatar != null)
                    {
                        UnitAvatar = ImageSource.FromStream(() => new MemoryStream(session.SelectedStatus.UnitAvatar));
                    }
                    else
                    {
                        res = await gateway.PostEntityAvatarsBatch(new EntityAvatarBatchRequest
                        {
                            EntityIds = new List<long>
                            {
                                session.SelectedStatus.UnitId.Value
                            },
                            EntityType = GroupType.UNIT,
                            Format = AvatarFormatMo.SMALL
                        });
                        if (res.response.Success)
                        {
                            if (res.entityAvatarBatchResponse.EntityAvatars.Count > 0)
                            {
                                UnitAvatar = ImageSource.FromStream(() => new MemoryStream(res.entityAvatarBatchResponse.EntityAvatars[0].Data));
                            }
                            else
                            {
                                UnitAvatar = null;
                            }
                        }
                    }
                }
            }

            // init is cleared before the load is awaited, so an appearance during loading does not
            // start a second load. The header follows the status whose details are loaded, which
            // "Change status" may have replaced.
            if (init)
            {
                init = false;
                SetSelectedStatus = session.SelectedStatus.StatusDescription;
                StatusColor = session.SelectedStatus.StatusColor;
                await LoadStatusDetails();
            }
        }

        public void OnDisappearing()
        {
        }

        /// <summary>
        /// Loads the status details for the selected persons plus the user, if selected. Persons
        /// without an id are left out of the request. No request is made when the status has no id,
        /// but the edit-mode time and fields below are still set.
        /// </summary>
        private async Task LoadStatusDetails()
        {
            IsBusy = true;

            Xamarin.Essentials.Location deviceLocation = await locationService.GetGpsLocationAsync();

            List<PersonModel> persons = session.SelectedPersons.ToList();

            if (session.User != null && session.User.IsSelected)
            {
                persons.Add(session.User);
            }

            SetMorePersons(persons);

            TimeStatusDetailsRequest request = new TimeStatusDetailsRequest()
            {
                Persons = persons.Where(x => x.PersonId != null).Select(x => x.PersonId.Value).ToList(),
                Coordinate = deviceLocation != null
                    ? new Coordinate
                    {
                        Latitude = deviceLocation.Latitude,
                        Longitude = deviceLocation.Longitude
                    }
                    : null,
                Unit = session.Login.RelatedUnit
            };

            if (session.SelectedStatus.StatusId != null)
            {
                (BralaVoResponse response, TimeStatusDetailsMo responseMo) = await gateway.PostTimeStatusesDetails((long)session.SelectedStatus.StatusId, request);
                if (response.Success)
                {
                    personStatusConfigs = responseMo.PersonStatusConfigs;

                    // Mobility options appear only when exactly one person config exists and it
                    // allows switching. With two persons, the options stay hidden even if both may
                    // switch.
                    ShowMobilityOptions = responseMo.Mobility && personStatusConfigs != null && personStatusConfigs.Count == 1 && personStatusConfigs.First().CanChangePassengerDriver;
                    // Driving is possible when the status is not passenger-only and configs are
                    // present. With exactly one config, that person must be allowed to drive. With
                    // exactly one person, that person must not have a passenger badge. For two
                    // configs and two persons, only the first condition and the presence of
                    // configs count.
                    CanBeDriver = !responseMo.Passenger && personStatusConfigs != null && (personStatusConfigs.Count != 1 || personStatusConfigs.First().CanBeDriver) && (persons.Count == 1 ? !persons.First().PassengerBadge : true);

                    // A vehicle logout status turns on leaving, and also driver leaving when any
                    // of these persons is a driver. OnChangeStatusCommand restores the values from
                    // when the page opened, undoing these.
                    if (responseMo.VehicleLogout)
                    {
                        LeavingVehicle = true;

                        if (persons.Any(x => x.IsDriver))
                        {
                            driverIsLeaving = true;
                        }
                    }

                    SiteModel recentSite = null;
                    ProjectCodeModel recentProjectCode = null;

                    RecentSitesDao recentSites = new RecentSitesDao();

                    // The newest recent site and code are read first, to be the autofill fallback
                    // in CheckConfig.
                    List<SiteModel> recentS = await recentSites.SelectMostRecent(1);
                    if (recentS != null && recentS.Count > 0)
                    {
                        recentSite = recentS[0];
                    }

                    RecentProjectCodesDao recentProjectCodesDao = new RecentProjectCodesDao();
                    List<ProjectCodeModel> recentP = await recentProjectCodesDao.SelectMostRecent(1);
                    if (recentP != null && recentP.Count > 0)
                    {
                        recentProjectCode = recentP[0];
                    }

                    // Status is assigned just before CheckConfig because CheckConfig and
                    // FillInSuggestion read it.
                    Status = responseMo;
                    await CheckConfig(recentSite, recentProjectCode);
                }
                else
                {
                    // The failure handling mirrors PostIdentifications, except that the site and
                    // generic retries reload the details instead of confirming.
                    if (response?.Content != null && response.Content.Contains(ReasonPhrase.ERROR_TIMECLOCK_WITHOUT_SITE.ToString()))
                    {
                        Action retry = async () => await LoadStatusDetails();
                        await PopupNavigation.Instance.PushAsync(new TimeClockWithoutSite(retry));
                    }
                    else if (TimeAppView.VEHICLE.Equals(session.Login.AppView) && response?.Content != null && response.Content.Contains(ReasonPhrase.WRONG_ASSOCIATION.ToString()))
                    {
                        logService.LogError(new Exception("Wrong unit association"), new Dictionary<string, string>() { { "VALUE", session.Login.RelatedUnit.ToString() } });

                        await Shell.Current.Navigation.PopToRootAsync();
                        await Shell.Current.GoToAsync($"SelectVehicleView?QPFilterAppToken={true}");

                        await PopupNavigation.Instance.PushAsync(new WrongUnitAssociation());
                    }
                    else
                    {
                        Action retry = async () => await LoadStatusDetails();
                        await DataErrorView.Show(retry);
                    }
                }

            }

            // An existing identification shows its own time. One added in edit mode adds the
            // current hour and minute to its start time; for example, a start at midnight with the
            // current time 14:37 gives 14:37.
            if (Editing)
            {
                if (session.SelectedStatus.Editing)
                {
                    SelectedTime = session.SelectedStatus.StartTime.TimeOfDay;
                }
                else
                {
                    var stime = session.SelectedStatus.StartTime;
                    stime = stime.AddHours(DateTime.Now.Hour);
                    stime = stime.AddMinutes(DateTime.Now.Minute);
                    SelectedTime = stime.TimeOfDay;
                }
                // This runs after CheckConfig, so in edit mode the stored site and project replace
                // any autofill. They carry only descriptions, with default ids.
                SetSelectedStatusFields();
            }

            IsBusy = false;
        }

        private void SetSelectedStatusFields()
        {
            SelectedSite = session.SelectedStatus.Site == null
                ? null
                : new TemplateSite()
                {
                    Description = session.SelectedStatus.Site
                };

            SelectedCodeProject = session.SelectedStatus.Project == null
                ? null
                : new TemplateCodeProject()
                {
                    Description = session.SelectedStatus.Project
                };
        }

        /// <summary>
        /// Shows at most two avatars, with the rest as a count. For five persons, NOPersons is 5,
        /// MoreThen2 is set, NOPersonsNV is 3, and the first two are shown. Two persons set neither
        /// flag.
        /// </summary>
        private void SetMorePersons(List<PersonModel> persons)
        {
            MorePersons = new TemplateSelectedPersonsSetStatus();
            MorePersons.NOPersons = persons.Count;

            if (persons.Count == 1)
            {
                MorePersons.OnePerson = true;
            }
            if (persons.Count > 2)
            {
                MorePersons.MoreThen2 = true;
                MorePersons.NOPersonsNV = persons.Count - 2;
            }

            Avatars.Clear();
            for (int i = 0; i < persons.Count; i++)
            {
                if (i >= 2)
                {
                    break;
                }
                Avatars.Add(persons[i]);
            }
        }

        /// <summary>
        /// Site and code are each chosen in order: the status prefill, then the most recent entry,
        /// then none. A disabled autofill switch always clears the selection.
        /// </summary>
        private async Task CheckConfig(SiteModel recentSite, ProjectCodeModel recentProjectCode)
        {
            if (TimeConfig.AutofillSite)
            {
                if (Status.PrefillSite != null)
                {
                    SelectedSite = new TemplateSite()
                    {
                        Description = Status.PrefillSite.Description,
                        Distance = Status.PrefillSite.Distance,
                        Id = Status.PrefillSite.Id
                    };
                }
                else if (recentSite != null)
                {
                    SelectedSite = new TemplateSite()
                    {
                        Id = recentSite.SiteId,
                        Description = recentSite.SiteDescription,
                        Distance = recentSite.Distance
                    };
                }
                else
                {
                    SelectedSite = null;
                }
            }
            else
            {
                SelectedSite = null;
            }

            if (TimeConfig.AutofillComment)
            {
                if (Status.PrefillCode != null)
                {
                    SelectedCodeProject = new TemplateCodeProject()
                    {
                        Id = Status.PrefillCode.Id,
                        Distance = Status.PrefillCode.Distance,
                        Description = Status.PrefillCode.Code
                    };
                }
                else if (recentProjectCode != null)
                {
                    SelectedCodeProject = new TemplateCodeProject()
                    {
                        Id = recentProjectCode.ProjectCodeId,
                        Description = recentProjectCode.Code,
                        Distance = recentProjectCode.Distance
                    };
                }
                else
                {
                    SelectedCodeProject = null;
                }
            }
            else
            {
                SelectedCodeProject = null;
            }

            // The code picker is enabled only for statuses with codes that do not forbid them. The
            // written remark is for statuses without codes that allow a custom one; for example,
            // HasCodes false with AllowCustomCode true gives a written remark and no picker.
            EnableRemark = Status.CodeBehavior != CodeBehavior.NONE && Status.HasCodes;
            WrittenRemark = !Status.HasCodes && Status.AllowCustomCode;
            session.AllowCustomCode = Status.AllowCustomCode;
            // The site is shown only for new identifications of statuses with sites, when check-in
            // is configured and the view is not the time clock.
            ShowSite = !Editing && Status.HasSites && TimeConfig.HasCheckin && !(session.Login.AppView == TimeAppView.TIMECLOCK);

            // The suggestion fill runs last, so its site and code override the autofill above.
            if (SuggestingStatus)
            {
                await FillInSuggestion();
            }
        }

        /// <summary>
        /// Requires at least one selected person and session.LatestIdentification. The site is
        /// matched by id among the recent sites and followed by a project lookup. The code is then
        /// matched by its text, so a matching recent code replaces the project found for the site.
        /// </summary>
        private async Task FillInSuggestion()
        {
            var selectedPerson = session.SelectedPersons.FirstOrDefault();
            BadgeName = selectedPerson.Name;

            if (ShowSite)
            {
                RecentSitesDao recentSitesDao = new RecentSitesDao();
                var sites = await recentSitesDao.SelectRecent(true);
                var recentSite = sites.FirstOrDefault(x => x.SiteId == session.LatestIdentification.Site);

                if (recentSite != null)
                {
                    SelectedSite = new TemplateSite { Id = recentSite.SiteId, Description = recentSite.SiteDescription, Distance = recentSite.Distance, LastSelected = recentSite.CreateTime, Start = recentSite.Start, Stop = recentSite.Stop };

                    await SearchProjectBySite(recentSite.SiteId);
                }
            }

            if (EnableRemark)
            {
                RecentProjectCodesDao recentProjectCodesDao = new RecentProjectCodesDao();
                var codes = await recentProjectCodesDao.SelectRecent(true);
                var recentCode = codes.FirstOrDefault(x => x.Code == session.LatestIdentification.Code);

                if (recentCode != null)
                {
                    SelectedCodeProject = new TemplateCodeProject { Description = recentCode.Code, Distance = recentCode.Distance, Id = recentCode.ProjectCodeId, Start = recentCode.Start, Stop = recentCode.Stop, LastSelected = recentCode.CreateTime };
                }
            }

            // Suggestions always start with the person as passenger, through the string form that
            // IsDriverSelected parses.
            IsDriverSelected = "false";
        }
    }
}
