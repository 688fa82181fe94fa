/*
 * Runs the login screen: it signs the user in by username and password, by a one-time password, or
 * by a Microsoft or Google OpenID identity token, then opens the main page or shows error popups.
 * LoginAsync picks the path, and each successful sign-in goes through ContinueLogCheckMultiUser.
 * That method either finishes through ContinueLogInAsync and ShowMainScreen, or fills a list of
 * linked users, which OnUserSelected then completes. State is shared through LvOptions, which
 * ResetOptions replaces after most failures, and through the gateway login object, whose token,
 * identifier and user id are read and written here. When the page appears, a token saved from an
 * earlier session skips the form.
 */
using Eco.Views;
using MvvmHelpers;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using DorvoRix.Models;
using DorvoRix.Base;
using DorvoRix.Utils;
using DorvoRix.BralaVo;
using Microsoft.Extensions.DependencyInjection;
using DorvoRix.Services.Logging;
using DorvoRix.Services.Login;
using Eco.Views.Popups;
using Microsoft.Extensions.Configuration;
using DorvoRix.Services;
using DorvoRix.Validations.Base;
using DorvoRix.Validations;
using DorvoRix.Interfaces;
using IdentityModel.OidcClient;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.Resources;

namespace Eco.ViewModels
{
    public class LoginViewModel : BaseViewModel, IPageAppearing
    {
        /// <summary>
        /// Holds the form fields, mode flags, error text and linked users; replacing it through
        /// SetProperty lets bindings pick up the fresh object.
        /// </summary>
        private LoginViewOptions lvOptions;

        public LoginViewOptions LvOptions
        {
            get => lvOptions;

            set => SetProperty(ref lvOptions, value);
        }

        /// <summary>
        /// Counts taps on the environment control; it is reset to zero each time the environment
        /// popup opens.
        /// </summary>
        int tapCount = 0;

        /// <summary>
        /// Expression-bodied, so each read of a command property builds a new Command; only login
        /// and environment change go through RunIsBusyTaskAsync.
        /// </summary>
        public ICommand LoginCommand => new Command<LoginType>(async type => await
            RunIsBusyTaskAsync.Execute(async () => await LoginAsync(type)));

        public ICommand ResetPasswordCommand => new Command(async () => await ResetPassword());

        public ICommand EnvironmentChangeCommand => new Command(async () => await
            RunIsBusyTaskAsync.Execute(async () => await OnEnvironmentChangeClicked()));

        public ICommand ContinueCommand => new Command(async () => await OnUserSelected());

        readonly INavigation navigation;
        readonly ILogService logService;
        readonly IBralaVoLogin gatewayLogin;
        readonly IBralaVoService gateway;
        readonly ILoginService loginService;

        /// <summary>
        /// GetRequiredService throws if a service is not registered; ResetOptions runs last so
        /// LvOptions exists before the page binds to it.
        /// </summary>
        public LoginViewModel(INavigation navigation)
        {
            gateway = App.ServiceProvider.GetRequiredService<IBralaVoService>();
            logService = App.ServiceProvider.GetRequiredService<ILogService>();
            gatewayLogin = App.ServiceProvider.GetRequiredService<IBralaVoLogin>();
            loginService = App.ServiceProvider.GetRequiredService<ILoginService>();
            this.navigation = navigation;

            ResetOptions();
        }

        void ResetOptions()
        {
            IsBusy = false;

            LvOptions = new LoginViewOptions();

            // A missing key gives false; IsZalnovel is always cleared on reset.
            LvOptions.IsTest = Preferences.ContainsKey("TESTMODE") ? Preferences.Get("TESTMODE", false) : false;
            LvOptions.IsAcceptance = Preferences.ContainsKey("ACCEPTANCEMODE") ? Preferences.Get("ACCEPTANCEMODE", false) : false;
            LvOptions.IsZalnovel = false;
        }

        async Task LoginAsync(LoginType type)
        {
            LvOptions.Error = "";

            //remove trailing space
            LvOptions.Username.Value = LvOptions.Username?.Value?.Trim();

            // OpenID logins skip form validation because nothing is typed; other types stop here
            // without a message if ValidateForm fails.
            if (type != LoginType.MICROSOFT && type != LoginType.GOOGLE && !lvOptions.ValidateForm())
            {
                return;
            }

            IsBusy = true;

            // HasTwoFactor is only set further down this method, so the second login press after a
            // two-factor prompt takes this branch and sends the one-time password. Options are
            // fetched again so the multi-user check has a response to read.
            if (LvOptions.HasTwoFactor)
            {
                var loginOptions = gatewayLogin.LoginWithOptions(LvOptions.Username.Value, LvOptions.Password.Value);

                LvOptions.LoginIdentifier = LvOptions.Username.Value;

                var loginSuccessfull = gatewayLogin.LoginTwoFactor(LvOptions.Username.Value, LvOptions.Password.Value, LvOptions.OneTimePassword.Value);

                await ContinueLogCheckMultiUser(loginOptions, loginSuccessfull);

                return;
            }

            if (type == LoginType.MICROSOFT || type == LoginType.GOOGLE)
            {
                LoginResult openidLoginResult;

                if (type == LoginType.MICROSOFT)
                {
                    openidLoginResult = await loginService.CreateMicrosoftToken();
                }
                else
                {
                    openidLoginResult = await loginService.CreateGoogleToken();
                }

                // A failed or empty OpenID result is logged with the provider type and only clears
                // busy; the user stays on the form with no popup.
                if (openidLoginResult.IsError || string.IsNullOrEmpty(openidLoginResult?.IdentityToken))
                {
                    logService.LogError(new Exception(openidLoginResult?.Error ?? "openID login failed"), new Dictionary<string, string>
                    {
                        {"type", type.ToString()},
                    });
                    
                    IsBusy = false;
                }
                else
                {
                    // The same identity token is used first to fetch login options and then to
                    // sign in.
                    var loginOptions = gatewayLogin.LoginWithOptions(openidLoginResult.IdentityToken);

                    var loginSuccessfull = gatewayLogin.LoginOpenId(openidLoginResult.IdentityToken);

                    if (loginSuccessfull)
                    {
                        await ContinueLogCheckMultiUser(loginOptions, loginSuccessfull);
                    }
                    else
                    {
                        await PopupNavigation.Instance.PushAsync(new ErrorLogin(AppLang.SC_errorLoginInactive));
                        ResetOptions();
                    }
                }

                return;
            }

            // Busy is cleared here because this first password step only fetches options; the
            // actual login happens below or on the next press.
            IsBusy = false;

            var openidLoginOptions = gatewayLogin.LoginWithOptions(LvOptions.Username.Value, LvOptions.Password.Value);

            if (openidLoginOptions.Item1.Success)
            {
                // Shows the one-time password field with a not-empty rule and returns; the next
                // LoginCommand reaches the two-factor branch above.
                if (openidLoginOptions.Item2.HasTwoFactor)
                {
                    LvOptions.HasTwoFactor = true;

                    LvOptions.OneTimePassword.Validations.Add(new IsNotNullOrEmptyRule<string>
                    {
                        ValidationMessage = AppLang.SC_emptyOneTimePassword
                    });
                }
                else
                {
                    var loginSuccessfull = gatewayLogin.Login(LvOptions.Username.Value, LvOptions.Password.Value);

                    await ContinueLogCheckMultiUser(openidLoginOptions, loginSuccessfull);
                }
            }
            else
            {
                // A failed options request shows the generic error popup (null message) and clears
                // the form.
                await PopupNavigation.Instance.PushAsync(new ErrorLogin(null));
                ResetOptions();
            }
        }

        /// <summary>
        /// A failed login sets inline error text; a failed options response shows the
        /// inactive-account popup; a single user gets a login identifier, preferring the gateway's
        /// identifier over the typed username; a multi-user account loads its linked users instead.
        /// </summary>
        async Task ContinueLogCheckMultiUser((BralaVoResponse, LoginOptions) loginOptionsOpenId, bool loginSuccessfull)
        {
            if (!loginSuccessfull)
            {
                LvOptions.Error = AppLang.SC_errorLogin;
                IsBusy = false;

                return;
            }

            if (loginOptionsOpenId.Item1.Success)
            {
                if (!loginOptionsOpenId.Item2.IsMultiUser)
                {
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
                    var response = await gateway.GetLinkedUsers();

                    if (response.Item2 != null)
                    {
                        // The user list is bound to the view, so it is rebuilt and busy cleared on
                        // the main thread; every entry starts unselected, so Continue requires an
                        // explicit pick.
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            LvOptions.Users.Clear();

                            foreach (var user in response.Item2)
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
                        // A missing linked-user list shows the popup and resets the form.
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

        /// <summary>
        /// Clears busy, then opens the main page with saveData set, so the identifier and log user
        /// data are stored.
        /// </summary>
        async Task ContinueLogInAsync(bool loginSuccessfull)
        {
            IsBusy = false;

            if (loginSuccessfull)
            {
                await ShowMainScreen(true);
            }
            else
            {
                LvOptions.Error = AppLang.SC_errorLogin;
            }
        }

        /// <summary>
        /// With saveData, the identifier is saved under "username", which LoadPreviousAccount reads
        /// on the next start. Test wins over Acceptance: with both flags true the engine label is
        /// "Test", with neither it is "production".
        /// </summary>
        async Task ShowMainScreen(bool saveData = false)
        {
            if (saveData)
            {
                Preferences.Set("username", LvOptions.LoginIdentifier);

                var engine = LvOptions.IsTest ? "Test" : LvOptions.IsAcceptance ? "Acceptance" : "production";

                logService.SetUserData(LvOptions.LoginIdentifier, engine);

                logService.LogEvent("Log in", new Dictionary<string, string>
                {
                {"Source", "login form"},
                });
            }

            // Switches the shell to the absolute PersonDayView route, then pops the login
            // navigation stack back to its root.
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await Shell.Current.GoToAsync($"//{nameof(PersonDayView)}", false);

                await navigation.PopToRootAsync();
            });
        }

        async Task OnEnvironmentChangeClicked()
        {
            tapCount++;

            // Taps one to four do nothing; the fifth opens the environment popup and restarts the
            // count.
            if (tapCount > 0 && tapCount % 5 == 0)
            {
                await PopupNavigation.Instance.PushAsync(new EnvironmentView());

                tapCount = 0;
            }
        }

        /// <summary>
        /// async void because the interface method returns void, so the caller cannot await or
        /// catch errors from LoadPreviousAccount.
        /// </summary>
        public async void OnAppearing()
        {
            await LoadPreviousAccount();
        }

        public void OnDisappearing()
        {
        }

        /// <summary>
        /// A stored token without a saved username is treated as leftover: all secure storage and
        /// preferences are wiped and the token is blanked. Otherwise the username, environment
        /// flags and user id are restored. The token, possibly blanked, is then handed to the
        /// gateway login.
        /// </summary>
        async Task LoadPreviousAccount()
        {
            IsBusy = true;

            var previousToken = await SecureStorage.GetAsync("token");

            LvOptions.IsTest = Preferences.ContainsKey("TESTMODE") ? Preferences.Get("TESTMODE", false) : false;
            LvOptions.IsAcceptance = Preferences.ContainsKey("ACCEPTANCEMODE") ? Preferences.Get("ACCEPTANCEMODE", false) : false;

            if (!string.IsNullOrWhiteSpace(previousToken))
            {
                //maybe the token still exists from a previuos install
                LvOptions.Username.Value = Preferences.Get("username", string.Empty);

                if (string.IsNullOrEmpty(LvOptions.Username.Value))
                {
                    SecureStorage.RemoveAll();//remove all saved info for this app

                    // This also removes TESTMODE and ACCEPTANCEMODE, but the flags read above stay
                    // in LvOptions until the next reset.
                    Preferences.Clear();

                    previousToken = "";
                }
                else
                {
                    LvOptions.IsTest = Preferences.ContainsKey("TESTMODE") ? Preferences.Get("TESTMODE", false) : false;
                    LvOptions.IsAcceptance = Preferences.ContainsKey("ACCEPTANCEMODE") ? Preferences.Get("ACCEPTANCEMODE", false) : false;

                    var engine = LvOptions.IsTest ? "Test" : LvOptions.IsAcceptance ? "Acceptance" : "production";

                    logService.SetUserData(LvOptions.Username.Value, engine);

                    var tmpUserId = await SecureStorage.GetAsync("userId");

                    // A stored "42" sets UserId to 42; a non-numeric value leaves UserId
                    // unchanged.
                    if (!string.IsNullOrEmpty(tmpUserId)
                        && long.TryParse(tmpUserId, out long _userId))
                    {
                        gatewayLogin.UserId = _userId;
                    }
                }

                gatewayLogin.CurrentToken = previousToken;
            }

            // Checks the gateway's token, not previousToken, so a token the gateway already holds
            // also skips the form; the main page opens without saving data.
            if (!string.IsNullOrWhiteSpace(gatewayLogin.CurrentToken))
            {
                logService.LogEvent("Log in", new Dictionary<string, string>
                {
                    {"Source", "app start with existing login"},
                });

                await ShowMainScreen();
            }

            IsBusy = false;
        }

        async Task OnUserSelected()
        {
            // Only the first selected user is used; with none selected an empty-profile popup is
            // shown and nothing else happens.
            var userSel = LvOptions.Users.FirstOrDefault(user => user.IsSelected);

            if (userSel == null)
            {
                await PopupNavigation.Instance.PushAsync(new EmptyProfile());
            }
            else
            {
                IsBusy = true;

                // Logs in as the chosen linked user; on success its description becomes the
                // identifier saved by ShowMainScreen.
                var loginSuccessfull = gatewayLogin.LoginOptions(userSel.Id);

                if (loginSuccessfull)
                {
                    LvOptions.LoginIdentifier = userSel.Description;

                    await ContinueLogInAsync(loginSuccessfull);
                }
                else
                {
                    await PopupNavigation.Instance.PushAsync(new ErrorLogin(null));
                    ResetOptions();
                }
            }
        }

        /// <summary>
        /// Asks the gateway for a reset-password address with a fixed callback value and opens it
        /// with the system launcher; a failed response or null address shows the not-found popup.
        /// Busy state is not touched here.
        /// </summary>
        async Task ResetPassword()
        {
            string callback = "draveren";

            var urlResult = await gateway.GetResetPasswordUrl(callback);

            if (urlResult.Item1.Success && urlResult.Item2 != null)
            {
                await Launcher.OpenAsync(urlResult.Item2);
            }
            else
            {
                await PopupNavigation.Instance.PushAsync(new NotFound());
            }
        }
    }
}
