/*
 * Runs the login screen. It fills LvOptions from stored preferences, checks the form, and signs in
 * through the gateway login service by password, two-factor code, Microsoft or Google token. After
 * the gateway accepts the login, ContinueLogCheckMultiUser either shows a list of linked users,
 * which OnUserSelected finishes, or goes straight to ContinueLogInAsync. That method fetches the
 * related person and saves a LoginModel to the local database and the session. ShowMainScreen then
 * loads permissions and time configuration before it navigates to the person home view. On
 * appearing, a stored token can restore an earlier session without the form, and failure paths
 * show popups and rebuild the form through ResetOptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using IdentityModel.OidcClient;
using Microsoft.Extensions.DependencyInjection;
using Rg.Plugins.Popup.Services;
using DorvoRix.Interfaces;
using DorvoRix.Models;
using DorvoRix.Resources;
using DorvoRix.Services.Login;
using DorvoRix.Services.Logging;
using DorvoRix.Utils;
using DorvoRix.Validations;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using Time.Database.Daos;
using Time.Database.Tables;
using Time.Models;
using Time.Services.Configuration;
using Time.Services.Session;
using Time.Utils;
using Time.Views.Login;
using Time.Views.Popups;
using Time.Views.PersonSection;
using Xamarin.Essentials;
using Xamarin.Forms;
using MvvmHelpers;
using System.Linq;

namespace Time.ViewModels
{
    /// <summary>
    /// Implements IPageAppearing, so the page's OnAppearing call can try to restore an earlier
    /// session.
    /// </summary>
    public class LoginViewModel : BaseViewModel, IPageAppearing
    {
        private readonly INavigation navigation;
        private readonly Mapper mapper;
        private readonly ISessionService session;
        private readonly LoginDao loginDoa;
        private readonly ILogService logService;
        private readonly IBralaVoLogin gatewayLogin;
        private readonly IBralaVoService gateway;
        private readonly ILoginService loginService;

        LoginViewOptions lvOptions;
        /// <summary>
        /// Holds all form state: credentials, one-time password, error text, environment flags and
        /// linked users. ResetOptions replaces the whole object, so SetProperty raises a change
        /// notification and the view rebinds to the fresh instance.
        /// </summary>
        public LoginViewOptions LvOptions
        {
            get
            {
                return lvOptions;
            }

            set
            {
                SetProperty(ref lvOptions, value);
            }
        }


        /// <summary>
        /// Each read of this property builds a new Command. The login runs inside
        /// RunIsBusyTaskAsync, and the LoginType argument picks the credential, Microsoft or Google
        /// path.
        /// </summary>
        public ICommand LoginCommand => new Command<LoginType>(async (LoginType type) =>
        {
            await RunIsBusyTaskAsync.Execute(async () =>
            {
                await LoginAsync(type);
            });
        });

        /// <summary>
        /// Not wrapped in RunIsBusyTaskAsync, so opening the reset page does not set the busy
        /// state.
        /// </summary>
        public ICommand ResetPasswordCommand => new Command(async () =>
        {
            await ResetPassword();
        });

        /// <summary>
        /// Each execution counts one tap toward the hidden environment picker in
        /// OnEnvironmentChangeClicked.
        /// </summary>
        public ICommand EnvironmentChangeCommand => new Command(async () =>
        {
            await RunIsBusyTaskAsync.Execute(async () =>
            {
                await OnEnvironmentChangeClicked();
            });
        });

        /// <summary>
        /// Finishes a multi-user login once the user has marked one linked profile as selected.
        /// </summary>
        public ICommand ContinueCommand => new Command(async () =>
        {
            await OnUserSelected();
        });

        /// <summary>
        /// Every service comes from App.ServiceProvider, and GetRequiredService throws if one is
        /// not registered. The DAO is built directly.
        /// </summary>
        public LoginViewModel(INavigation navigation)
        {
            gateway = App.ServiceProvider.GetRequiredService<IBralaVoService>();
            mapper = App.ServiceProvider.GetRequiredService<Mapper>();
            session = App.ServiceProvider.GetRequiredService<ISessionService>();
            logService = App.ServiceProvider.GetRequiredService<ILogService>();
            gatewayLogin = App.ServiceProvider.GetRequiredService<IBralaVoLogin>();
            loginService = App.ServiceProvider.GetRequiredService<ILoginService>();
            loginDoa = new LoginDao();

            this.navigation = navigation;

            // Makes LvOptions exist before the view binds to it.
            ResetOptions();
        }

        private void ResetOptions()
        {
            IsBusy = false;

            LvOptions = new LoginViewOptions();
            // The environment flags persist across launches in preferences. A missing key leaves
            // the flag false, which ShowMainScreen reports as production.
            LvOptions.IsTest = Preferences.ContainsKey("TESTMODE") ? Preferences.Get("TESTMODE", false) : false;
            LvOptions.IsAcceptance = Preferences.ContainsKey("ACCEPTANCEMODE") ? Preferences.Get("ACCEPTANCEMODE", false) : false;
            LvOptions.IsZalnovel = false;
        }

        private async Task LoginAsync(LoginType type)
        {
            // Clears the message left by an earlier failed attempt before the new one starts.
            LvOptions.Error = "";
            // Trims the username so stray spaces neither fail validation nor miss the stored login
            // in SaveLogin.
            LvOptions.Username.Value = LvOptions.Username?.Value?.Trim();
            // Microsoft and Google sign-ins skip ValidateForm because they use an identity token
            // rather than the typed username and password.
            if (type == LoginType.MICROSOFT || type == LoginType.GOOGLE || lvOptions.ValidateForm())
            {
                IsBusy = true;

                // HasTwoFactor is only set by an earlier password attempt, further down in this
                // method. This branch is the second submit, which carries the one-time password.
                // It fetches the login options again so ContinueLogCheckMultiUser gets the same
                // tuple as the other paths.
                if (LvOptions.HasTwoFactor)
                {
                    var loginOptionsOpenId = gatewayLogin.LoginWithOptions(LvOptions.Username.Value, LvOptions.Password.Value);
                    LvOptions.LoginIdentifier = LvOptions.Username.Value;
                    var loginSuccessfull = gatewayLogin.LoginTwoFactor(LvOptions.Username.Value, LvOptions.Password.Value, LvOptions.OneTimePassword.Value);
                    await ContinueLogCheckMultiUser(loginOptionsOpenId, loginSuccessfull);
                }
                else if (type == LoginType.MICROSOFT || type == LoginType.GOOGLE)
                {
                    LoginResult loginResult;
                    if (type == LoginType.MICROSOFT)
                    {
                        loginResult = await loginService.CreateMicrosoftToken();
                    }
                    else
                    {
                        loginResult = await loginService.CreateGoogleToken();
                    }
                    // On a token error the failure is logged, tagged with the provider type, and
                    // the method returns without a popup.
                    if (loginResult.IsError || string.IsNullOrEmpty(loginResult?.IdentityToken))
                    {
                        logService.LogError(new Exception(loginResult?.Error ?? "openID login failed"), new Dictionary<string, string>() { { "type", type.ToString() } });
                        IsBusy = false;
                        return;
                    }

                    // The options are read with the identity token before the OpenId login itself.
                    // ContinueLogCheckMultiUser needs both results.
                    var loginOptionsOpenId = gatewayLogin.LoginWithOptions(loginResult.IdentityToken);
                    var loginSuccessfull = gatewayLogin.LoginOpenId(loginResult.IdentityToken);
                    if (loginSuccessfull)
                    {
                        await ContinueLogCheckMultiUser(loginOptionsOpenId, loginSuccessfull);
                    }
                    else
                    {
                        await PopupNavigation.Instance.PushAsync(new ErrorLogin(AppLang.SC_errorLoginInactive));
                        ResetOptions();
                    }
                }
                else
                {
                    // Clears the busy flag first, so a two-factor prompt or an error popup is not
                    // left behind a busy indicator.
                    IsBusy = false;
                    var (gatewayResponse, loginOptions) = gatewayLogin.LoginWithOptions(LvOptions.Username.Value, LvOptions.Password.Value);
                    if (gatewayResponse.Success)
                    {
                        // The account needs a second factor. This call reveals the one-time
                        // password field and makes it required, and the user must submit again,
                        // which takes the HasTwoFactor branch above.
                        if (loginOptions.HasTwoFactor)
                        {
                            LvOptions.HasTwoFactor = true;
                            LvOptions.OneTimePassword.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = AppLang.SC_emptyOneTimePassword });
                        }
                        else
                        {
                            var loginSuccessfull = gatewayLogin.Login(LvOptions.Username.Value, LvOptions.Password.Value);
                            await ContinueLogCheckMultiUser((gatewayResponse, loginOptions), loginSuccessfull);
                        }
                    }
                    else
                    {
                        // A null message shows the popup's generic login error.
                        await PopupNavigation.Instance.PushAsync(new ErrorLogin(null));
                        ResetOptions();
                    }
                }

            }
        }

        /// <summary>
        /// Picks the next step from two results: a failed login shows an inline error, a failed
        /// options response shows the inactive-account popup, a multi-user account loads the linked
        /// users, and any other case goes on to ContinueLogInAsync.
        /// </summary>
        private async Task ContinueLogCheckMultiUser((BralaVoResponse response, LoginOptions loginOptions) loginOptionsOpenId, bool loginSuccessfull)
        {
            if (loginSuccessfull)
            {
                if (loginOptionsOpenId.response.Success)
                {
                    if (!loginOptionsOpenId.loginOptions.IsMultiUser)
                    {
                        // The identifier the gateway reports is preferred. With Microsoft or
                        // Google nothing is typed, so the username field is only the fallback.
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
                        var (response, users) = await gateway.GetLinkedUsers();
                        if (users != null)
                        {
                            // The linked-user collection is bound to the view, so it is refilled
                            // on the main thread. IsBusy is also cleared there, and the selection
                            // list appears with nothing preselected.
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                LvOptions.Users.Clear();
                                foreach (var user in users)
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
                                LvOptions.IsMultiUser = true;
                                IsBusy = false;
                            });
                        }
                        else
                        {
                            // A null user list means the linked accounts could not be loaded. The
                            // form is reset so the user starts over.
                            await PopupNavigation.Instance.PushAsync(new ErrorLogin(AppLang.SC_errorLoginUser));
                            ResetOptions();
                        }
                    }


                }
                else
                {
                    await PopupNavigation.Instance.PushAsync(new ErrorLogin(AppLang.SC_errorLoginInactive));
                    ResetOptions();
                }
            }
            else
            {
                LvOptions.Error = AppLang.SC_errorLogin;
                IsBusy = false;
            }
        }

        /// <summary>
        /// Clears busy before the network call. If the related-person request fails, no message is
        /// shown and the form stays as it is. A success with no person shows the no-person popup
        /// and resets.
        /// </summary>
        private async Task ContinueLogInAsync(bool loginSuccessfull)
        {
            IsBusy = false;

            if (loginSuccessfull)
            {
                var (response, personSummary) = await gateway.GetRelatedPerson();
                if (response.Success)
                {
                    if (personSummary != null)
                    {
                        await SaveLogin(personSummary);

                        await ShowMainScreen(true);
                    }
                    else
                    {
                        await PopupNavigation.Instance.PushAsync(new NoPersonLinkedWithoutRetry());
                        ResetOptions();
                    }
                }
            }
            else
            {
                LvOptions.Error = AppLang.SC_errorLogin;
            }
        }

        /// <summary>
        /// Stores the signed-in account as a LoginModel keyed by username, value type and gateway
        /// user id. It inserts one when none matches, otherwise it updates the existing row. The
        /// avatar is only written on insert, so an existing row keeps its old avatar. A null
        /// NeverDriver becomes false. The session gets the row in both cases, and
        /// LoadPreviousAccount checks that row on the next appearing.
        /// </summary>
        async Task SaveLogin(PersonSummaryMo personSummaryMo)
        {
            // get login view avatar
            byte[] arrAvatar = await GetAvatar(GroupType.PERSON, personSummaryMo.Id);

            var login = await loginDoa.SelectLogin(LvOptions.Username.Value, LoginValueType.USERNAME, gatewayLogin.UserId);
            if (login == null)
            {
                login = new LoginModel()
                {
                    Value = LvOptions.Username.Value,
                    ValueType = LoginValueType.USERNAME,
                    UserId = gatewayLogin.UserId,
                    RelatedPerson = personSummaryMo.Id,
                    RelatedPersonName = personSummaryMo.Description,
                    NeverDriver = personSummaryMo?.NeverDriver.HasValue == true ? personSummaryMo.NeverDriver.Value : false,
                    LoggedIn = true,
                    AppView = TimeAppView.PERSONAL,
                    RelatedPersonAvatarByteArr = arrAvatar
                };

                await loginDoa.Insert(login);
            }
            else
            {
                login.RelatedPerson = personSummaryMo.Id;
                login.UserId = gatewayLogin.UserId;
                login.RelatedPersonName = personSummaryMo.Description;
                login.NeverDriver = personSummaryMo?.NeverDriver.HasValue == true ? personSummaryMo.NeverDriver.Value : false;
                login.LoggedIn = true;
                await loginDoa.Update(login);
            }

            session.Login = login;
        }

        /// <summary>
        /// A null permission list counts as not having the permission.
        /// </summary>
        public bool HasPermission(List<PermissionType> permissions, PermissionType permissionType)
        {
            return permissions != null && permissions.Contains(permissionType);
        }

        /// <summary>
        /// saveData is true only after an interactive login. It stores the identifier under
        /// "username", which LoadPreviousAccount reads back, and tags logging with the environment.
        /// Test wins over acceptance: IsTest false and IsAcceptance true gives "Acceptance", and
        /// both false gives "production".
        /// </summary>
        private async Task ShowMainScreen(bool saveData = false)
        {
            if (saveData)
            {
                Preferences.Set("username", LvOptions.LoginIdentifier);

                var env = LvOptions.IsTest ? "Test" : LvOptions.IsAcceptance ? "Acceptance" : "production";
                logService.SetUserData(LvOptions.LoginIdentifier, env);
                logService.LogEvent("Log in", new Dictionary<string, string> { { "Source", "login form" } });
            }

            // Permissions must load before time configuration. Either failure opens DataErrorView,
            // whose retry logs and calls this method again with saveData false, so user data and
            // the login event are not recorded twice.
            var (response, permissions) = await gateway.GetPermissions();

            if (response.Success)
            {
                session.CheckinPermission = HasPermission(permissions.Permissions, PermissionType.CHECKIN_ADD);

                var TimeConfigService = App.ServiceProvider.GetRequiredService<ITimeConfigService>();
                var (timeConfigRes, exportConfig) = await gateway.GetTimeConfig();
                if (timeConfigRes.Success)
                {
                    TimeConfigService.SetTimeConfig(exportConfig);
                    // The absolute "//" route replaces the Shell navigation stack with the home
                    // view. The jump runs on the main thread without animation.
                    await MainThread.InvokeOnMainThreadAsync(async () =>
                    {
                        await Shell.Current.GoToAsync($"//{nameof(PersonHomeView)}", false);
                    });
                }
                else
                {
                    await DataErrorView.Show(async () => 
                    { 
                        logService.LogError(new Exception($"failed to get TimeConfig"), new Dictionary<string, string> { { "LOGIN", LvOptions.LoginIdentifier } });
                        await ShowMainScreen(); 
                    });
                }
            }
            else
            {
                await DataErrorView.Show(async () => 
                {
                    logService.LogError(new Exception($"failed to get Permissions"), new Dictionary<string, string> { { "LOGIN", LvOptions.LoginIdentifier } });
                    await ShowMainScreen(); 
                });
            }
        }


        /// <summary>
        /// Counts taps on the environment control across calls.
        /// </summary>
        int tapCount = 0;
        private async Task OnEnvironmentChangeClicked()
        {
            tapCount++;
            // The picker opens on the fifth tap, and the count then restarts at zero, so taps 1 to
            // 4 do nothing and tap 5 shows EnvironmentView.
            if (tapCount > 0 && (tapCount % 5 == 0))
            {
                await PopupNavigation.Instance.PushAsync(new EnvironmentView());
                tapCount = 0;
            }
        }

        /// <summary>
        /// Declared async void, so the page's call returns before LoadPreviousAccount finishes.
        /// </summary>
        public async void OnAppearing()
        {
            await LoadPreviousAccount();
        }

        public void OnDisappearing()
        {
            
        }

        /// <summary>
        /// Only runs when the session holds a username-type login marked LoggedIn. Any other
        /// session leaves the form untouched.
        /// </summary>
        private async Task LoadPreviousAccount()
        {
            if (session.Login != null && session.Login.LoggedIn == true)
            {
                if (LoginValueType.USERNAME.Equals(session.Login.ValueType))
                {
                    IsBusy = true;
                    var previousToken = await SecureStorage.GetAsync("token");

                    LvOptions.IsTest = Preferences.ContainsKey("TESTMODE") ? Preferences.Get("TESTMODE", false) : false;
                    LvOptions.IsAcceptance = Preferences.ContainsKey("ACCEPTANCEMODE") ? Preferences.Get("ACCEPTANCEMODE", false) : false;

                    // A token without a stored username is treated as broken state. All secure
                    // storage and all preferences are cleared, including the environment flags,
                    // and the token is blanked so the gateway gets an empty one.
                    if (!string.IsNullOrWhiteSpace(previousToken))
                    {
                        LvOptions.Username.Value = Preferences.Get("username", string.Empty);
                        if (string.IsNullOrEmpty(LvOptions.Username.Value))
                        {
                            SecureStorage.RemoveAll();
                            Preferences.Clear();
                            previousToken = "";
                        }
                        else
                        {
                            LvOptions.IsTest = Preferences.ContainsKey("TESTMODE") ? Preferences.Get("TESTMODE", false) : false;
                            LvOptions.IsAcceptance = Preferences.ContainsKey("ACCEPTANCEMODE") ? Preferences.Get("ACCEPTANCEMODE", false) : false;
                            var env = LvOptions.IsTest ? "Test" : LvOptions.IsAcceptance ? "Acceptance" : "production";
                            logService.SetUserData(LvOptions.Username.Value, env);

                            var prevUserId = await SecureStorage.GetAsync("userId");
                            // The stored user id is restored only if it parses as a long.
                            // Otherwise gatewayLogin.UserId keeps whatever value it had.
                            if (!string.IsNullOrEmpty(prevUserId) && long.TryParse(prevUserId, out long userId))
                            {
                                gatewayLogin.UserId = userId;
                            }
                        }

                        gatewayLogin.CurrentToken = previousToken;
                    }

                    // Checks the gateway's current token rather than the local one, so a token the
                    // gateway already holds also skips the form.
                    if (!string.IsNullOrWhiteSpace(gatewayLogin.CurrentToken))
                    {
                        logService.LogEvent("Log in", new Dictionary<string, string> { { "Source", "app start with existing login" } });
                        await ShowMainScreen();
                    }

                    IsBusy = false;
                    
                }
            }
        }

        /// <summary>
        /// Asks for one large avatar through the batch endpoint with a single id. Returns that
        /// avatar's bytes, or null if the request fails or comes back empty.
        /// </summary>
        private async Task<byte[]> GetAvatar(GroupType type, long id)
        {
            var batchRequest = new EntityAvatarBatchRequest
            {
                EntityType = type,
                Format = AvatarFormatMo.LARGE,
                EntityIds = new List<long> { id }
            };

            var (response, entityAvatarBatchResp) = await gateway.PostEntityAvatarsBatch(batchRequest);
            if (response.Success)
            {
                if (entityAvatarBatchResp.EntityAvatars.Count > 0)
                {
                    return entityAvatarBatchResp.EntityAvatars[0].Data;
                }
            }
            return null;
        }

        /// <summary>
        /// Takes the first linked user marked selected. With none selected, the empty-profile popup
        /// shows and the busy state is left unchanged.
        /// </summary>
        private async Task OnUserSelected()
        {
            var user = LvOptions.Users.FirstOrDefault(user => user.IsSelected);
            if (user == null)
            {
                await PopupNavigation.Instance.PushAsync(new EmptyProfile());
                return;
            }

            IsBusy = true;

            // Logs in as the chosen linked user by id. On success that user's description becomes
            // the identifier stored and logged later by ShowMainScreen.
            var loginSuccessfull = gatewayLogin.LoginOptions(user.Id);
            if (loginSuccessfull)
            {
                LvOptions.LoginIdentifier = user.Description;
                await ContinueLogInAsync(loginSuccessfull);
            }
            else
            {
                await PopupNavigation.Instance.PushAsync(new ErrorLogin(null));
                ResetOptions();
            }
        }

        /// <summary>
        /// Asks the gateway for a password-reset address for a fixed client id and opens it with
        /// Launcher. A failed response or a null address shows the NotFound popup instead.
        /// </summary>
        private async Task ResetPassword()
        {
            var clientId = "draveren";

            var (response, redirectUri) = await gateway.GetResetPasswordUrl(clientId);

            if(response.Success && redirectUri != null)
                await Launcher.OpenAsync(redirectUri);
            else
                await PopupNavigation.Instance.PushAsync(new NotFound());
        }
    }
}
