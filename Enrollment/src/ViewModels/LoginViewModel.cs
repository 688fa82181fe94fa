/*
 * Drives a login screen that supports username and password with an optional one-time password,
 * plus Microsoft and Google sign-in, and can choose between several linked users. The constructor
 * starts the device permission requests, captures the theme and builds a fresh LoginViewOptions
 * from stored test and acceptance flags. LoginAsync picks the login path, calls the gateway and
 * passes the options tuple and success flag to ContinueLogCheckMultiUser. That method either
 * finishes through ContinueLogInAsync and ShowMainScreen or fills a user list that OnUserSelected
 * completes. Most failures show a warning popup and call ResetOptions, which replaces LvOptions
 * and so clears the typed fields and the two-factor state.
 */
using Enrollment.Models;
using Enrollment.Services.Location;
using Enrollment.ViewModels.LocationSearch;
using Enrollment.ViewModels.Popups;
using DorvoRix.Enums;
using DorvoRix.Models;
using DorvoRix.Resources;
using DorvoRix.Services.DevicePermission;
using DorvoRix.Services.Logging;
using DorvoRix.Services.Login;
using DorvoRix.Services.Navigation;
using DorvoRix.Services.Style;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.Utils;
using DorvoRix.Validations;
using DorvoRix.ViewModels.PopUps;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using PermissionStatus = Xamarin.Essentials.PermissionStatus;

using BaseViewModel = MvvmHelpers.BaseViewModel;

namespace Enrollment.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        private readonly INavigationService navigation;
        private readonly IBralaVoLogin gatewayLogin;
        private readonly IBralaVoService gatewayService;
        private readonly IDevicePermissionService devicePermissionService;
        private readonly ILocationService locationService;
        private readonly ILogService logService;
        private readonly ILoginService loginService;


        /// <summary>
        /// Holds all form state the view binds to; ResetOptions swaps in a new instance rather than
        /// clearing fields, so anything stored on the old instance, such as added validation rules,
        /// is dropped.
        /// </summary>
        private LoginViewOptions lvOptions;
        /// <summary>
        /// Counts taps on the environment label; OnLabelTappedAsync opens the environment popup on
        /// every fifth tap.
        /// </summary>
        private int tapCount;
        /// <summary>
        /// Read once in the constructor; it sets LvOptions.IsZalnovel on each reset and picks the
        /// tenant for the reset-password link.
        /// </summary>
        private bool isZalnovelTheme;
        public LoginViewOptions LvOptions { get => lvOptions; set => SetProperty(ref lvOptions, value); }

        /// <summary>
        /// Each of these getters builds a new Command on every read; the login command receives the
        /// LoginType from the view as its parameter.
        /// </summary>
        public ICommand LoginCommand => new Command<LoginType>(
            async (type) => await RunIsBusyTaskAsync.Execute(async () => await LoginAsync(type)));

        public ICommand ResetPasswordCommand => new Command(async () => await ResetPassword());

        public ICommand EnvironmentChangeCommand =>
            new Command(
                async () => await RunIsBusyTaskAsync.Execute(async () => await OnLabelTappedAsync()));

        public ICommand ContinueCommand => new Command(async () => await OnUserSelected());

        public LoginViewModel(
            INavigationService navigation,
            IBralaVoLogin bralaVoLogin,
            ILocationService locationService,
            IDevicePermissionService devicePermissionService,
            ILogService logService,
            ILoginService loginService,
            IStyleService styleService,
            IBralaVoService gatewayService)
        {
            this.navigation = navigation;
            this.devicePermissionService = devicePermissionService;
            this.gatewayLogin = bralaVoLogin;
            this.locationService = locationService;
            this.logService = logService;
            this.loginService = loginService;
            this.gatewayService = gatewayService;
            // LoadPermissions is async void, so the constructor goes on without waiting for the
            // permission requests to finish.
            LoadPermissions();
            // The theme must be known before ResetOptions, because ResetOptions copies
            // isZalnovelTheme into the new options.
            isZalnovelTheme = Theme.Zalnovel.Equals(styleService.CurrentTheme());
            ResetOptions();
        }

        private void ResetOptions()
        {
            IsBusy = false;

            LvOptions = new LoginViewOptions();
            // A missing key yields false, so test and acceptance mode are off until the preference
            // has been written.
            LvOptions.IsTest = Preferences.ContainsKey("TESTMODE")
                ? Preferences.Get("TESTMODE", false)
                : false;
            LvOptions.IsAcceptance = Preferences.ContainsKey("ACCEPTANCEMODE")
                ? Preferences.Get("ACCEPTANCEMODE", false)
                : false;
            LvOptions.IsZalnovel = isZalnovelTheme;
        }

        private async void LoadPermissions()
        {
            await devicePermissionService.RequestPermissions(
                new Permissions.Camera(),
                new Permissions.LocationWhenInUse(),
                new Permissions.StorageRead(),
                new Permissions.StorageWrite());
        }

        private async System.Threading.Tasks.Task OnLabelTappedAsync()
        {
            tapCount++;
            // Taps one to four do nothing; on tap five the popup opens and the count returns to
            // zero once the popup call completes, so the next popup needs five more taps.
            if (tapCount > 0 && tapCount % 5 == 0)
            {
                await navigation.ShowPopupAsync<EnvironmentViewModel>();
                tapCount = 0;
            }
        }

        private async System.Threading.Tasks.Task LoginAsync(LoginType type)
        {
            LvOptions.Error = "";
            // Trimming here means the validated, sent and later stored username has no surrounding
            // spaces.
            LvOptions.Username.Value = LvOptions.Username?.Value?.Trim();
            // Microsoft and Google logins skip form validation because they use no typed username
            // or password; a password login that fails validation does nothing further here.
            if (type == LoginType.MICROSOFT || type == LoginType.GOOGLE || lvOptions.ValidateForm())
            {
                IsBusy = true;

                bool loginSuccessfull;

                // HasTwoFactor is set by an earlier password attempt further down, so this branch
                // is the second press, which submits the one-time password. Options are fetched
                // again so the multi-user check has current data.
                if (LvOptions.HasTwoFactor)
                {
                    var loginOptions =
                        gatewayLogin.LoginWithOptions(LvOptions.Username.Value, LvOptions.Password.Value);
                    LvOptions.LoginIdentifier = LvOptions.Username.Value;
                    loginSuccessfull = gatewayLogin.LoginTwoFactor(
                        LvOptions.Username.Value,
                        LvOptions.Password.Value,
                        LvOptions.OneTimePassword.Value);
                    await ContinueLogCheckMultiUser(loginOptions, loginSuccessfull);

                }
                else if (type == LoginType.MICROSOFT || type == LoginType.GOOGLE)
                {
                    var loginResult = type == LoginType.MICROSOFT
                        ? await loginService.CreateMicrosoftToken()
                        : await loginService.CreateGoogleToken();
                    // On an error or an empty identity token the failure is logged with the
                    // provider type and the busy state is cleared, but no popup is shown and the
                    // options stay unchanged.
                    if (loginResult.IsError || string.IsNullOrEmpty(loginResult?.IdentityToken))
                    {
                        logService.LogError(
                            new Exception(loginResult?.Error ?? "openID login failed"),
                            new Dictionary<string, string> { { "type", type.ToString() } });
                        IsBusy = false;
                        return;
                    }

                    // The identity token is used both to fetch the login options tuple and to
                    // perform the OpenID login itself.
                    var loginOptions = gatewayLogin.LoginWithOptions(loginResult.IdentityToken);
                    loginSuccessfull = gatewayLogin.LoginOpenId(loginResult.IdentityToken);
                    if (loginSuccessfull)
                    {
                        await ContinueLogCheckMultiUser(loginOptions, loginSuccessfull);
                    }
                    else
                    {
                        await navigation.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(
                            AppLang.SC_errorLoginInactive,
                            null,
                            Resources.Strings.alertError));
                        ResetOptions();
                    }
                }
                else
                {
                    // The busy flag is cleared first because this step may only reveal that a
                    // one-time password is needed and then wait for another press.
                    IsBusy = false;

                    var loginOptions =
                    gatewayLogin.LoginWithOptions(LvOptions.Username.Value, LvOptions.Password.Value);
                    if (loginOptions.response.Success)
                    {
                        if (loginOptions.loginOptions.HasTwoFactor)
                        {
                            LvOptions.HasTwoFactor = true;
                            // Adding this rule makes ValidateForm demand the one-time password on
                            // the next attempt, which then takes the two-factor branch above.
                            LvOptions.OneTimePassword.Validations.Add(new IsNotNullOrEmptyRule<string>()
                            {
                                ValidationMessage = AppLang.SC_emptyOneTimePassword
                            });
                        }
                        else
                        {
                            loginSuccessfull = gatewayLogin.Login(
                            LvOptions.Username.Value,
                            LvOptions.Password.Value);
                            await ContinueLogCheckMultiUser(loginOptions, loginSuccessfull);
                        }
                    }
                    else
                    {
                        await navigation.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(
                            AppLang.SC_errorLogin,
                            null,
                            Resources.Strings.alertError));
                        // A failed options request shows the generic login error and resets the
                        // form, which also drops any earlier two-factor state.
                        ResetOptions();
                        
                    }
                }
              
            }
        }

        /// <summary>
        /// A false success flag only sets the inline error and keeps the form so the user can
        /// retry. A failed options response shows a popup and resets. Otherwise single-user logins
        /// finish directly and multi-user logins load the linked users.
        /// </summary>
        private async System.Threading.Tasks.Task ContinueLogCheckMultiUser(
            (BralaVoResponse response, LoginOptions loginOptions) loginOptionsOpenId,
            bool loginSuccessfull)
        {
            if (!loginSuccessfull)
            {
                LvOptions.Error = AppLang.SC_errorLogin;
                IsBusy = false;
                return;
            }

            if (loginOptionsOpenId.response.Success)
            {
                if (!loginOptionsOpenId.loginOptions.IsMultiUser)
                {
                    // The gateway's own identifier is preferred; the typed username is the
                    // fallback, which is the trimmed value for password logins.
                    if (!string.IsNullOrEmpty(gatewayLogin.LoginIdentifier))
                    {
                        LvOptions.LoginIdentifier = gatewayLogin.LoginIdentifier;
                    }
                    else
                    {
                        LvOptions.LoginIdentifier = LvOptions.Username.Value;
                    }

                    await ContinueLogInAsync(loginSuccessfull);
                }
                else
                {
                    var response = await gatewayService.GetLinkedUsers();
                    if (response.linkedUsersResponse != null)
                    {
                        // BeginInvokeOnMainThread does not wait, so this method returns before the
                        // list is filled. IsBusy is cleared inside the callback so the selection
                        // list and the busy state change together.
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            LvOptions.Users.Clear();
                            foreach (var user in response.linkedUsersResponse)
                            {
                                LvOptions.Users.Add(new LinkedUserOptionMo
                                {
                                    Id = user.Id,
                                    Description = user.Description,
                                    Customer = user.Customer,
                                    Profile = user.Profile,
                                    IsSelected = false
                                });
                            }

                            // IsMultiUser switches the view to the user selection, which
                            // ContinueCommand then submits.
                            LvOptions.IsMultiUser = true;
                            IsBusy = false;
                        });
                    }
                    else
                    {
                        await navigation.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(
                            AppLang.SC_errorLoginUser,
                            null,
                            Resources.Strings.alertError));
                        ResetOptions();
                    }
                }
            }
            else
            {
                await navigation.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(
                    AppLang.SC_errorLogin,
                    null,
                    Resources.Strings.alertError));
                ResetOptions();
            }
        }

        private async System.Threading.Tasks.Task ContinueLogInAsync(bool loginSuccessfull)
        {
            IsBusy = false;

            if (loginSuccessfull)
            {
                await ShowMainScreen();
            }
            else
            {
                LvOptions.Error = AppLang.SC_errorLogin;
            }
        }

        private async System.Threading.Tasks.Task ShowMainScreen()
        {
            Preferences.Set("username", LvOptions.LoginIdentifier);
            // preload locations
            locationService.LoadLocation();

            // Test takes precedence over acceptance. For example, with both flags true the mode is
            // "Test", and with neither set it is "production".
            var mode = LvOptions.IsTest ? "Test" : LvOptions.IsAcceptance ? "Acceptance" : "production";
            // The login identifier, also stored under "username", ties the log session to the user
            // before the login event is recorded.
            logService.SetUserData(LvOptions.LoginIdentifier, mode);
            logService.LogEvent("Log in", new Dictionary<string, string> { { "Source", "login form" } });

            // Location checks and navigation run on the main thread. When the service reports no
            // locations a None location is set first, and CurrentLocation then chooses between the
            // main screen and the location search.
            await MainThread.InvokeOnMainThreadAsync(
                async () =>
                {
                    if(!await locationService.HasLocations())
                    {
                        locationService.SetLocation(LocationModel.None());
                    }
                    if (locationService.CurrentLocation !=null)
                    {
                        await navigation.NavigateToAsync<MainViewModel>(false);
                    }
                    else
                    {
                        await navigation.NavigateToAsync<LocationSearchViewModel>(false);
                    }
                });
        }

        public async void OnAppearing()
        {
        }

        public void OnDisappearing()
        {
        }

        private async System.Threading.Tasks.Task OnUserSelected()
        {
            // Only the first selected entry counts. With nothing selected the permission error
            // popup is shown and the list stays so the user can choose again.
            var selectedUser = LvOptions.Users.FirstOrDefault(user => user.IsSelected);
            if (selectedUser == null)
            {
                await navigation.ShowPopupAsync<DialogViewModel>(
                    new WarningDialogConfigModel(AppLang.SC_errorPermission,
                        null,
                        Resources.Strings.alertError));
            }
            else
            {
                IsBusy = true;
                // ContinueCommand is not wrapped in RunIsBusyTaskAsync, so IsBusy is set here. On
                // success ContinueLogInAsync clears it, and on failure ResetOptions does.
                var loginSuccessfull = gatewayLogin.LoginOptions(selectedUser.Id);

                if (loginSuccessfull)
                {
                    // The chosen user's description, not the typed username, becomes the
                    // identifier stored in preferences and sent to logging.
                    LvOptions.LoginIdentifier = selectedUser.Description;
                    await ContinueLogInAsync(loginSuccessfull);
                }
                else
                {
                    await navigation.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(
                        AppLang.SC_errorLogin,
                        null,
                        Resources.Strings.alertError));
                    ResetOptions();
                }

            }
        }

        private async System.Threading.Tasks.Task ResetPassword()
        {
            // The tenant depends only on the theme captured at construction.
            var tenant = isZalnovelTheme ? "zalnovel" : "draveren";
            var (response, uri) = await gatewayService.GetResetPasswordUrl(tenant);
            // The link opens in the system launcher only when the request succeeded and returned a
            // URI; any other outcome shows the generic error popup.
            if (response.Success && uri != null)
            {
                await Launcher.OpenAsync(uri);
            }
            else
            {
                await navigation.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(
                    AppLang.SC_errorMessage,
                    null,
                    Enrollment.Resources.Strings.alertError));
            }
        }
    }
}
