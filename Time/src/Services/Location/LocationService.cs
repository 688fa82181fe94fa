/*
 * Gets the device position and returns null instead of throwing. It first checks the when-in-use
 * location permission through the device permission service. It then prefers the cached last known
 * location and asks for a fresh fix only when that is missing or old. Every failure is logged
 * through the log service with its own code and ends in a null result.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using DorvoRix.Services.DevicePermission;
using DorvoRix.Services.Logging;
using Xamarin.Essentials;

namespace Time.Services.Location
{
    public class LocationService : ILocationService
    {
        //Services
        private readonly ILogService logService;
        private readonly IDevicePermissionService devicePermissionService;
        public LocationService()
        {
            logService = App.ServiceProvider.GetRequiredService<ILogService>();
            devicePermissionService = App.ServiceProvider.GetRequiredService<IDevicePermissionService>();
        }
        public async Task<Xamarin.Essentials.Location> GetGpsLocationAsync()
        {
            if(await devicePermissionService.CheckPermissionGranted<Permissions.LocationWhenInUse>())
            {
                try
                {
                    var location = await Geolocation.GetLastKnownLocationAsync();

                    // 600000 ms is ten minutes: a cached fix nine minutes old is returned as is,
                    // while one eleven minutes old triggers a new request.
                    if (location == null || location.Timestamp < DateTime.Now.AddMilliseconds(-600000))
                    {
                        // A fresh fix is asked for at medium accuracy, and the request gives up
                        // after three seconds.
                        var request = new GeolocationRequest(GeolocationAccuracy.Medium, new TimeSpan(0, 0, 3));
                        location = await Geolocation.GetLocationAsync(request);
                    }

                    return location;
                }
                catch (FeatureNotSupportedException fnsEx)
                {
                    logService.LogError(fnsEx, logService.DefaultProperties("LOCSERV0001", "Location not supported on device"));
                }
                catch (FeatureNotEnabledException fneEx)
                {
                    logService.LogError(fneEx, logService.DefaultProperties("LOCSERV0002", "Location not enabled on device"));
                }
                catch (PermissionException pEx)
                {
                    logService.LogError(pEx, logService.DefaultProperties("LOCSERV0003", "Location permission exception"));
                }
                catch (Exception ex)
                {
                    logService.LogError(ex, logService.DefaultProperties("LOCSERV0004", "Unable to get location"));
                }
            }
            
            // Reached when permission is not granted or when any exception was caught and logged.
            return null;
        }
    }
}
