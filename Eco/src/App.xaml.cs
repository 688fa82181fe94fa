/*
 * Boots the Xamarin.Forms app. The constructor loads JSON settings embedded in the assembly,
 * builds the dependency-injection container, sets up the login and logging services from it,
 * merges the styles and shows the shell. Order matters: ConfigureSettings must fill _configuration
 * before the later steps read sections from it, and ServiceProvider must exist before services are
 * resolved. OnStart subscribes to the login service's user-id and token events and copies their
 * values into SecureStorage; when the token is cleared it rebuilds the shell on the login route.
 * OnResume reloads the locale.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using Eco.Models;
using Eco.Services.Pagination;
using Eco.Services.Session;
using Eco.Styles;
using Eco.Styles.Themes;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using DorvoRix.Base;
using DorvoRix.Models;
using DorvoRix.Services.Login;
using DorvoRix.Services.Logging;
using DorvoRix.Services.Resource;
using DorvoRix.Utils.Configuration;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Extensions;
using DorvoRix.BralaVo.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Eco
{
    public partial class App : Application
    {
        /// <summary>
        /// Set only when the embedded settings resource is found; the later configuration steps
        /// read sections from it.
        /// </summary>
        private static IConfiguration _configuration;

        /// <summary>
        /// Assigned once in the constructor and static, so event handlers and other code can
        /// resolve services from it.
        /// </summary>
        public static IServiceProvider ServiceProvider { get; private set; }

        /// <summary>
        /// Bound from the "Database" section, and left null when the settings resource is not
        /// found.
        /// </summary>
        public static DBConfig DBConfig { get; private set; }

        public App()
        {
            InitializeComponent();
            Base.Init();


            // Must run first, because it fills _configuration, which every later step reads.
            ConfigureSettings();
            // Builds ServiceProvider, which the OpenId and logging setup below resolve services
            // from.
            ConfigureServiceProvider();
            ConfigureOpenIdConfigurations();
            ConfigureAppCenter();

            ConfigureStyling();


            MainPage = new AppShell();
        }

        protected override void OnStart()
        {
            IBralaVoLogin signalR = ServiceProvider.GetRequiredService<IBralaVoLogin>();

            // Each event goes to a handler that keeps the new value in SecureStorage, or removes
            // it.
            signalR.UserIdChanged += (object sender, long? args) => HandleUserIdChanged(sender, args);
            signalR.TokenChanged += (object sender, TokenChangedEventArgs args) => HandleTokenChanged(sender, args);
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
            // needed for when the app is force killed and restarts on the last opened visuels
            IResourceService resourceService = ServiceProvider.GetRequiredService<IResourceService>();
            resourceService?.LoadLocale();
        }

        private static void ConfigureSettings()
        {
            Assembly assemblyFromContext = Assembly.GetExecutingAssembly();

            // An embedded resource name is the default namespace plus the file name, so
            // appsettings.json must be built as an embedded resource for this lookup to succeed.
            const string resourceName = "Eco.appsettings.json";

            using (Stream resourceStream = assemblyFromContext.GetManifestResourceStream(resourceName))
            {

                if (resourceStream != null)
                {
                    // The JSON stream is read while Build runs, so this has to happen inside the
                    // using block, before the stream is disposed.
                    _configuration = new ConfigurationBuilder().AddJsonStream(resourceStream).Build();

                    DBConfig = _configuration.GetSection("Database").Get<DBConfig>();
                }
            }
        }

        private void ConfigureServiceProvider()
        {
            var services = new ServiceCollection();
            services.AddOptions(); // IOptions
            // Binds the section for consumers of IOptions<BralaVoApiOptions>, while
            // ConfigureWebService reads the same section directly.
            services.Configure<BralaVoApiOptions>(_configuration.GetSection("BralaVoApi"));
            ConfigureWebService(services);
            services.AddSingleton(_configuration);

            // needed for paged request service
            services.AddSingleton(typeof(IPagedRequestService<>), typeof(PagedRequestService<>));

            services.AddSingleton(typeof(ISessionService), typeof(SessionService));

            Base.AddServices(services);

            // Every registration must come before this call, because registrations added to
            // services afterwards do not reach the built provider.
            ServiceProvider = services.BuildServiceProvider();

            // Hands this provider to the DorvoRix container, so code that resolves through that
            // container uses it.
            DorvoRix.IoCContainer.Container.InitializeWith(ServiceProvider);
            ServiceProvider.GetRequiredService<IResourceService>()
                .RegisterResourceManager("Eco.Resources.Strings", typeof(App).Assembly);
        }

        private static void ConfigureWebService(IServiceCollection services)
        {
            BralaVoApiOptions apiOptions = _configuration.GetSection("BralaVoApi").Get<BralaVoApiOptions>();

            // A missing key reads as false, so with neither flag set the production values are
            // used.
            bool isLocal = Preferences.ContainsKey("TESTMODE") && Preferences.Get("TESTMODE", false);
            bool isAcceptance = Preferences.ContainsKey("ACCEPTANCEMODE") && Preferences.Get("ACCEPTANCEMODE", false);

            // TESTMODE wins when both flags are true: with TESTMODE and ACCEPTANCEMODE both set,
            // BaseUrlTest, ClientIdTest and ClientSecretTest are used.
            if (isLocal)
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
        
        private static void ConfigureOpenIdConfigurations()
        {
            ILoginService loginService = ServiceProvider.GetRequiredService<ILoginService>();
            OpenIdConfigurationMo openIdConfig = new OpenIdConfigurationMo
            {
                GoogleClientId = OauthSettings.GOOGLE_CLIENT_ID,
                GoogleRedirectUrl = OauthSettings.GOOGLE_REDIRECT_URL,
                MicrosoftRedirectUrl = OauthSettings.MICROSOFT_REDIRECT_URL,
                MicrosoftClientId = OauthSettings.MICROSOFT_CLIENT_ID
            };
            loginService.Initialize(openIdConfig);
        }

        private static void ConfigureAppCenter()
        {
            ILogService logService = ServiceProvider.GetRequiredService<ILogService>();
            var appCenterOptions = _configuration.GetSection("AppCenter").Get<AppCenterOptions>();
            logService.Initialize(appCenterOptions.AndroidKey, appCenterOptions.iOSKey);
        }

        private void HandleTokenChanged(object sender, TokenChangedEventArgs args)
        {
            // A non-blank token is stored and the handler returns; null args or a blank token
            // clear the stored token and send the user to login.
            if (args != null && !string.IsNullOrWhiteSpace(args.Token))
            {
                // SetAsync is not awaited, so the handler returns before the write completes.
                SecureStorage.SetAsync("token", args.Token);
                return;
            }

            SecureStorage.Remove("token");

            // Runs on a thread-pool task; GoToLogin moves the UI work back to the main thread.
            Task.Run(async () =>
            {
                await GoToLogin();
            });
        }

        private static void ConfigureStyling()
        {
            // The theme dictionary is merged before AppStyle.
            Current.Resources.MergedDictionaries.Add(new DraverenTheme());
            Current.Resources.MergedDictionaries.Add(new AppStyle());
        }

        private void HandleUserIdChanged(object sender, long? userId)
        {
            if (userId != null)
            {
                // The id is stored as its decimal string.
                SecureStorage.SetAsync("userId", userId.Value.ToString());
            }
            else
            {
                SecureStorage.Remove("userId");
            }
            
            // The log service also gets null when the user id is cleared.
            ServiceProvider.GetRequiredService<ILogService>().SetUserId(userId);
        }

        private async Task GoToLogin()
        {
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                // A fresh AppShell drops the previous navigation state before the absolute route
                // to the login view is opened without animation.
                MainPage = new AppShell();
                await Shell.Current.GoToAsync("//LoginView", false);
                await MainPage.Navigation.PopToRootAsync();
            });
        }
    }
}
