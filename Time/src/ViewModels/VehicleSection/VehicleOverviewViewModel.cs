/*
 * Drives a screen listing the people on the unit tied to the current login, where the user selects
 * people and sends them on to status, leave, driver-change and person-detail screens by filling
 * session.SelectedPersons before navigating. LoadVehicle rebuilds session.DriverList from locally
 * stored driver rows when that list is empty or session.ReloadVehicle is set, and Drivers mirrors
 * it for the view. CheckChecked recomputes the selection counters and flags after each selection
 * change. Badge scans go through HandleNfcScan, which asks the gateway for the person, stores them
 * through dataService, reloads the list and may offer to copy the latest identification's status.
 * OnAppearing registers the scan handler, loads the list and then runs SuggestStatus, in that
 * order.
 */
using Microsoft.Extensions.DependencyInjection;
using MvvmHelpers;
using DorvoRix.Services.Logging;
using DorvoRix.Utils;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Time.Database.Daos;
using Time.Database.Tables;
using Time.Models;
using Time.Services.Configuration;
using Time.Services.Database;
using Time.Services.Location;
using Time.Services.Session;
using Time.Utils;
using Time.ViewModels.Base;
using Time.Views.Popups;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Time.ViewModels.VehicleSection
{
    public class VehicleOverviewViewModel : ScanBaseViewModel
    {
        private readonly IBralaVoService gateway;

        private readonly ILogService logService;

        private readonly ISessionService session;

        private readonly IDataService dataService;

        private readonly ILocationService locationService;

        /// <summary>
        /// Reads the stored driver rows of the login's unit in LoadVehicle; SelectDriver uses its
        /// own local DriverDao instead.
        /// </summary>
        private readonly DriverDao driverDao;

        private readonly Mapper mapper;

        /// <summary>
        /// Copied once from TimeConfig in the constructor, so both suggestion paths use the value
        /// read when this instance was built.
        /// </summary>
        private bool suggestStatus;

        /// <summary>
        /// Holds the same PersonModel objects as session.DriverList after each ReplaceRange, so
        /// selection flags set on items here are also seen through the session list.
        /// </summary>
        public ObservableRangeCollection<PersonModel> Drivers { get; set; }

        private TemplateVehicleModel selectedVehicle;

        public TemplateVehicleModel SelectedVehicle
        {
            get => selectedVehicle;
            set => SetProperty(ref selectedVehicle, value);
        }
        private PersonModel selectedDriver;

        public PersonModel SelectedDriver
        {
            get => selectedDriver;
            set => SetProperty(ref selectedDriver, value);
        }


        /// <summary>
        /// Set by CheckChecked; SetStatus only navigates when it is true, and ChangeDriver uses it
        /// to choose between all people and only the selected ones.
        /// </summary>
        private bool someSelected;

        public bool SomeSelected
        {
            get => someSelected;
            set => SetProperty(ref someSelected, value);
        }


        private bool selectedAll;

        public bool SelectedAll
        {
            get => selectedAll;
            set => SetProperty(ref selectedAll, value);
        }

        private bool vehicleEmpty;

        public bool VehicleEmpty
        {
            get => vehicleEmpty;
            set => SetProperty(ref vehicleEmpty, value);
        }

        private TimeConfigService timeConfig;

        public TimeConfigService TimeConfig
        {
            get => timeConfig;
            set => SetProperty(ref timeConfig, value);
        }

        /// <summary>
        /// Raised at the start of a scan and cleared two seconds after the scan finishes by
        /// ResetNfcWithDelay, unless a newer scan has cancelled that delay.
        /// </summary>
        private bool isNFCScanning;

        public bool IsNFCScanning
        {
            get => isNFCScanning;
            set => SetProperty(ref isNFCScanning, value);
        }

        /// <summary>
        /// Set only after a successful person scan and cleared together with IsNFCScanning.
        /// </summary>
        private bool nfcSucces;

        public bool NFCSucces
        {
            get => nfcSucces;
            set => SetProperty(ref nfcSucces, value);
        }

        private string scannedName;

        public string ScannedName
        {
            get => scannedName;
            set => SetProperty(ref scannedName, value);
        }

        private int countSelected;

        public int CountSelected
        {
            get => countSelected;
            set => SetProperty(ref countSelected, value);
        }

        private bool canChangeDriver;

        public bool CanChangeDriver
        {
            get => canChangeDriver;
            set => SetProperty(ref canChangeDriver, value);
        }

        /// <summary>
        /// Belongs to the pending two-second reset of the latest scan. The next scan cancels it, so
        /// an older timer cannot clear the flags while a newer scan is being shown.
        /// </summary>
        private CancellationTokenSource cancelToken;

        /// <summary>
        /// Each getter returns a new Command instance. This one runs SelectPerson inside
        /// RunIsBusyTaskAsync.Execute.
        /// </summary>
        public ICommand SelectPersonCommand
        {
            get => new Command<PersonModel>(async item => await RunIsBusyTaskAsync.Execute(async () => await SelectPerson(item)));
        }

        public ICommand SelectAllCommand
        {
            get => new Command(() => SelectAll(true));
        }

        public ICommand DeSelectAllCommand
        {
            get => new Command(() => SelectAll(false));
        }

        public ICommand AddPersonCommand
        {
            get => new Command(async () => await AddPerson());
        }

        public ICommand ChangeDriverCommand
        {
            get => new Command(async () => await ChangeDriver());
        }

        public ICommand SetStatusCommand
        {
            get => new Command(async () => await SetStatus());
        }

        public ICommand LeaveVehicleCommand
        {
            get => new Command(async () => await LeaveVehicle());
        }

        public ICommand DriverSelectedCommand
        {
            get => new Command<PersonModel>(DriverSelected);
        }

        /// <summary>
        /// Does the same as DeSelectAllCommand: it clears every selection and recounts.
        /// </summary>
        public ICommand ClearSelectedCommand
        {
            get => new Command(() => SelectAll(false));
        }

        public ICommand NFCRequestCommand
        {
            get => new Command(() => StartiOSNfc());
        }

        /// <summary>
        /// Needs the registered ITimeConfigService to be a TimeConfigService, because the "as" cast
        /// gives null otherwise and the next line dereferences it. It also needs
        /// session.Login.RelatedUnit to hold a value, because .Value throws on an empty nullable.
        /// </summary>
        public VehicleOverviewViewModel()
        {
            TimeConfig = App.ServiceProvider.GetRequiredService<ITimeConfigService>() as TimeConfigService;
            suggestStatus = timeConfig.SuggestStatus;
            gateway = App.ServiceProvider.GetRequiredService<IBralaVoService>();
            logService = App.ServiceProvider.GetRequiredService<ILogService>();
            session = App.ServiceProvider.GetRequiredService<ISessionService>();
            dataService = App.ServiceProvider.GetRequiredService<IDataService>();
            locationService = App.ServiceProvider.GetRequiredService<ILocationService>();
            mapper = App.ServiceProvider.GetRequiredService<Mapper>();
            driverDao = new DriverDao();
            Drivers = new ObservableRangeCollection<PersonModel>();
            SelectedVehicle = new TemplateVehicleModel() { Id = session.Login.RelatedUnit.Value, Description = session.Login.RelatedUnitName, Category = session.Login.RelatedUnitCategory };
            Title = session.Login.RelatedUnitName;
        }

        /// <summary>
        /// Recounts first. When choosing from the list is turned off, the checkbox is shown only on
        /// selected people, which are those brought in or toggled by a badge scan.
        /// </summary>
        private void DriverSelected(PersonModel obj)
        {
            CheckChecked();
            if (!TimeConfig.AllowChoosePersonFromList)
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

        /// <summary>
        /// Copies the current selection into the session without checking that anything is
        /// selected, so the leave screen can open with an empty list.
        /// </summary>
        private async Task LeaveVehicle()
        {
            IsBusy = true;
            session.SelectedPersons.Clear();

            foreach (PersonModel item in Drivers)
            {
                if (item.IsSelected)
                {
                    session.SelectedPersons.Add(item);
                }
            }

            await Shell.Current.GoToAsync("LeaveVehicleView");
            IsBusy = false;
        }

        /// <summary>
        /// With nothing selected, this only toggles IsBusy and stays on the page.
        /// </summary>
        private async Task SetStatus()
        {
            IsBusy = true;

            if (SomeSelected)
            {
                session.SelectedPersons.Clear();

                foreach (PersonModel item in Drivers)
                {
                    if (item.IsSelected)
                    {
                        session.SelectedPersons.Add(item);
                    }
                }
                await Shell.Current.GoToAsync("SetStatusView");
            }

            IsBusy = false;
        }

        /// <summary>
        /// Builds the driver candidates. With nothing selected every listed person is considered,
        /// otherwise only the selected ones, and each must be able to drive, carry no passenger
        /// badge and not be flagged NeverDriver. Exactly one candidate is sent straight to
        /// SelectDriver. Zero or several candidates open the picker screen. For example, three
        /// people, none selected, two of them eligible, opens SelectDriverView.
        /// </summary>
        private async Task ChangeDriver()
        {
            IsBusy = true;

            // The count is checked on session.DriverList, but the loop below reads Drivers, which
            // holds the same people after LoadVehicle.
            if (session.DriverList.Count > 0)
            {
                session.SelectedPersons.Clear();

                foreach (PersonModel item in Drivers)
                {
                    if (!SomeSelected || item.IsSelected)
                    {
                        if (item.CanBeDriver && !item.PassengerBadge && !item.NeverDriver)
                        {
                            session.SelectedPersons.Add(item);
                        }
                    }
                }

                if (session.SelectedPersons.Count == 1)
                {
                    await SelectDriver(session.SelectedPersons.First());
                }
                else
                {
                    await Shell.Current.GoToAsync("SelectDriverView");
                }
            }

            IsBusy = false;
        }

        /// <summary>
        /// Sets the driver of the login's unit on the server and then mirrors the change locally. A
        /// null result from the stored-driver query skips the whole call.
        /// </summary>
        private async Task SelectDriver(PersonModel obj)
        {
            IsBusy = true;
            DriverDao driverDao = new DriverDao();
            List<DriverModel> drivers = await driverDao.SelectDrivers(session.Login.RelatedUnit.Value, true);


            if (drivers != null)
            {
                // The location may be null, in which case the request goes out without a
                // coordinate.
                Location location = await App.ServiceProvider.GetRequiredService<ILocationService>().GetGpsLocationAsync();

                var response = await gateway.PostChangeDriver(new PersonDriverRequest
                {
                    Person = new PersonIdentificationMo { Person = obj.PersonId },
                    Unit = session.Login.RelatedUnit.Value,
                    Coordinate = location == null ? null : new Coordinate
                    {
                        Latitude = location.Latitude,
                        Longitude = location.Longitude
                    }
                });

                if (response.Item1.Success)
                {
                    // Within one row the old driver flag is cleared before the chosen person is
                    // checked. When the current driver is chosen again, the row is written twice
                    // and ends as driver.
                    foreach (DriverModel driver in drivers)
                    {
                        if (driver.IsDriver)
                        {
                            driver.IsDriver = false;
                            await driverDao.Update(driver);

                        }
                        if (driver.PersonId == obj.PersonId)
                        {
                            driver.IsDriver = true;
                            await driverDao.Update(driver);

                        }
                    }

                    // Every person loses selection and passenger badge, not only the old driver,
                    // before the chosen person is marked as driver.
                    session.DriverList.ForEach(x =>
                    {
                        x.IsDriver = false;
                        x.IsSelected = false;
                        x.PassengerBadge = false;
                    });
                    // The chosen person must be in session.DriverList, because the FirstOrDefault
                    // result is dereferenced directly.
                    session.DriverList.FirstOrDefault(x => x.PersonId == obj.PersonId).IsDriver = true;

                    session.SelectedPersons.Clear();

                    // The selection is now cleared, so a following CheckChecked would report
                    // nothing selected.
                    Drivers.ReplaceRange(session.DriverList);
                }
                else
                {
                    // Only in the vehicle app view, a wrong-association reply logs the unit,
                    // returns to the root page, opens vehicle selection with the filter flag and
                    // shows a popup, then leaves without the retry view.
                    if (TimeAppView.VEHICLE.Equals(session.Login.AppView))
                    {
                        if (response.Item1?.Content != null)
                        {
                            if (response.Item1.Content.Contains(ReasonPhrase.WRONG_ASSOCIATION.ToString()))
                            {
                                logService.LogError(new Exception("Wrong unit association"), new Dictionary<string, string> { { "VALUE", session.Login.RelatedUnit.ToString() } });
                                await Shell.Current.Navigation.PopToRootAsync();
                                await Shell.Current.GoToAsync($"SelectVehicleView?{RouteParameter.QPFilterAppToken}={true}");
                                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new WrongUnitAssociation(), true);

                                IsBusy = false;
                                return;
                            }
                        }
                    }

                    if (response.Item1?.Content != null)
                    {
                        // The server refused because a person has no status. The vehicle is then
                        // left with no driver, both locally and in the list, before the popup
                        // explains why.
                        if (response.Item1.Content.Contains(ReasonPhrase.ERROR_PERSON_WITHOUT_STATUS.ToString()))
                        {
                            foreach (DriverModel driver in drivers)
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

                            Drivers.ReplaceRange(session.DriverList);

                            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new NoStatusSetDriver(), true);

                            IsBusy = false;
                            return;
                        }
                    }

                    // Any other failure, including a reply with no content, offers a retry that
                    // calls SelectDriver again with the same person and so repeats the stored-row
                    // read and the GPS lookup.
                    await SaveFailedErrorView.Show(async () => await SelectDriver(obj));
                }
            }

            // Also reached after the retry view returns or when no stored rows were found.
            IsBusy = false;
        }

        private async Task AddPerson()
        {
            await Shell.Current.GoToAsync("SearchPersonView");
        }

        /// <summary>
        /// Cancels any pending flag reset, then sends the reversed identifier from
        /// NfcHelper.Reverse as an NFC scan. The raw value is kept for the retry path. A
        /// non-success reply goes either to the not-found popups or to the generic error view.
        /// </summary>
        private async Task HandleNfcScan(String arg)
        {
            IsBusy = true;
            cancelToken?.Cancel();
            IsNFCScanning = true;
            var scannedValue = arg;
            arg = NfcHelper.Reverse(arg);
            var (response, data) = await gateway.PostPersonsScan(new EntityScanRequest
            {
                Identifier = arg,
                ScanType = AssetInfoScanType.NFC
            });

            if (response.Success)
            {
                var differentStatus = true;

                PersonModel newDriver = mapper.MapThis(data).To<PersonModel>();

                // A person already on the list is toggled: scanning them again flips their
                // selection.
                PersonModel oldDriver = Drivers.FirstOrDefault(driver => driver.PersonId.Equals(data.Id));

                if (oldDriver != null)
                {
                    newDriver.IsSelected = !oldDriver.IsSelected;

                    // For a known person, differentStatus becomes false when their listed status
                    // equals the latest identification's status, which blocks the suggestion
                    // below.
                    if (session.LatestIdentification != null)
                    {
                        if (oldDriver.Status.StatusId == session.LatestIdentification.StatusId)
                        {
                            differentStatus = false;
                        }
                    }
                }
                else
                {
                    // A new person is fetched with a small avatar, which may be null, and starts
                    // selected.
                    var avatar = await GetAvatar(data.Id);
                    newDriver.AvatarByte = avatar;
                    newDriver.IsSelected = true;
                }

                // A null Passenger value counts as no passenger badge.
                newDriver.PassengerBadge = data.Passenger.HasValue && data.Passenger.Value;

                await dataService.AddDriver(newDriver);

                // Cleared here so the SuggestStatus run in OnAppearing does not suggest again for
                // a person this method already handled.
                session.MemberAdded = false;
                await LoadVehicle();
                DriverSelected(newDriver);
                DateTime timeNow = DateTime.Now;

                // A status is suggested only when suggestions are on, a latest identification
                // exists for a different person, it happened on today's calendar date, and the
                // status differs. Example: person 7 identified today with status 3, then person 9
                // with listed status 5 is scanned, so status 3 is offered for person 9.
                if (suggestStatus && session.LatestIdentification != null && session.LatestIdentification.PersonId != data.Id && timeNow.Date == session.LatestIdentification.IdentificationTimestamp.Date && differentStatus)
                {
                    session.SelectedPersons.Clear();

                    // Only the scanned person is put in the session selection, matched by id.
                    foreach (PersonModel item in Drivers)
                    {
                        if (item.PersonId == data.Id)
                        {
                            session.SelectedPersons.Add(item);
                        }
                    }

                    Location location = await locationService.GetGpsLocationAsync();
                    List<PersonModel> driversList = session.SelectedPersons.ToList();

                    var tsdRequest = new TimeStatusDetailsRequest
                    {

                        Coordinate = location == null ? null : new Coordinate
                        {
                            Latitude = location.Latitude,
                            Longitude = location.Longitude
                        },
                        Unit = session.Login.RelatedUnit,
                        Persons = driversList.Where(x => x.PersonId != null).Select(x => x.PersonId.Value).ToList()
                    };

                    // A failed details request leaves the user on this page with no message.
                    var response2 = await gateway.PostTimeStatusesDetails(session.LatestIdentification.StatusId.Value, tsdRequest);
                    if (response2.Item1.Success)
                    {
                        session.SelectedStatus = new TemplateStatusActivity
                        {
                            StatusId = session.LatestIdentification.StatusId.Value,
                            StatusDescription = session.LatestIdentification.StatusDescription,
                            StatusColor = session.LatestIdentification.Color
                        };
                        await Shell.Current.GoToAsync($"SetStatusDetailsView?{RouteParameter.QPSuggesting}={true}");
                    }
                }

                // The scanned name is shown whether or not a suggestion was opened.
                ScannedName = data.Description;
                NFCSucces = true;
            }
            else
            {
                // An unknown badge shows a registration popup when creating people is allowed. Its
                // action keeps the reversed identifier in session.NfcValue for the create-person
                // screen. Otherwise a not-found popup is shown.
                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    if (timeConfig.AllowCreatePerson)
                    {
                        var action = new Action(async () =>
                        {
                            session.NfcValue = arg;
                            await Shell.Current.GoToAsync($"CreatePersonView?{RouteParameter.QPNfc}={true}");
                        });
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new RegisterBadgeView(action), true);
                    }
                    else
                    {
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new NFCScanPersonNotFound(), true);
                    }
                }
                else
                {
                    // The retry passes the original scanned value back in, so it is reversed once
                    // on the next attempt.
                    await DataErrorView.Show(async () => await HandleNfcScan(scannedValue));
                }
            }

            // Runs after every outcome, including after the error view has returned, so the
            // scanning flags are always scheduled to clear.
            await ResetNfcWithDelay();
            IsBusy = false;
        }

        /// <summary>
        /// Awaits the ContinueWith task instead of the delay itself, so a cancelled delay does not
        /// throw here. The continuation reads the cancelToken field and leaves the flags alone when
        /// cancellation was requested.
        /// </summary>
        private async Task ResetNfcWithDelay()
        {
            cancelToken = new CancellationTokenSource();
            await Task.Delay(2000, cancelToken.Token)
                .ContinueWith(task =>
                {
                    if (!cancelToken.IsCancellationRequested)
                    {
                        IsNFCScanning = false;
                        NFCSucces = false;
                    }
                });
        }

        /// <summary>
        /// Sends a batch avatar request holding one person id in small format. It returns the first
        /// avatar's bytes, or null when the call fails or the list is null or empty.
        /// </summary>
        private async Task<byte[]> GetAvatar(long id)
        {
            var request = new EntityAvatarBatchRequest();
            request.EntityIds = new List<long>();
            request.EntityIds.Add(id);
            request.EntityType = GroupType.PERSON;
            request.Format = AvatarFormatMo.SMALL;
            var response = await gateway.PostEntityAvatarsBatch(request);

            if (response.Item1.Success)
            {
                if (response.Item2?.EntityAvatars != null && response.Item2.EntityAvatars.Count > 0)
                {
                    EntityAvatarMo entity = response.Item2.EntityAvatars[0];
                    return entity.Data;
                }
            }

            return null;
        }

        /// <summary>
        /// After setting every flag, the counters are recounted so SelectedAll, SomeSelected and
        /// CanChangeDriver follow.
        /// </summary>
        private void SelectAll(bool value)
        {
            Drivers.ForEach(x => x.IsSelected = value);

            CheckChecked();
        }

        /// <summary>
        /// Does nothing unless viewing other people's identifications is allowed. Otherwise only
        /// this person is selected for the detail screen.
        /// </summary>
        private async Task SelectPerson(PersonModel e)
        {
            if (timeConfig.AllowViewOtherIdentifications)
            {
                session.SelectedPersons.Clear();
                session.SelectedPersons.Add(e);
                await Shell.Current.GoToAsync("PersonTimeoverviewView");
            }
        }

        /// <summary>
        /// Recounts the selection. On an empty list the count 0 equals the list size 0, so
        /// SelectedAll is true while SomeSelected is false.
        /// </summary>
        private void CheckChecked()
        {
            CountSelected = Drivers.Where(x => x.IsSelected).Count();

            // Reads the backing field, which the CountSelected setter on the line above has just
            // updated.
            SelectedAll = Drivers.Count == countSelected;
            SomeSelected = countSelected > 0;

            // CanChangeDriver is false only when choosing from the list is turned off and nobody
            // is selected.
            if (!TimeConfig.AllowChoosePersonFromList && !SomeSelected)
            {
                CanChangeDriver = false;
            }
            else
            {
                CanChangeDriver = true;
            }
        }

        /// <summary>
        /// Runs only when session.MemberAdded is set. It takes the person with the latest TimeAdded
        /// and offers the latest identification's status to them. The flag is cleared on every
        /// path, so one addition triggers at most one suggestion.
        /// </summary>
        private async Task SuggestStatus()
        {
            if (session.MemberAdded)
            {
                // When the list is empty, personAdded is null, but the && chain stops at
                // memberAdded before personAdded is dereferenced.
                var memberAdded = Drivers.Count != 0;

                DateTime timeNow = DateTime.Now.Date;
                var personAdded = Drivers.OrderByDescending(x => x.TimeAdded).FirstOrDefault();

                // Unlike HandleNfcScan, this compares the added person's status directly with the
                // latest identification's status.
                if (memberAdded && suggestStatus && session.LatestIdentification != null && session.LatestIdentification.PersonId != personAdded.PersonId && timeNow.Date == session.LatestIdentification.IdentificationTimestamp.Date && personAdded.Status.StatusId != session.LatestIdentification.StatusId)
                {
                    session.SelectedPersons.Clear();
                    session.SelectedPersons.Add(personAdded);

                    Location location = await locationService.GetGpsLocationAsync();
                    List<PersonModel> driversList = session.SelectedPersons.ToList();

                    var tsdRequest = new TimeStatusDetailsRequest
                    {

                        Coordinate = location == null ? null : new Coordinate
                        {
                            Latitude = location.Latitude,
                            Longitude = location.Longitude
                        },
                        Unit = session.Login.RelatedUnit,
                        Persons = driversList.Where(x => x.PersonId != null).Select(x => x.PersonId.Value).ToList()
                    };

                    var response = await gateway.PostTimeStatusesDetails(session.LatestIdentification.StatusId.Value, tsdRequest);
                    if (response.Item1.Success)
                    {
                        session.SelectedStatus = new TemplateStatusActivity
                        {
                            StatusId = session.LatestIdentification.StatusId.Value,
                            StatusDescription = session.LatestIdentification.StatusDescription,
                            StatusColor = session.LatestIdentification.Color
                        };
                        await Shell.Current.GoToAsync($"SetStatusDetailsView?{RouteParameter.QPSuggesting}={true}");
                    }

                    session.MemberAdded = false;
                }
            }
            session.MemberAdded = false;
        }

        /// <summary>
        /// Registers the scan handler on each appearance. The list must be loaded before
        /// SuggestStatus runs, because the suggestion reads the newest entry in Drivers.
        /// </summary>
        public async override void OnAppearing()
        {
            base.OnAppearing();

            SetNfcEventHander(async value => await HandleNfcScan(value));

            // CanChangeDriver starts from the list-choice setting, and the CheckChecked call in
            // LoadVehicle then adjusts it to the current selection.
            if (!TimeConfig.AllowChoosePersonFromList)
            {
                CanChangeDriver = false;
            }
            else
            {
                CanChangeDriver = true;
            }

            await LoadVehicle();

            await SuggestStatus();
        }

        /// <summary>
        /// Rebuilds the list from stored rows on the slow path, or re-shows session.DriverList on
        /// the fast path. Both paths end with a recount.
        /// </summary>
        private async Task LoadVehicle()
        {
            IsBusy = true;

            // The stored rows are read only when the session list is empty or a reload was
            // requested.
            if (session.DriverList.Count == 0 || session.ReloadVehicle)
            {
                SelectedVehicle = new TemplateVehicleModel() { Id = session.Login.RelatedUnit.Value, Description = session.Login.RelatedUnitName, Category = session.Login.RelatedUnitCategory };
                Title = session.Login.RelatedUnitName;

                session.DriverList.Clear();

                List<DriverModel> storedDrivers = await driverDao.SelectDrivers(session.Login.RelatedUnit.Value, true);

                if (storedDrivers != null && storedDrivers.Count != 0)
                {
                    foreach (DriverModel driver in storedDrivers)
                    {
                        PersonModel tripPerson = mapper.MapThis(driver).To<PersonModel>();

                        if (!TimeConfig.AllowChoosePersonFromList)
                        {
                            tripPerson.ShowCheckBox = false;
                        }

                        if (driver.AvatarByteArr != null)
                        {
                            tripPerson.AvatarByte = driver.AvatarByteArr;
                            // The stream factory builds a new MemoryStream over the same bytes
                            // each time the image is loaded.
                            tripPerson.Avatar = ImageSource.FromStream(() => new MemoryStream(driver.AvatarByteArr));
                        }

                        session.DriverList.Add(tripPerson);
                    }
                }
                else
                {
                    // These are set early for an empty vehicle. VehicleEmpty is set again from the
                    // list count on the main thread.
                    VehicleEmpty = true;
                    SomeSelected = false;
                }

                // The bound collection is replaced on the main thread because it raises change
                // events for the view.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Drivers.ReplaceRange(session.DriverList);
                    VehicleEmpty = Drivers.Count <= 0;
                });
                // A badge that opened the app is processed once, after the list is loaded. It is
                // cleared first so it is not handled again.
                if (session.OpenWithNfcValue != null)
                {
                    var openNfcValue = session.OpenWithNfcValue;
                    session.OpenWithNfcValue = null;
                    await HandleNfcScan(openNfcValue);
                }
                if (Shell.Current is AppShell appShell)
                {
                    appShell.Reload();
                }
                // Cleared last, so later appearances take the fast path unless a reload is
                // requested again.
                session.ReloadVehicle = false;
            }
            else
            {
                // Reuses the people already in the session without reading stored rows.
                Drivers.ReplaceRange(session.DriverList);
                VehicleEmpty = Drivers.Count <= 0;
            }

            CheckChecked();

            IsBusy = false;
        }
    }
}
