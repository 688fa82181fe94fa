using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using DorvoRix.Models;
using DorvoRix.Services.Logging;
using DorvoRix.Services.Login;
using DorvoRix.Services.Resource;
using DorvoRix.BralaVo.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Time.Database.Daos;
using Time.Services;
using Time.Services.Configuration;
using Time.Services.Database;
using Time.Services.Firebase;
using Time.Services.Location;
using Time.Services.Scanning;
using Time.Services.Session;
using Time.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time {
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("App.xaml")]
    public class App : global::Xamarin.Forms.Application {
        
        private static IConfiguration _configuration;
        
        public static IServiceProvider ServiceProvider { get; private set; }

        public static DBConfig DBConfig { get; private set; }

        public App() {
            this.InitializeComponent();

            DorvoRix.Base.Base.Init();

            ConfigureSettings();
            ConfigureServiceProvider();
            ConfigureStyling();
            ConfigureOpenIdConfigurations();
            ConfigureAppCenter();

            MainPage = new AppShell();
        }

        protected override void OnStart() {
            DorvoRix.BralaVo.IBralaVoLogin loginService = ServiceProvider.GetRequiredService<DorvoRix.BralaVo.IBralaVoLogin>();

            loginService.UserIdChanged += (object sender, long? args) => HandleUserIdChanged(sender, args);
            loginService.TokenChanged += (object sender, DorvoRix.BralaVo.Utils.TokenChangedEventArgs args) => HandleTokenChanged(sender, args);
        }

        protected override void OnSleep() { }

        protected override void OnResume() {
            IResourceService resourceService = ServiceProvider.GetRequiredService<IResourceService>();
            if (resourceService != null) {
                resourceService.LoadLocale();
            }
        }

        private static void ConfigureSettings() {
            Assembly assembly = IntrospectionExtensions.GetTypeInfo(typeof(App)).Assembly;
            using (Stream stream = assembly.GetManifestResourceStream("Time.appsettings.json")) {
                if (stream != null) {
                    _configuration = new ConfigurationBuilder().AddJsonStream(stream).Build();
                    DBConfig = _configuration.GetSection("Database").Get<DBConfig>();
                }
            }
        }

        private void ConfigureServiceProvider() {
            ServiceCollection services = new ServiceCollection();
            services.AddOptions();
            services.Configure<DorvoRix.Utils.Configuration.BralaVoApiOptions>(_configuration.GetSection("BralaVoApi"));
            ConfigureWebService(services);
            services.AddSingleton<IConfiguration>(_configuration);
            services.AddSingleton<ITimeConfigService, TimeConfigService>();
            services.AddSingleton<ISessionService, SessionService>();
            services.AddSingleton<ILocationService, LocationService>();
            services.AddSingleton<IDataService, DataService>();
            services.AddSingleton<INfcService, NfcService>();
            services.AddSingleton<ICloudMessageService, CloudMessageService>();
            services.AddSingleton(typeof(IPagedRequestService<>), typeof(PagedRequestService<>));
            services.AddSingleton<Time.Utils.Mapper>();

            services.AddSingleton<IDateTimeSettings>(provider => DependencyService.Get<IDateTimeSettings>());
            services.AddSingleton<ITokenService>(provider => DependencyService.Get<ITokenService>());

            services.Scan(x => x.FromAssemblyOf<Time.Utils.Mapper>()
            .AddClasses(f => f.AssignableTo(typeof(Time.Utils.IMapper<,>)))
            .AsImplementedInterfaces()
            .WithTransientLifetime());

            DorvoRix.Base.Base.AddServices(services);

            ServiceProvider = services.BuildServiceProvider();

            DorvoRix.IoCContainer.Container.InitializeWith(ServiceProvider);

            ServiceProvider.GetRequiredService<IResourceService>().RegisterResourceManager("Time.Resources.Strings", typeof(App).Assembly);

        }

        private static void ConfigureStyling() {
            Current.Resources.MergedDictionaries.Add(new Time.Styles.Themes.DraverenTheme());
            Current.Resources.MergedDictionaries.Add(new Time.Styles.AppStyle());
        }

        private static void ConfigureWebService(IServiceCollection services) {
            var apiOptions = _configuration.GetSection("BralaVoApi").Get<DorvoRix.Utils.Configuration.BralaVoApiOptions>();
            bool isTestModeActive = Xamarin.Essentials.Preferences.ContainsKey("TESTMODE") ? Xamarin.Essentials.Preferences.Get("TESTMODE", false) : false;
            bool isAcceptanceModeActive = Xamarin.Essentials.Preferences.ContainsKey("ACCEPTANCEMODE") ? Xamarin.Essentials.Preferences.Get("ACCEPTANCEMODE", false) : false;
            if (isTestModeActive) {
                services.AddBralaVo(options => {
                    options.BaseUrl = apiOptions.BaseUrlTest;
                    options.ClientId = apiOptions.ClientIdTest;
                    options.ClientSecret = apiOptions.ClientSecretTest;
                }, false);
            }
            else if (isAcceptanceModeActive) {
                services.AddBralaVo(options => {
                    options.BaseUrl = apiOptions.BaseUrlAcceptance;
                    options.ClientId = apiOptions.ClientIdAcceptance;
                    options.ClientSecret = apiOptions.ClientSecretAcceptance;
                }, false);
            }
            else {
                services.AddBralaVo(options => {
                    options.BaseUrl = apiOptions.BaseUrl;
                    options.ClientId = apiOptions.ClientId;
                    options.ClientSecret = apiOptions.ClientSecret;
                }, false);
            }
        }

        private static void ConfigureOpenIdConfigurations() {
            ILoginService loginService = ServiceProvider.GetRequiredService<ILoginService>();
            DorvoRix.Models.OpenIdConfigurationMo openIdConfigurationMo = new DorvoRix.Models.OpenIdConfigurationMo() {
                GoogleClientId = OauthSettings.GOOGLE_CLIENT_ID,
                GoogleRedirectUrl = OauthSettings.GOOGLE_REDIRECT_URL,
                MicrosoftRedirectUrl = OauthSettings.MICROSOFT_REDIRECT_URL,
                MicrosoftClientId = OauthSettings.MICROSOFT_CLIENT_ID
            };
            loginService.Initialize(openIdConfigurationMo);
        }

        private static void ConfigureAppCenter() {
            ILogService logService = ServiceProvider.GetRequiredService<ILogService>();
            DorvoRix.Utils.Configuration.AppCenterOptions appCenterOptions = _configuration.GetSection("AppCenter").Get<DorvoRix.Utils.Configuration.AppCenterOptions>();
            logService.Initialize(appCenterOptions.AndroidKey, appCenterOptions.iOSKey);
        }

        private void HandleTokenChanged(object sender, DorvoRix.BralaVo.Utils.TokenChangedEventArgs args) {
            if (args != null && !string.IsNullOrWhiteSpace(args.Token)) {
                Xamarin.Essentials.SecureStorage.SetAsync("token", args.Token);
                return;
            }
            Xamarin.Essentials.SecureStorage.Remove("token");
            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () => {
                try {
                    await GoToLogin();
                }
                catch (Exception) {
                    await Shell.Current.GoToAsync("//CommisioningCodeView", false);
                }
            });

        }
        private void HandleUserIdChanged(object sender, long? userId) {
            if (userId.HasValue) {
                Xamarin.Essentials.SecureStorage.SetAsync("userId", userId.Value.ToString());
            }
            else {
                Xamarin.Essentials.SecureStorage.Remove("userId");
            }
            ServiceProvider.GetRequiredService<ILogService>().SetUserId(userId);
        }

        private async Task GoToLogin() {
            ISessionService sessionService = ServiceProvider.GetRequiredService<ISessionService>();
            Shell.Current.FlyoutIsPresented = false;
            await new LoginDao().LogOut(sessionService.Login, false);
            App.Current.UserAppTheme = OSAppTheme.Unspecified;

            sessionService.Invalidate();
            Xamarin.Essentials.SecureStorage.RemoveAll();
            Xamarin.Essentials.Preferences.Clear();
            await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(async () => {
                await Shell.Current.GoToAsync("//CommisioningCodeView", false);
                await Shell.Current.Navigation.PopToRootAsync(false);
            });
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            if (global::Xamarin.Forms.Internals.ResourceLoader.IsEnabled) {
                if (global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery {
                    AssemblyName = typeof(App).GetTypeInfo().Assembly.GetName(),
                    ResourcePath = "App.xaml",
                    Instance = this,
                })) {
                    this.__InitComponentRuntime();
                    return;
                }
            }
            if (((global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null) 
                        && (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(this.GetType()) != null))) {
                this.__InitComponentRuntime();
                return;
            }
            global::DorvoRix.Converters.FirstValidationErrorConverter __resource_301_47 = new global::DorvoRix.Converters.FirstValidationErrorConverter(); 
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resource_301_47, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 11, 14);
            global::DorvoRix.Converters.StringNotNullOrEmptyBoolConverter __resource_302_49 = new global::DorvoRix.Converters.StringNotNullOrEmptyBoolConverter(); 
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resource_302_49, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 12, 14);
            global::DorvoRix.Converters.StringNullOrEmptyBoolConverter __resource_303_45 = new global::DorvoRix.Converters.StringNullOrEmptyBoolConverter(); 
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resource_303_45, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 13, 14);
            global::DorvoRix.Converters.IsNotNullConverter __resource_304_33 = new global::DorvoRix.Converters.IsNotNullConverter(); 
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resource_304_33, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 14, 14);
            global::DorvoRix.Converters.IsNullConverter __resource_305_29 = new global::DorvoRix.Converters.IsNullConverter(); 
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resource_305_29, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 15, 14);
            global::DorvoRix.Converters.InverseBoolConverter __resource_306_35 = new global::DorvoRix.Converters.InverseBoolConverter(); 
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resource_306_35, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 16, 14);
            global::DorvoRix.Converters.ItemAppearingEventArgsToItemAppearingConverter __resource_307_64 = new global::DorvoRix.Converters.ItemAppearingEventArgsToItemAppearingConverter(); 
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resource_307_64, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 17, 14);
            global::DorvoRix.Converters.SelectedItemEventArgsToSelectedItemConverter __resource_308_55 = new global::DorvoRix.Converters.SelectedItemEventArgsToSelectedItemConverter(); 
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resource_308_55, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 18, 14);
            global::DorvoRix.Converters.ColonSpaceConverter __resource_309_39 = new global::DorvoRix.Converters.ColonSpaceConverter(); 
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resource_309_39, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 19, 14);
            global::DorvoRix.Converters.IntIsNotZeroConverter __resource_310_41 = new global::DorvoRix.Converters.IntIsNotZeroConverter(); 
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resource_310_41, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 20, 14);
            global::DorvoRix.Converters.IntIsZeroConverter __resource_311_37 = new global::DorvoRix.Converters.IntIsZeroConverter(); 
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resource_311_37, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 21, 14);
            global::DorvoRix.Converters.AllTrueMultiConverter __resource_312_36 = new global::DorvoRix.Converters.AllTrueMultiConverter(); 
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resource_312_36, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 22, 14);
            global::DorvoRix.Converters.OneTrueMultiConverter __resource_313_36 = new global::DorvoRix.Converters.OneTrueMultiConverter(); 
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resource_313_36, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 23, 14);
            global::DorvoRix.Converters.CollectionNotNullOrEmptyConverter __resource_314_53 = new global::DorvoRix.Converters.CollectionNotNullOrEmptyConverter(); 
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resource_314_53, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 24, 14);
            global::DorvoRix.Converters.CollectionNullOrEmptyConverter __resource_315_49 = new global::DorvoRix.Converters.CollectionNullOrEmptyConverter(); 
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resource_315_49, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 25, 14);
            global::DorvoRix.Converters.StringToColorConverter __resource_316_40 = new global::DorvoRix.Converters.StringToColorConverter(); 
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resource_316_40, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 26, 14);
            global::Time.Converters.CheckinStatusNameToStringConverter __resource_317_57 = new global::Time.Converters.CheckinStatusNameToStringConverter(); 
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resource_317_57, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 27, 14);
            global::Time.Converters.CheckinStatusToIconConverter __resource_318_53 = new global::Time.Converters.CheckinStatusToIconConverter(); 
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resource_318_53, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 28, 14);
            global::Time.Converters.CheckinStatusToColorConverter __resource_319_54 = new global::Time.Converters.CheckinStatusToColorConverter(); 
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resource_319_54, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 29, 14);
            global::Time.Converters.CheckinDetailsAvailableToColorConverter __resource_320_66 = new global::Time.Converters.CheckinDetailsAvailableToColorConverter(); 
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resource_320_66, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 30, 14);
            global::Time.Converters.DistanceToKilometersConverter __resource_321_46 = new global::Time.Converters.DistanceToKilometersConverter(); 
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resource_321_46, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 31, 14);
            global::Time.Converters.StatusStartTimeConverter __resource_322_46 = new global::Time.Converters.StatusStartTimeConverter(); 
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resource_322_46, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 32, 14);
            global::Time.Converters.StatusStartTimeShortConverter __resource_323_51 = new global::Time.Converters.StatusStartTimeShortConverter(); 
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resource_323_51, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 33, 14);
            global::Time.Converters.FirstIndexConverter __resource_324_42 = new global::Time.Converters.FirstIndexConverter(); 
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resource_324_42, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 34, 14);
            global::Time.Converters.SelectionFrameConverter __resource_325_49 = new global::Time.Converters.SelectionFrameConverter(); 
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resource_325_49, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 35, 14);
            global::Time.Converters.SelectionTextConverter __resource_326_49 = new global::Time.Converters.SelectionTextConverter(); 
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resource_326_49, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 36, 14);
            global::Time.Converters.UnitCategoryToIconConverter __resource_327_48 = new global::Time.Converters.UnitCategoryToIconConverter(); 
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resource_327_48, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 37, 14);
            global::Time.Converters.DateConverter __resource_328_34 = new global::Time.Converters.DateConverter(); 
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resource_328_34, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 38, 14);
            global::Xamarin.Forms.ResourceDictionary __resource_329_10 = new global::Xamarin.Forms.ResourceDictionary(); 
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resource_329_10, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 8, 10);
            global::Time.App __parentElement_300_2 = this;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__parentElement_300_2, new global::System.Uri(@"App.xaml" + ";assembly=" + "Time", global::System.UriKind.Relative), 2, 2);
            global::Xamarin.Forms.Internals.INameScope __nameScope_330 = global::Xamarin.Forms.Internals.NameScope.GetNameScope(__parentElement_300_2) ?? new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(__parentElement_300_2, __nameScope_330);
            __parentElement_300_2.Resources = __resource_329_10;
            __resource_329_10.Add("FirstValidationErrorConverter", __resource_301_47);
            __resource_329_10.Add("StringNotNullOrEmptyBoolConverter", __resource_302_49);
            __resource_329_10.Add("StringNullOrEmptyBoolConverter", __resource_303_45);
            __resource_329_10.Add("IsNotNullConverter", __resource_304_33);
            __resource_329_10.Add("IsNullConverter", __resource_305_29);
            __resource_329_10.Add("InverseBoolConverter", __resource_306_35);
            __resource_329_10.Add("ItemAppearingConverter", __resource_307_64);
            __resource_329_10.Add("SelectedItemConverter", __resource_308_55);
            __resource_329_10.Add("ColonSpaceConverter", __resource_309_39);
            __resource_329_10.Add("IntIsNotZeroConverter", __resource_310_41);
            __resource_329_10.Add("IntIsZeroConverter", __resource_311_37);
            __resource_329_10.Add("AllTrueConverter", __resource_312_36);
            __resource_329_10.Add("OneTrueConverter", __resource_313_36);
            __resource_329_10.Add("CollectionNotNullOrEmptyConverter", __resource_314_53);
            __resource_329_10.Add("CollectionNullOrEmptyConverter", __resource_315_49);
            __resource_329_10.Add("StringToColorConverter", __resource_316_40);
            __resource_329_10.Add("CheckinStatusNameToStringConverter", __resource_317_57);
            __resource_329_10.Add("CheckinStatusToIconConverter", __resource_318_53);
            __resource_329_10.Add("CheckinStatusToColorConverter", __resource_319_54);
            __resource_329_10.Add("CheckinDetailsAvailableToColorConverter", __resource_320_66);
            __resource_329_10.Add("DistanceToKilometersConverter", __resource_321_46);
            __resource_329_10.Add("StatusStartTimeConverter", __resource_322_46);
            __resource_329_10.Add("StatusStartTimeShortConverter", __resource_323_51);
            __resource_329_10.Add("FirstIndexConverter", __resource_324_42);
            __resource_329_10.Add("SelectionFrameConverter", __resource_325_49);
            __resource_329_10.Add("SelectionTextConverter", __resource_326_49);
            __resource_329_10.Add("UnitCategoryToIconConverter", __resource_327_48);
            __resource_329_10.Add("DateConverter", __resource_328_34);
            __parentElement_300_2.Resources = __resource_329_10;
        }
        
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(App));
        }
    }
}
