/*
 * Sets up the app when it is created and starts it on the first page. The constructor loads the
 * embedded JSON settings, registers services in a dependency-injection container, starts the login
 * service with the OAuth settings, picks the Realm schema version, gives the built provider to the
 * DorvoRix container, and loads the theme, string resources and logging. OnStart restores the
 * saved token, user id and location, subscribes to login changes, and chooses the login, location
 * search or main page. The login-change handlers save or delete the token and user id in
 * SecureStorage. OnSleep and OnResume turn off and turn on the no-internet listener.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Enrollment.Models;
using Enrollment.Models.BLE;
using Enrollment.Services.BLE;
using Enrollment.Services.Limit;
using Enrollment.Services.Location;
using Enrollment.Services.NFC;
using Enrollment.Services.Pagination;
using Enrollment.Services.Permission;
using Enrollment.Utils;
using Enrollment.ViewModels;
using Enrollment.ViewModels.Base;
using Enrollment.ViewModels.LocationSearch;
using Enrollment.ViewModels.Popups;
using Realms;
using Scrutor;
using DorvoRix;
using DorvoRix.Interfaces;
using DorvoRix.Models;
using DorvoRix.Persistence.Extensions;
using DorvoRix.Persistence.Infrastructure;
using DorvoRix.Services.DevicePermission;
using DorvoRix.Services.Internet;
using DorvoRix.Services.Logging;
using DorvoRix.Services.Login;
using DorvoRix.Services.Navigation;
using DorvoRix.Services.Picture;
using DorvoRix.Services.Resource;
using DorvoRix.Services.Scanning;
using DorvoRix.Services.Scanning.ACR;
using DorvoRix.Services.Searching;
using DorvoRix.Services.Style;
using DorvoRix.Services.UserPreferences;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Extensions;
using DorvoRix.BralaVo.Utils;
using DorvoRix.Utils.Configuration;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Enrollment
{
    public partial class App : Application
    {
        #region Static Fields
        /// <summary>
        /// Set once, in ConfigureServiceProvider. Every later setup step, lifecycle override and
        /// handler resolves its services through this, so nothing may use it before that step has
        /// run.
        /// </summary>
        public static IServiceProvider ServiceProvider { get; private set; }
        /// <summary>
        /// Realm settings that ConfigureContainer passes to the DorvoRix container along with the
        /// service provider.
        /// </summary>
        public static RealmConfiguration RealmConfiguration { get; private set; }

        /// <summary>
        /// Assigned only when the embedded appsettings resource is found. The service registration,
        /// the web-service setup and the AppCenter setup all read sections from it.
        /// </summary>
        static IConfiguration _configuration;
        #endregion


        public App()
        {
            InitializeComponent();
            // Must come before ConfigureServiceProvider, because service registration binds
            // options from _configuration. Each later step resolves services from the provider
            // that step builds.
            ConfigureSettings();
            ConfigureServiceProvider();
            ConfigureOpenIdConfigurations();
            ConfigureDatabase();
            // Runs before ConfigureStyling, which resolves IStyleService through the DorvoRix
            // container that this step initializes.
            ConfigureContainer();
            ConfigureStyling();
            ConfigureAppCenter();
        }

        private void ConfigureSettings()
        {
            var assembly = Assembly.GetExecutingAssembly();
            // The resource name is the assembly's default namespace followed by the file name.
            // Build reads the stream, so the built configuration keeps its values after the using
            // block disposes the stream.
            using (var stream = assembly.GetManifestResourceStream("Enrollment.appsettings.json"))
            {
                if(stream != null)
                {
                    _configuration = new ConfigurationBuilder()
                        .AddJsonStream(stream)
                        .Build();
                }
            }
            
        }

        private void ConfigureServiceProvider()
        {
            var services = new ServiceCollection();

            // Options
            services.AddOptions();
            // Binds these sections so consumers can receive them as IOptions<BralaVoApiOptions>
            // and IOptions<StyleOptions>.
            services.Configure<BralaVoApiOptions>(_configuration.GetSection("BralaVoApi"));
            services.Configure<StyleOptions>(_configuration.GetSection("Style"));

            // Tasks
            ConfigureWebService(services);

            // Services
            services.AddSingleton<IRepository, RealmRepository>();
            // Singletons: the built provider creates one instance of each and shares it across the
            // whole app.
            services.AddSingleton<INavigationService, NavigationService>();
            services.AddSingleton<IBarcodeScanService, BarcodeScanService>();
            services.AddSingleton<IBLEScanService, BLEScanService>();
            services.AddSingleton<IUserPreferences, UserPreferences>();
            services.AddSingleton<ILocationService, LocationService>();
            services.AddSingleton<IUserPermissionService, UserPermissionService>();
            services.AddSingleton<IDevicePermissionService, DevicePermissionService>();
            services.AddSingleton<ISearchHistoryService, SearchHistoryService>();
            services.AddSingleton<IStyleService, StyleService>();
            services.AddSingleton<IPictureService, PictureService>();
            services.AddSingleton<ILimitService, LimitService>();
            services.AddSingleton<ILogService, LogService>();
            services.AddSingleton<INoInternetService, NoInternetService>();
            services.AddSingleton<ILoginService, LoginService>();
            services.AddSingleton<IExternalReaderService, ExternalReaderService>();

            // Open generic registrations give one singleton for each closed type argument that is
            // requested, for example IPagedRequestService<LocationModel>.
            services.AddSingleton(typeof(IBreadCrumbService<>), typeof(BreadCrumbService<>));
            services.AddSingleton(typeof(IPagedRequestService<>), typeof(PagedRequestService<>));
            services.AddSingleton(typeof(IBleConnectionManager), typeof(BleConnectionManager));
            services.AddSingleton(typeof(INfcConfigWriterService), typeof(NfcConfigWriterService));

            //Configuration
            services.AddSingleton(_configuration);

            //Mapping
            services.AddSingleton<Mapper>();
            // Scrutor registers every class in Mapper's assembly that implements IMapper<,> under
            // all of its interfaces, as transient.
            services.Scan(x => x.FromAssemblyOf<Mapper>()
                .AddClasses(f => f.AssignableTo(typeof(IMapper<,>))).AsImplementedInterfaces().WithTransientLifetime()
            );

            // ViewModels
            services.Scan(x => x.FromAssemblyOf<App>()
                .AddClasses(f => f.AssignableTo(typeof(MvvmHelpers.BaseViewModel))).AsSelf().WithTransientLifetime()
            );
            // View models are taken from this assembly and from the library assembly that holds
            // NavigationService. They are registered as their concrete type and are transient, so
            // each resolution creates a new instance.
            services.Scan(x => x.FromAssemblyOf<NavigationService>()
                .AddClasses(f => f.AssignableTo(typeof(MvvmHelpers.BaseViewModel))).AsSelf().WithTransientLifetime()
            );

            // Dependency Services
            services.AddTransient<IFileHelper>(provider => DependencyService.Get<IFileHelper>());
            // The factory asks Xamarin's DependencyService for the platform implementation on the
            // first resolve, and the singleton keeps that result. IFileHelper above is transient,
            // so DependencyService.Get runs on every resolve of it.
            services.AddSingleton(provider => DependencyService.Get<INfcService>());
            services.AddSingleton(provider => DependencyService.Get<ICardInterfaceManager>());

            // Services That use Dependency Services
            services.AddSingleton<IResourceService, ResourceService>();

            // Persistence
            services.RegisterPersistence();

            // Registrations added to the collection after this line do not reach the built
            // provider.
            ServiceProvider = services.BuildServiceProvider();
        }

        private static void ConfigureOpenIdConfigurations()
        {
            var loginService = ServiceProvider.GetRequiredService<ILoginService>();

            var openIdConfiguration = new OpenIdConfigurationMo
            {
                GoogleClientId = OauthSettings.GOOGLE_CLIENT_ID,
                GoogleRedirectUrl = OauthSettings.GOOGLE_REDIRECT_URL,
                MicrosoftRedirectUrl = OauthSettings.MICROSOFT_REDIRECT_URL,
                MicrosoftClientId = OauthSettings.MICROSOFT_CLIENT_ID
            };

            loginService.Initialize(openIdConfiguration);
        }

        private static void ConfigureDatabase()
        {
            // Realm compares this number with the one stored in an existing database file, so any
            // change to the model classes needs a higher value here.
            RealmConfiguration = new RealmConfiguration()
            {
                SchemaVersion = 1
            };
        }

        private static void ConfigureContainer()
        {
            DorvoRix.IoCContainer.Container.InitializeWith(ServiceProvider, RealmConfiguration);
        }

        private static void ConfigureWebService(IServiceCollection services)
        {
            // The API options are read straight from the configuration because the service
            // provider is not built yet, so IOptions cannot be used here.
            var apiOptions = _configuration.GetSection("BralaVoApi").Get<BralaVoApiOptions>();
            // A flag counts only when it is stored and true. Test wins over acceptance: if both
            // TESTMODE and ACCEPTANCEMODE are true, the test URL, client id and secret are used.
            // If neither is set, the production values are used.
            bool isTest = Preferences.ContainsKey("TESTMODE") && Preferences.Get("TESTMODE", false);
            bool isAcceptance = Preferences.ContainsKey("ACCEPTANCEMODE") && Preferences.Get("ACCEPTANCEMODE", false);

            if (isTest)
            {
                services.AddBralaVo(options =>
                {
                    options.BaseUrl = apiOptions.BaseUrlTest;
                    options.ClientId = apiOptions.ClientIdTest;
                    options.ClientSecret = apiOptions.ClientSecretTest;
                }, false);
            }
            else if (isAcceptance)
            {
                services.AddBralaVo(options =>
                {
                    options.BaseUrl = apiOptions.BaseUrlAcceptance;
                    options.ClientId = apiOptions.ClientIdAcceptance;
                    options.ClientSecret = apiOptions.ClientSecretAcceptance;
                }, false);
            }
            else
            {
                services.AddBralaVo(options =>
                {
                    options.BaseUrl = apiOptions.BaseUrl;
                    options.ClientId = apiOptions.ClientId;
                    options.ClientSecret = apiOptions.ClientSecret;
                }, false);
            }
        }

        private static void ConfigureAppCenter()
        {
            // Gives the platform keys from the "AppCenter" section to the log service. This runs
            // last, after the provider and container exist.
            var logService = ServiceProvider.GetRequiredService<ILogService>();
            var appCenterOptions = _configuration.GetSection("AppCenter").Get<AppCenterOptions>();
            logService.Initialize(appCenterOptions.AndroidKey, appCenterOptions.iOSKey);
        }
        private static void ConfigureStyling()
        {
            // Resolved from the DorvoRix container rather than from ServiceProvider.
            var styleService = DorvoRix.IoCContainer.Container.GetRequiredService<IStyleService>();
            styleService.LoadTheme();

            var resourceService = ServiceProvider.GetRequiredService<IResourceService>();
            // Registers the string resources whose base name is "Enrollment.Resources.Strings" in
            // this assembly.
            resourceService.RegisterResourceManager("Enrollment.Resources.Strings", typeof(App).Assembly);
        }

        /// <summary>
        /// Called at the beginning of the App lifespan
        /// </summary>
        protected override async void OnStart()
        {
            var navigationService = ServiceProvider.GetRequiredService<INavigationService>();
            // Initialized before any NavigateToAsync call below.
            navigationService.Initialize();

            var locationService = ServiceProvider.GetRequiredService<ILocationService>();
            // Loads the saved location, which decides the starting page further down.
            locationService.LoadLocation();

            var logService = ServiceProvider.GetRequiredService<ILogService>();

            string previousToken = await SecureStorage.GetAsync("token");
            var gatewayLogin = ServiceProvider.GetRequiredService<IBralaVoLogin>();
            // Subscribed before UserId is restored below, so any UserIdChanged raised by that
            // restore reaches HandleUserIdChanged.
            gatewayLogin.UserIdChanged += (sender, args) => HandleUserIdChanged(sender, args);

            if (!string.IsNullOrWhiteSpace(previousToken))
            {
                bool isTest = Preferences.ContainsKey(EnvironmentViewModel.KEY_TEST) && Preferences.Get(EnvironmentViewModel.KEY_TEST, false);
                bool isAcceptance = Preferences.ContainsKey(EnvironmentViewModel.KEY_ACCEPTANCE) && Preferences.Get(EnvironmentViewModel.KEY_ACCEPTANCE, false);

                // Label passed to the log service together with the username. Test takes
                // precedence over acceptance, and otherwise the label is "production".
                string environment = isTest ? "Test" : isAcceptance ? "Acceptance" : "production";

                string username = Preferences.Get("username", string.Empty);
                // A saved token with no saved username wipes all secure storage and preferences.
                // The location is loaded again after the wipe, and only the two environment flags
                // are written back, so the selected environment survives.
                if (string.IsNullOrEmpty(username))
                {
                    //Clearing out token and any preferences
                    SecureStorage.RemoveAll();
                    Preferences.Clear();

                    // Blanking the token makes the assignment below leave CurrentToken empty,
                    // which sends the user to the login page.
                    previousToken = "";
                    locationService.LoadLocation();
                    Preferences.Set(EnvironmentViewModel.KEY_TEST, isTest);
                    Preferences.Set(EnvironmentViewModel.KEY_ACCEPTANCE, isAcceptance);
                }
                else
                {
                    logService.SetUserData(username, environment);
                    string userIdToken = await SecureStorage.GetAsync("userId");

                    if (!string.IsNullOrEmpty(userIdToken))
                    {
                        // A stored id that is not numeric is ignored, and UserId keeps its current
                        // value.
                        if (long.TryParse(userIdToken, out var userId))
                        {
                            gatewayLogin.UserId = userId;
                        }

                    }
                }

                gatewayLogin.CurrentToken = previousToken;
            }

            // Subscribed only after the restored token has been assigned, so that assignment
            // cannot trigger HandleTokenChanged's write-back or redirect to login.
            gatewayLogin.TokenChanged += (sender, args) => HandleTokenChanged(sender, args);

            // Three starting routes: with no token, the login page; with a token but no location,
            // location search; with a token and a location, the main page.
            if (string.IsNullOrWhiteSpace(gatewayLogin.CurrentToken))
            {
                await navigationService.NavigateToAsync<LoginViewModel>(false);
            }
            else if (locationService.CurrentLocation == null)
            {
                // Location search opens first. If the location service reports no locations at
                // all, the location is set to LocationModel.None() and the app moves on to the
                // main page.
                await navigationService.NavigateToAsync<LocationSearchViewModel>(false);
                var hasLocations = await locationService.HasLocations();
                if (!hasLocations)
                {
                    locationService.SetLocation(LocationModel.None());
                    logService.LogEvent("Log in", new Dictionary<string, string> { { "Source", "app start without location and no c/s locations" } });
                    await navigationService.NavigateToAsync<MainViewModel>(false);
                }
                else
                {
                    logService.LogEvent("Log in", new Dictionary<string, string> { { "Source", "app start without location" } });
                }
            }
            else
            {
                logService.LogEvent("Log in", new Dictionary<string, string> { { "Source", "app start with location" } });
                await navigationService.NavigateToAsync<MainViewModel>(false);
            }

            // Turned on after the first page is chosen. OnSleep removes the listener and OnResume
            // adds it again with false instead of true.
            var noInternetService = ServiceProvider.GetRequiredService<INoInternetService>();
            noInternetService.SetListener(true);
        }

        protected override void OnSleep()
        {
            var noInternetService = ServiceProvider.GetRequiredService<INoInternetService>();
            noInternetService.RemoveListener();
        }
        protected override void OnResume()
        {
            var noInternetService = ServiceProvider.GetRequiredService<INoInternetService>();
            noInternetService.SetListener(false);
            var resourceService = ServiceProvider.GetRequiredService<IResourceService>();
            // Guards the locale reload on resume, when the service's string resources are loaded
            // again.
            if (resourceService != null)
                resourceService.LoadLocale();
        }

        private void HandleTokenChanged(object sender, TokenChangedEventArgs args)
        {
            // A null args or a blank token counts as a logout: the stored token is deleted and the
            // user is sent to login. Otherwise the token is saved so OnStart can restore it on the
            // next launch.
            if (args != null && !string.IsNullOrWhiteSpace(args.Token))
            {
                SecureStorage.SetAsync("token", args.Token);
            }
            else
            {
                SecureStorage.Remove("token");

                // The handler is synchronous, so navigation is queued on the main thread instead of
                // being awaited here.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    await GoToLogin();
                });
            }
        }

        async Task GoToLogin()
        {
            var navigation = ServiceProvider.GetRequiredService<INavigationService>();
            // Skips navigation when a LoginViewModel is already on the stack, so repeated logouts
            // never push a second login page. Clearing the back stack first stops the back button
            // from returning to signed-in pages.
            if (!navigation.DoesNavStackContainViewModel(typeof(LoginViewModel)))
            {
                await navigation.RemoveBackStackAsync();
                await navigation.NavigateToAsync<LoginViewModel>(false);
            }
        }

        private void HandleUserIdChanged(object sender, long? userId)
        {
            if (userId != null)
            {
                // Stored as a decimal string, for example 42 becomes "42", which OnStart reads
                // back with long.TryParse. A null id deletes the stored entry.
                SecureStorage.SetAsync("userId", userId.Value.ToString());
            }
            else
            {
                SecureStorage.Remove("userId");
            }

            var logService = ServiceProvider.GetRequiredService<ILogService>();
            // The log service receives the id even when it is null, so its user id is cleared on
            // logout as well.
            logService.SetUserId(userId);
        }
    }
}
