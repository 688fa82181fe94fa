using DorvoRix.Behaviors;
using DorvoRix.Converters;
using DorvoRix.Services.DevicePermission;
using DorvoRix.Services.Internet;
using DorvoRix.Services.Logging;
using DorvoRix.Services.Login;
using DorvoRix.Services.Resource;
using DorvoRix.Services.Scanning;
using DorvoRix.Styles;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace DorvoRix.Base
{
    /// <summary>
    /// Start-up of the framework for apps that take it whole (Time, Eco): Init before the app's
    /// XAML is used, AddServices while the app fills its service collection.
    /// </summary>
    public static class Base
    {
        /// <summary>
        /// Loads the framework's XAML-only types (converters, behaviors, markup), so a linked app
        /// keeps them although no code names them.
        /// </summary>
        public static void Init()
        {
            _ = new[]
            {
                typeof(InverseBoolConverter),
                typeof(AllTrueMultiConverter),
                typeof(EventToCommandBehavior),
                typeof(SearchAsYouTypeBehavior),
                typeof(TranslateExtension)
            };
        }

        /// <summary>
        /// Registers the framework services these apps use and do not register themselves. A service
        /// the app registered already is kept.
        /// </summary>
        public static IServiceCollection AddServices(IServiceCollection services)
        {
            services.TryAddSingleton<ILogService, LogService>();
            services.TryAddSingleton<ILoginService, LoginService>();
            services.TryAddSingleton<IResourceService, ResourceService>();
            services.TryAddSingleton<INoInternetService, NoInternetService>();
            services.TryAddSingleton<IDevicePermissionService, DevicePermissionService>();
            services.TryAddSingleton<IBarcodeScanService, BarcodeScanService>();

            return services;
        }
    }
}
