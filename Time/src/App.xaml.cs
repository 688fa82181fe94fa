/*
 * Sets up the Xamarin.Forms application object and the dependency injection registrations it
 * relies on. The constructor only loads the compiled XAML. The service container and the main page
 * are created later, in OnStart, which builds the provider through Startup and then asks that
 * provider for the root page. ConfigureAppServices extends IServiceCollection from the partial
 * Startup class and fills the collection with the app's view models and services. Every
 * registration it makes directly is a singleton, so each interface resolves to one shared instance
 * for the life of the provider.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Rg.Plugins.Popup.Contracts;
using DorvoRix.Base.Services.Configuration;
using DorvoRix.Base.Services.HealthCheck;
using DorvoRix.Base.Services.Navigation;
using DorvoRix.Base.Services.Notification;
using DorvoRix.Base.Services.Sounds;
using DorvoRix.Base.Services.Startup;
using DorvoRix.Base.Services.Storage.LocalStorage;
using DorvoRix.Base.Services.ViewModels;
using System;
using System.Text.Json;
using Time.Models;
using Time.Resources;
using Time.Services.BikeVersions;
using Time.Services.DateTimeHelper;
using Time.Services.LocationOverview;
using Time.Services.NFC;
using Time.Services.PinCode;
using Time.Services.SecretAction;
using Time.Services.Session;
using Time.Services.Version;
using Time.ViewModels;
using Time.ViewModels.ActiveJourneys;
using Time.ViewModels.AssignFireForce;
using Time.ViewModels.ChangePassword;
using Time.ViewModels.CommisioningCode;
using Time.ViewModels.Details;
using Time.ViewModels.MemberDeviceRegistration;
using Time.ViewModels.MemberIdRegistration;
using Time.ViewModels.PersonSection;
using Time.ViewModels.PinCodeSection;
using Time.ViewModels.Settings;
using Time.ViewModels.StatusSelection;
using Time.ViewModels.TimeClock;
using Time.ViewModels.TimeOverview;
using Time.ViewModels.VehicleSection;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application {
        /// <summary>
        /// Only loads the XAML-declared resources; no services are available yet, because the
        /// provider is built in OnStart.
        /// </summary>
        public App() {
            InitializeComponent();
        }

        protected override void OnStart() {
            // The provider must be stored before the next line runs, because GetApplication is
            // called on ServiceProvider itself; swapping the two lines would read a provider that
            // has not been assigned yet.
            ServiceProvider = Startup.BuildServiceProvider();

            MainPage = ServiceProvider.GetApplication();
        }
    }

    internal static partial class Startup {
        /// <summary>
        /// Every view model here is a singleton, so any state a view model holds survives
        /// navigating away from its page and back, for as long as the same provider is in use. Each
        /// interface maps straight to its concrete type, except where a factory lambda is given
        /// further down.
        /// </summary>
        public static void ConfigureAppServices(this IServiceCollection services) {
            services.AddSingleton<ILoginViewModel, LoginViewModel>();
            services.AddSingleton<IUserSettingsViewModel, UserSettingsViewModel>();
            services.AddSingleton<IPinCodeInputViewModel, PinCodeInputViewModel>();
            services.AddSingleton<ISetStatusViewModel, SetStatusViewModel>();
            services.AddSingleton<ISelectVehicleListViewModel, SelectVehicleListViewModel>();
            services.AddSingleton<ISetStatusDetailsViewModel, SetStatusDetailsViewModel>();
            services.AddSingleton<ISelectDriverListViewModel, SelectDriverListViewModel>();
            services.AddSingleton<IPersonTimeoverviewViewModel, PersonTimeOverviewViewModel>();
            services.AddSingleton<IPersonSearchViewModel, PersonSearchViewModel>();
            services.AddSingleton<ICreatePersonViewModel, CreatePersonViewModel>();
            services.AddSingleton<ICommisioningCodeViewModel, CommisioningCodeViewModel>();
            services.AddSingleton<ICheckinListViewModel, CheckinListViewModel>();
            services.AddSingleton<ILeaveVehicleViewModel, LeaveVehicleViewModel>();
            services.AddSingleton<ILocationOverviewViewModel, LocationOverviewViewModel>();
            services.AddSingleton<IVehicleOverviewViewModel, VehicleOverviewViewModel>();
            services.AddSingleton<ITimeClockHomeViewModel, TimeClockHomeViewModel>();
            services.AddSingleton<IActiveJourneysOverviewViewModel, ActiveJourneysOverviewViewModel>();
            services.AddSingleton<IActiveJourneysAssignToJourneyViewModel, ActiveJourneysAssignToJourneyViewModel>();
            services.AddSingleton<IPinCodeComponentModel, PinCodeComponentModel>();
            services.AddSingleton<IPinEntryBoxDotComponentModel, PinEntryBoxDotComponentModel>();
            services.AddSingleton<IPinCodeFillModel, PinCodeFillModel>();
            services.AddSingleton<IPinCodeSetModel, PinCodeSetModel>();
            services.AddSingleton<ICountDownTimerModel, CountDownTimerModel>();
            services.AddSingleton<IChangePasswordViewModel, ChangePasswordViewModel>();
            services.AddSingleton<IAssignFireForceViewModel, AssignFireForceViewModel>();
            services.AddSingleton<IPersonHomeViewModel, PersonHomeViewModel>();
            services.AddSingleton<ITimeOverviewViewModel, TimeOverviewViewModel>();
            services.AddSingleton<ISetStartTimeViewModel, SetStartTimeViewModel>();
            services.AddSingleton<IMemberIdRegistrationViewModel, MemberIdRegistrationViewModel>();
            services.AddSingleton<IMemberDeviceRegistrationViewModel, MemberDeviceRegistrationViewModel>();
            services.AddSingleton<IAppShellViewModel, AppShellViewModel>();
            services.AddSingleton<IVideoContentComponentModel, VideoContentComponentModel>();
            services.AddSingleton<ISettingsViewModel, SettingsViewModel>();


            // The order of registrations matters only if the same interface is added twice; in
            // that case a single resolution returns the last one added.
            services.AddSingleton<IConfigurationProvider, ConfigurationProvider>();
            services.AddSingleton<IStartupManager, StartupManager>();
            services.AddSingleton<INavigationService, NavigationService>();
            services.AddSingleton<INFCService, NFCService>();
            services.AddSingleton<ISecretActionService, SecretActionService>();
            services.AddSingleton<ISoundPlayerService, SoundPlayerService>();
            services.AddSingleton<ILocalStorageService, LocalStorageService>();
            services.AddSingleton<ISessionService, SessionService>();
            services.AddSingleton<ILocationOverviewService, LocationOverviewService>();
            services.AddSingleton<IFormattingService, FormattingService>();
            services.AddSingleton<ISummerTimeHelper, SummerTimeHelper>();
            services.AddSingleton<IDefaultDateTimeProvider, DefaultDateTimeProvider>();
            services.AddSingleton<IDateTimeProvider, DateTimeProvider>();
            services.AddSingleton<IEventRegistrationViewManager, EventRegistrationViewManager>();
            // A single options instance is shared by every consumer. Property names match
            // regardless of case, and null values are ignored. System.Text.Json refuses changes to
            // options after their first use, so settings belong here rather than being altered
            // later by a consumer.
            services.AddSingleton<JsonSerializerOptions>(sp =>
                new JsonSerializerOptions {
                    PropertyNameCaseInsensitive = true,
                    IgnoreNullValues = true
                });
            // The notification manager is looked up in the Xamarin.Forms DependencyService rather
            // than constructed by the container. The factory runs on first resolution, not at
            // registration, so if no implementation is found, the InvalidOperationException
            // surfaces only when something first asks for INotificationManager.
            services.AddSingleton<INotificationManager>(sp => DependencyService.Get<INotificationManager>() ?? throw new InvalidOperationException());

            services.RegisterMessenger();
        }
    }
}
