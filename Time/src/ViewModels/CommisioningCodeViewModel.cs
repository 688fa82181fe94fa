/*
 * Drives the commissioning-code screen: it takes an application token, typed or scanned from a QR
 * code, signs in through the gateway login service, loads the time config and the token's scope,
 * then stores a login record and navigates to the personal, vehicle or time-clock area. When the
 * page appears it reads the environment flags from preferences and resumes any stored logged-in
 * record through ContinueWithExistingLogin. The login steps share session.Login and the transient
 * switchUnit, isTimeClock and EntryCodeText state, which Cleanup resets after navigation. Failed
 * remote calls show error popups whose retry actions call Login again with the same code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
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
using Time.Database.Daos;
using Time.Database.Tables;
using Time.Models;
using Time.Resources;
using Time.Services;
using Time.Services.Configuration;
using Time.Services.Session;
using Time.Utils;
using Time.Views.Popups;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZXing;
using Permissions = Xamarin.Essentials.Permissions;

namespace Time.ViewModels
{
    public class CommisioningCodeViewModel : BaseViewModel, DorvoRix.Interfaces.IPageAppearing
    {
        /// <summary>
        /// Holds the current login record; most branches below depend on whether it is already set.
        /// </summary>
        private readonly ISessionService session;
        private readonly IBralaVoService gateway;
        private readonly ILogService logService;
        /// <summary>
        /// Registers the initial unit-search request used by SetupPagedRequest.
        /// </summary>
        private readonly IPagedRequestService<EntitySearchRequest> pagedRequestService;

        /// <summary>
        /// Used only by CleanupIdentification to prune identification records of a resumed login.
        /// </summary>
        private readonly TimeIdentificationDao accountTimeIdentificationDao;
        /// <summary>
        /// Set by LoadVehicles from the first unit's TimeClock flag and read by NavigateToPage;
        /// Cleanup resets it.
        /// </summary>
        private bool isTimeClock;
        /// <summary>
        /// True when the user must still pick a vehicle; Login sets it and passes it to SaveLogin,
        /// and NavigateToPage reads it.
        /// </summary>
        private bool switchUnit;
        /// <summary>
        /// CheckLoggedIn declares its own local LoginDao; all other methods use this field.
        /// </summary>
        private LoginDao loginDao;
        private bool enableContinueButton;
        private string entryCodeText;
        /// <summary>
        /// Counts taps on the environment control; see OnEnvironmentChangeClicked.
        /// </summary>
        private int tapCount;
        /// <summary>
        /// Loaded from preferences in OnAppearing; together with isAcceptance it picks the
        /// environment label logged at sign-in.
        /// </summary>
        private bool isTest;
        private bool isAcceptance;

        public bool EnableContinueButton
        {
            get => enableContinueButton;
            set => SetProperty(ref enableContinueButton, value);
        }

        public string EntryCodeText
        {
            get => entryCodeText;
            set => SetProperty(ref entryCodeText, value);
        }

        public bool IsTest
        {
            get => isTest;
            set => SetProperty(ref isTest, value);
        }

        public bool IsAcceptance
        {
            get => isAcceptance;
            set => SetProperty(ref isAcceptance, value);
        }

        public string AppName => AppInfo.Name;

        public ImageSource AppIcon { set; get; }

        /// <summary>
        /// Each command getter builds a new Command on every read of the property.
        /// </summary>
        public ICommand TextChangedCommand => new Command(() =>
        {
            OnTextChanged();
        });

        /// <summary>
        /// Only navigates to LoginView, wrapped so the busy flag is managed around it.
        /// </summary>
        public ICommand LoginCommand => new Command(async () =>
            await RunIsBusyTaskAsync.Execute(async () => await OnLogin()));

        /// <summary>
        /// The continue button path; unlike LoginCommand it is not wrapped in RunIsBusyTaskAsync.
        /// </summary>
        public ICommand VehicleSelectCommand => new Command(async() => { await OnContinueWithCode(); });

        public ICommand ScanCodeQrCommand => new Command(async() => await OnScanCodeQr());

        public ICommand EnvironmentChangeCommand => new Command(async() =>
            await RunIsBusyTaskAsync.Execute(async () => await OnEnvironmentChangeClicked()));

        /// <summary>
        /// GetRequiredService throws when a service is not registered, so all four services must be
        /// in App.ServiceProvider before this page is built.
        /// </summary>
        public CommisioningCodeViewModel()
        {
            gateway = App.ServiceProvider.GetRequiredService<IBralaVoService>();
            session = App.ServiceProvider.GetRequiredService<ISessionService>();
            logService = App.ServiceProvider.GetRequiredService<ILogService>();
            pagedRequestService = App.ServiceProvider.GetRequiredService<IPagedRequestService<EntitySearchRequest>>();
            loginDao = new LoginDao();
            accountTimeIdentificationDao = new TimeIdentificationDao();
            // The logo is an embedded resource, read from the assembly that contains
            // LoginWithOpenId.
            AppIcon = ImageSource.FromResource("DorvoRix.Base.Resources.logo_draveren.png", typeof(DorvoRix.CustomComponents.Login.LoginWithOpenId).GetTypeInfo().Assembly);
        }

        /// <summary>
        /// A null record means nothing is stored and the method does nothing. session.Login is set
        /// first so that OnContinueWithCode takes its session branch and signs in again with the
        /// stored Value. The stored AppView then selects the route, and Cleanup clears the entry
        /// state afterwards.
        /// </summary>
        private async Task ContinueWithExistingLogin(LoginModel loggedIn)
        {
            if (loggedIn != null)
            {
                session.Login = loggedIn;
                // Prunes old identification records of this login before any navigation.
                await CleanupIdentification(loggedIn);
                switch (loggedIn.AppView)
                {
                    case TimeAppView.PERSONAL:
                        // A personal login is resumed only for an application token; any other
                        // value type is sent to LoginView to sign in again.
                        if (LoginValueType.APPLICATION_TOKEN == loggedIn.ValueType)
                        {
                            await OnContinueWithCode();
                            await Shell.Current.GoToAsync("//PersonHomeView", false);
                        }
                        else
                        {
                            await Shell.Current.GoToAsync("LoginView");
                        }

                        break;
                    case TimeAppView.VEHICLE:
                        await OnContinueWithCode();
                        // A vehicle login without a stored unit must first select one.
                        if (session.Login.RelatedUnit == null)
                        {
                            // The query is built as "SelectVehicleView?QPFilterAppToken=True",
                            // since string.Format writes the bool true as "True".
                            await Shell.Current.GoToAsync(string.Format("{0}?{1}={2}", "SelectVehicleView", "QPFilterAppToken", true));
                        }
                        else
                        {
                            await Shell.Current.GoToAsync("//VehicleOverviewView");
                        }

                        break;
                    case TimeAppView.TIMECLOCK:
                        await OnContinueWithCode();
                        await Shell.Current.GoToAsync("//TimeClockHomeView");
                        break;
                }

                Cleanup();
            }
        }

        private async Task CheckLoggedIn()
        {
            IsBusy = true;
            LoginDao loginDao = new LoginDao();
            LoginModel loggedIn = await loginDao.SelectCurrentLoggedIn();
            await ContinueWithExistingLogin(loggedIn);
            IsBusy = false;
        }

        /// <summary>
        /// The button is enabled for any non-empty text, whitespace included; validation happens
        /// only in OnContinueWithCode.
        /// </summary>
        private void OnTextChanged()
        {
            EnableContinueButton = !String.IsNullOrEmpty(EntryCodeText);
        }

        private async Task OnLogin()
        {
            await Shell.Current.GoToAsync("LoginView");
        }

        /// <summary>
        /// The button stays disabled while this runs, then is re-enabled on every path. A login
        /// already in the session takes precedence over anything typed. Otherwise the trimmed entry
        /// must pass ApplicationTokenValidator.
        /// </summary>
        private async Task OnContinueWithCode()
        {
            EnableContinueButton = false;
            if (session.Login != null)
            {
                await Login(session.Login.Value);
            }
            else if (ApplicationTokenValidator.IsValid(ApplicationTokenValidator.Trim(EntryCodeText)))
            {
                // The hyphenated form is what gets stored under "username" and passed to Login, so
                // it also becomes the stored login's Value.
                EntryCodeText = ApplicationTokenValidator.AddHyphens(EntryCodeText);
                Preferences.Set("username", EntryCodeText);
                // Test wins over Acceptance; with neither flag the label is "production".
                string environment = isTest ? "Test" : (isAcceptance ? "Acceptance" : "production");
                logService.SetUserData(EntryCodeText, environment);
                logService.LogEvent("Log in",
                    new Dictionary<string, string> { { "Source", "login form" } });
                await Login(EntryCodeText);
            }
            else
            {
                // Only a masked form of the rejected entry is logged before InvalidKeyView is
                // shown.
                logService.LogError(new Exception("Invalid Application token"), new Dictionary<string, string>{{"VALUE",MaskCode(EntryCodeText)}});
                await PopupNavigation.Instance.PushAsync(new InvalidKeyView());
            }

            EnableContinueButton = true;
        }

        /// <summary>
        /// Keeps only the last four characters visible, e.g. "ABC12345" (8 chars) gives "****2345".
        /// Null, empty or codes of four or fewer characters all give "****", so nothing of a short
        /// code appears in the logs.
        /// </summary>
        private static string MaskCode(string code)
        {
            if (string.IsNullOrEmpty(code) || code.Length <= 4)
            {
                return "****";
            }

            return new string('*', code.Length - 4) + code.Substring(code.Length - 4);
        }

        /// <summary>
        /// bralaVoLogin.Login decides the outer branch. On success, the time config is loaded, then
        /// the token info decides which login record to store and where to go. On failure, an
        /// internet check chooses between NoInternetView and LoginFailedView, both of which retry
        /// with the same code.
        /// </summary>
        private async Task Login(string code)
        {
            IBralaVoLogin bralaVoLogin =
                App.ServiceProvider.GetRequiredService<IBralaVoLogin>();
            IsBusy = true;
            if (bralaVoLogin.Login(code))
            {
                ITimeConfigService TimeConfigService =
                    App.ServiceProvider.GetRequiredService<ITimeConfigService>();
                var timeConfigResponse = await gateway.GetTimeConfig();
                if (timeConfigResponse.Item1.Success)
                {
                    // The config is stored before the token info is fetched; the token step only
                    // runs once the config is stored.
                    TimeConfigService.SetTimeConfig(timeConfigResponse.Item2);
                }
                else
                {
                    // When the config call failed, this call stops after the error view and any
                    // retry runs a fresh login.
                    await DataErrorView.Show(async () =>
                    {
                        logService.LogError(new Exception("failed to get TimeConfig"), new Dictionary<string, string>{{"CODE",MaskCode(code)}});
                        await Login(code);
                    });
                    IsBusy = false;
                    return;
                }

                var tokenResponse = await gateway.GetApplicationToken();
                if (tokenResponse.Item1.Success)
                {
                    // Reset at the start of every token evaluation so a value left over from an
                    // earlier attempt is not reused.
                    switchUnit = false;
                    // On the resume path the stored AppView and SwitchUnit are reused and no
                    // navigation happens here; ContinueWithExistingLogin navigates after this
                    // returns.
                    if (session.Login != null)
                    {
                        await SaveLogin(session.Login.AppView, code, session.Login.SwitchUnit);
                    }
                    else if (tokenResponse.Item2.Persons != null && tokenResponse.Item2.Persons.Any())
                    {
                        // Only the first person on the token is used.
                        var personCall = await gateway.GetPerson(tokenResponse.Item2.Persons.First());
                        if (personCall.Item1.Success)
                        {
                            // The avatar is null when the avatar call fails or returns nothing;
                            // SaveLogin stores it as given.
                            byte[] data = await GetAvatar(GroupType.PERSON, personCall.Item2.Id);
                            await SaveLogin(TimeAppView.PERSONAL, code, false, personCall.Item2, data);
                            await Shell.Current.GoToAsync("//PersonHomeView");
                        }
                        else
                        {
                            await DataErrorView.Show(async () =>
                            {
                                logService.LogError(new Exception("failed to get relevant person"), new Dictionary<string, string>{{"CODE",MaskCode(code)}});
                                await Login(code);
                            });
                        }
                    }
                    else
                    {
                        if (tokenResponse.Item2.PersonGroups != null && tokenResponse.Item2.PersonGroups.Any())
                        {
                            // Tokens scoped to person groups are rejected: the popup is shown,
                            // state is cleared, and OnAppearing runs the resume check again.
                            logService.LogError(new Exception("Code with persongroup is not supported"), new Dictionary<string, string>{{"CODE",MaskCode(code)}});
                            await PopupNavigation.Instance.PushAsync(new FunctionNotSupportedView());
                            Cleanup();
                            OnAppearing();
                            return;
                        }
                        else if (tokenResponse.Item2.AssetGroups != null && tokenResponse.Item2.AssetGroups.Any())
                        {
                            var theme = Application.Current.RequestedTheme;
                            // An asset-group token always needs a vehicle choice, so the login is
                            // saved with switchUnit true before asking about the theme.
                            switchUnit = true;
                            await SaveLogin(TimeAppView.VEHICLE, code, switchUnit);
                            // Outside dark mode the user is asked; both answers persist the login
                            // and open vehicle selection, and only "yes" sets DarkTheme and
                            // switches the app theme. Already in dark mode, DarkTheme is set
                            // without asking.
                            if (theme != OSAppTheme.Dark)
                            {
                                // These async lambdas are typed as Action, so they run as async
                                // void and the popup invokes them without awaiting.
                                Action actionYes = async () =>
                                {
                                    session.Login.DarkTheme = true;
                                    Application.Current.UserAppTheme = OSAppTheme.Dark;
                                    await loginDao.Update(session.Login);
                                    await Shell.Current.GoToAsync(
                                        string.Format("{0}?{1}={2}", "SelectVehicleView", "QPFilterAppToken", true));
                                };

                                Action actionNo = async () =>
                                {
                                    await loginDao.Update(session.Login);
                                    await Shell.Current.GoToAsync(
                                        string.Format("{0}?{1}={2}", "SelectVehicleView", "QPFilterAppToken", true));
                                };
                                await PopupNavigation.Instance.PushAsync(new DarkModeView(actionYes, actionNo));
                            }
                            else
                            {
                                session.Login.DarkTheme = true;
                                await loginDao.Update(session.Login);
                                await Shell.Current.GoToAsync(
                                    string.Format("{0}?{1}={2}", "SelectVehicleView", "QPFilterAppToken", true));
                            }

                            // This runs right after the popup is pushed, before the user answers;
                            // the actions rely on session.Login, which Cleanup leaves untouched.
                            Cleanup();
                        }
                        else
                        {
                            // A token with no scope lists at all needs a vehicle choice; any
                            // non-null list, even an empty one, leads to a unit search instead.
                            if (tokenResponse.Item2.Persons == null &&
                                tokenResponse.Item2.PersonGroups == null &&
                                tokenResponse.Item2.Assets == null &&
                                tokenResponse.Item2.AssetGroups == null)
                            {
                                switchUnit = true;
                            }
                            else
                            {
                                await GetUnit(code);
                            }

                            // LoadVehicles has already saved the login when the search found a
                            // unit; otherwise it is saved here as a vehicle login.
                            if (session.Login == null)
                            {
                                await SaveLogin(TimeAppView.VEHICLE, code, switchUnit);
                            }

                            if (Application.Current.RequestedTheme != OSAppTheme.Dark)
                            {
                                Action actionYes = async () =>
                                {
                                    session.Login.DarkTheme = true;
                                    Application.Current.UserAppTheme = OSAppTheme.Dark;
                                    await loginDao.Update(session.Login);
                                    // The isTimeClock field is read when the action runs, not when
                                    // it is created.
                                    await NavigateToPage(isTimeClock, code);
                                };

                                Action actionNo = async () =>
                                {
                                    await loginDao.Update(session.Login);
                                    await NavigateToPage(isTimeClock, code);
                                };
                                await PopupNavigation.Instance.PushAsync(new DarkModeView(actionYes, actionNo));
                            }
                            else
                            {
                                session.Login.DarkTheme = true;
                                await loginDao.Update(session.Login);
                                await NavigateToPage(isTimeClock, code);
                            }
                        }
                    }
                }
                else
                {
                    // Token info failure: logged with a masked code, and the error view's retry
                    // restarts the whole login.
                    logService.LogError(new Exception("failed to get application token info"), new Dictionary<string, string>{{"CODE",MaskCode(code)}});
                    await DataErrorView.Show(async () => { await Login(code); });
                }

                IsBusy = false;
            }
            else if (!await App.ServiceProvider.GetRequiredService<INoInternetService>().HasInternet(false))
            {
                Action retryAction = async () => { await Login(code); };
                await PopupNavigation.Instance.PushAsync(new NoInternetView(retryAction));
            }
            else
            {
                logService.LogError(new Exception("failed to login for unknown reason"), new Dictionary<string, string>{{"CODE",MaskCode(code)}});
                Action retryAction = async () => { await Login(code); };
                await PopupNavigation.Instance.PushAsync(new LoginFailedView(retryAction));
            }
            // Resets the busy flag on every path that reaches here; the success path already reset
            // it above.
            IsBusy = false;
        }

        private async Task GetUnit(string code)
        {
            await SetupPagedRequest(code);
        }

        /// <summary>
        /// Registers an unsorted unit search limited to the token's units with the paged request
        /// service, then loads it.
        /// </summary>
        private async Task SetupPagedRequest(string code)
        {
            IsBusy = true;
            EntitySearchRequest request = pagedRequestService.SetInitialRequest(new EntitySearchRequest
            {
                SortOrder = SortOrder.UNDEFINED,
                FilterApplicationToken = true
            });
            await LoadVehicles(request, code);
            IsBusy = false;
        }

        /// <summary>
        /// Only the first unit found is used: a TimeClock value of null counts as false, the login
        /// is saved for the matching view, and the unit's id, name, category and avatar are copied
        /// onto session.Login and persisted. An empty result changes nothing, and a failed call
        /// offers a retry with the same request.
        /// </summary>
        private async Task LoadVehicles(EntitySearchRequest request, string code)
        {
            var response = await gateway.PostUnitsSearch(request);

            if (response.Item1.Success)
            {
                if (response.Item2?.Elements != null &&response.Item2.Elements.Count > 0)
                {
                    isTimeClock = response.Item2.Elements[0].TimeClock ?? false;
                    TimeAppView view = isTimeClock ? TimeAppView.TIMECLOCK : TimeAppView.VEHICLE;
                    await SaveLogin(view, code);
                    session.Login.RelatedUnit = response.Item2.Elements[0].Id;
                    session.Login.RelatedUnitName = response.Item2.Elements[0].Description;
                    session.Login.RelatedUnitCategory = response.Item2.Elements[0].Category;
                    byte[] data = await GetAvatar(GroupType.UNIT, response.Item2.Elements[0].Id);
                    session.Login.RelatedUnitAvatarByteArr = data;
                    await loginDao.Update(session.Login);
                }
            }
            else
            {
                await DataErrorView.Show(async () => { await LoadVehicles(request, code); });
            }
        }

        /// <summary>
        /// A time clock takes precedence over switchUnit. Because a login for this code already
        /// exists by now, SaveLogin only marks it logged in again and the view passed here is not
        /// applied to the stored record.
        /// </summary>
        private async Task NavigateToPage(bool isTimeClock, string code)
        {
            if (isTimeClock)
            {
                await SaveLogin(TimeAppView.TIMECLOCK,code);
                await Shell.Current.GoToAsync("//TimeClockHomeView");
            }
            else if (switchUnit)
            {
                await SaveLogin(TimeAppView.VEHICLE,code,switchUnit);
                await Shell.Current.GoToAsync(
                    string.Format("{0}?{1}={2}", "SelectVehicleView", "QPFilterAppToken", true));
            }
            else
            {
                await SaveLogin(TimeAppView.VEHICLE,code);
                await Shell.Current.GoToAsync("//VehicleOverviewView");
            }
            
            Cleanup();
        }

        /// <summary>
        /// Clears only transient screen state; session.Login and the stored record are kept. The
        /// button is disabled directly rather than through OnTextChanged.
        /// </summary>
        private void Cleanup()
        {
            isTimeClock = false;
            switchUnit = false;
            EntryCodeText = null;
            EnableContinueButton = false;
        }

        /// <summary>
        /// Requests one large avatar for a single entity id; returns null when the call fails or
        /// returns no avatars.
        /// </summary>
        private async Task<byte[]> GetAvatar(GroupType type,long id)
        {
            var request = new EntityAvatarBatchRequest();
            request.EntityType = type;
            request.Format = AvatarFormatMo.LARGE;
            request.EntityIds = new List<long> { id };
            var response = await gateway.PostEntityAvatarsBatch(request);
            if (response.Item1.Success && response.Item2.EntityAvatars.Count > 0)
            {
                return response.Item2.EntityAvatars[0].Data;
            }

            return null;
        }

        /// <summary>
        /// Looks up a stored application-token login for the code. When none exists a new record is
        /// inserted, with Value taken from EntryCodeText and SwitchUnit from the argument, else
        /// from the session login, else false; a null NeverDriver counts as false. An existing
        /// record only gets LoggedIn set to true, so the view, switchUnit and person arguments are
        /// ignored. Either way session.Login ends up pointing at that record.
        /// </summary>
        private async Task SaveLogin(TimeAppView view, string code, bool? switchUnit=null, PersonSummaryMo personSummaryMo = null, byte[] personAvatar=null)
        {
            LoginModel loginModel = await loginDao.SelectLogin(code, LoginValueType.APPLICATION_TOKEN,null);
            if (loginModel == null)
            {
                loginModel = new LoginModel
                {
                    Value = EntryCodeText,
                    ValueType = LoginValueType.APPLICATION_TOKEN,
                    LoggedIn = true,
                    AppView = view,
                    RelatedPerson = personSummaryMo?.Id,
                    RelatedPersonName = personSummaryMo?.Description,
                    NeverDriver = personSummaryMo?.NeverDriver == null ? false : personSummaryMo.NeverDriver.Value,
                    RelatedPersonAvatarByteArr = personAvatar,
                    SwitchUnit = switchUnit == null
                        ? session.Login?.SwitchUnit == null ? false : session.Login.SwitchUnit.Value
                        : switchUnit.Value,
                };
                await loginDao.Insert(loginModel);
            }
            else
            {
                loginModel.LoggedIn = true;
                await loginDao.Update(loginModel);
            }
            
            session.Login = loginModel;
        }

        private async Task OnScanCodeQr()
        {
            EnableContinueButton = false;
            IsBusy = true;
            IDevicePermissionService permissionService =
                App.ServiceProvider.GetRequiredService<IDevicePermissionService>();
            IBarcodeScanService barcodeScanService =
                App.ServiceProvider.GetRequiredService<IBarcodeScanService>();
            // Without camera permission a popup is shown and the button and busy flag are restored
            // before returning.
            if (!await permissionService.CheckPermissionGranted<Permissions.Camera>())
            {
                await PopupNavigation.Instance.PushAsync(new NoCameraPersmissionView());
                IsBusy = false;
                EnableContinueButton = true;
                return;
            }

            Result result = await barcodeScanService.Scan(true, null, Strings.scanCode);
            // A null result leaves the entry unchanged and only restores the flags below.
            if (result != null)
            {
                EntryCodeText = result.Text;
                LoginModel loginModel = await loginDao.SelectLogin(EntryCodeText, LoginValueType.APPLICATION_TOKEN, null);
                // A code that already has a stored login is resumed directly; a new code goes
                // through validation in OnContinueWithCode.
                if (loginModel != null)
                {
                    await ContinueWithExistingLogin(loginModel);
                }
                else
                {
                    await OnContinueWithCode();
                }
            }

            IsBusy = false;
            EnableContinueButton = true;
        }

        /// <summary>
        /// Identifications from the last 30 days are kept. Once one is seen, every older record
        /// later in the list is deleted. Before that, a record is kept only if it is no older than
        /// the newest kept so far. With ages 40, 35, 50, 10 and 60 days in list order, 40 and 35
        /// are kept, 50 is deleted, 10 is kept and 60 is deleted.
        /// </summary>
        private async Task CleanupIdentification(LoginModel loggedIn)
        {
            var identification =
                await accountTimeIdentificationDao.SelectIdentifications(loggedIn.Id == null ? null : loggedIn.Id);
            if (identification != null && identification.Count > 0)
            {
                // Uses local time, so the 30-day limit is computed from the device clock.
                var last30days = DateTime.Now.AddDays(-30);
                var youngestIdentification = identification[0].IdentificationTimestamp;
                bool last30daysIdentification = false;
                foreach (var item in identification)
                {
                    if (item.IdentificationTimestamp > last30days)
                    {
                        last30daysIdentification = true;
                        continue;
                    }

                    if (last30daysIdentification)
                    {
                        await accountTimeIdentificationDao.Delete(item);
                        continue;
                    }

                    if (item.IdentificationTimestamp >= youngestIdentification)
                    {
                        youngestIdentification = item.IdentificationTimestamp;
                    }
                    else
                    {
                        await accountTimeIdentificationDao.Delete(item);
                    }
                }
            }
        }

        private async Task OnEnvironmentChangeClicked()
        {
            // Every fifth tap opens EnvironmentView and the count restarts at zero; taps one to
            // four do nothing.
            tapCount++;
            if (tapCount > 0 && tapCount % 5 == 0)
            {
                await PopupNavigation.Instance.PushAsync(new EnvironmentView());
                tapCount = 0;
            }
        }

        /// <summary>
        /// Refreshes the button state and reads the environment flags, defaulting to false when a
        /// key is absent, then runs the resume check, which may navigate away at once when a login
        /// is stored. Login also calls this after rejecting a person-group token.
        /// </summary>
        public async void OnAppearing()
        {
            OnTextChanged();
            IsTest = Preferences.ContainsKey("TESTMODE")
                ? Preferences.Get("TESTMODE", false)
                : false;
            IsAcceptance = Preferences.ContainsKey("ACCEPTANCEMODE")
                ? Preferences.Get("ACCEPTANCEMODE", false)
                : false;
            await CheckLoggedIn();
            
        }

        public void OnDisappearing()
        {
            
        }
    }
}
