/*
 * Keeps the user's chosen location in three places: in memory as CurrentLocation, in a persisted
 * per-user record keyed by the "username" preference, and in the gateway service. LoadLocation
 * reads the stored JSON into CurrentLocation, and SetLocation replaces or deletes it. Both then
 * push the location id to the gateway, or null when there is no location or it is the "none"
 * entry. GetGpsLocationAsync sends raw coordinates to the gateway instead, but only while the
 * chosen location is that "none" entry. HasLocations caches the gateway's answer until the next
 * LoadLocation.
 */
using Enrollment.Models;
using Newtonsoft.Json;
using RealmClone;
using DorvoRix.Models;
using DorvoRix.Persistance.Infrastructure;
using DorvoRix.Persistence.Infrastructure;
using DorvoRix.Services.Logging;
using DorvoRix.Services.UserPreferences;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Enrollment.Services.Location
{
    public class LocationService : ILocationService
    {
        private readonly IBralaVoService bralaVoService;
        private readonly IRepository repository;
        private readonly ILogService logService;
        private readonly IUserPreferences userPreferences;

        /// <summary>
        /// Cache for HasLocations, where null means the gateway has not been asked yet;
        /// LoadLocation sets it back to null so the next HasLocations call asks again.
        /// </summary>
        private bool? hasLocation;

        /// <summary>
        /// Works on the preference record of the user named in the "username" preference; the
        /// getter returns an empty UserPreference when none is stored, so callers can set fields
        /// without a null check.
        /// </summary>
        public UserPreference UserPreference
        {
            get
            {
                var preferences = userPreferences.GetUserPreference(Preferences.Get("username", ""));

                return preferences ?? new UserPreference();
            }
            set
            {
                userPreferences.SavePreference(value);
            }
        }

        public LocationModel CurrentLocation { get; set; }

        public LocationService(IBralaVoService bralaVoService, IRepository repository, ILogService logService, IUserPreferences userPreferences)
        {
            this.bralaVoService = bralaVoService;
            this.repository = repository;
            this.logService = logService;
            this.userPreferences = userPreferences;
        }

        /// <summary>
        /// A missing record or empty JSON leaves CurrentLocation null, which SetGatewayLocation
        /// turns into clearing the gateway's location.
        /// </summary>
        public void LoadLocation()
        {
            string username = Preferences.Get("username", string.Empty);
            var userLocation = GetUserLocation(username);

            if (userLocation != null && !string.IsNullOrEmpty(userLocation.LocationJson))
            {
                CurrentLocation = JsonConvert.DeserializeObject<LocationModel>(userLocation.LocationJson);
            }
            else
            {
                CurrentLocation = null;
            }

            hasLocation = null;

            SetGatewayLocation(CurrentLocation);
        }

        /// <summary>
        /// Every call, including one with null, clears the GPS popup cancel flag and its
        /// coordinates; a non-null location is serialized and inserted or updated, while null
        /// deletes the stored record if one exists.
        /// </summary>
        public void SetLocation(LocationModel location)
        {
            var preferences = UserPreference;
            preferences.GpsPopupCanceled = false;
            preferences.GpsPopupCanceledLatitude = null;
            preferences.GpsPopupCanceledLongitude = null;
            // The changed flags are persisted only through this setter assignment.
            UserPreference = preferences;

            string username = Preferences.Get("username", string.Empty);
            CurrentLocation = location;

            if (location != null)
            {
                SaveUserLocation(username, JsonConvert.SerializeObject(location));
            }
            else
            {
                var userLocation = GetUserLocation(username);

                if (userLocation != null)
                {
                    DeleteUserLocation(userLocation);
                }
            }

            SetGatewayLocation(CurrentLocation);
        }

        /// <summary>
        /// Tries the last known fix first and requests a new one only when needed; each expected
        /// exception type is logged under its own code, and any failure returns null.
        /// </summary>
        public async Task<Xamarin.Essentials.Location> GetGpsLocationAsync()
        {
            try
            {
                var locationResult = await Geolocation.GetLastKnownLocationAsync();

                // With no cached fix, or one older than the cutoff, an active Medium-accuracy
                // request is made with a 3-second timeout.
                if(locationResult == null || locationResult.Timestamp < DateTime.Now.AddMinutes(-600000))
                {
                    var request = new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(3));
                    locationResult = await Geolocation.GetLocationAsync(request);
                }
                
                // Coordinates go to the gateway only when a location is chosen and it is the
                // "none" entry; if CurrentLocation is null, nothing is sent.
                if(locationResult != null && CurrentLocation != null && CurrentLocation.IsNone())
                {
                    this.SetGatewayLocation(locationResult.Latitude, locationResult.Longitude);
                }

                return locationResult;
            }
            catch (FeatureNotSupportedException ex)
            {
                logService.LogError(ex, logService.DefaultProperties("LOCSERV0001", "Location not supported on device"));
            }
            catch (FeatureNotEnabledException ex)
            {
                logService.LogError(ex, logService.DefaultProperties("LOCSERV0002", "Location not enabled on device"));
            }
            catch (PermissionException ex)
            {
                logService.LogError(ex, logService.DefaultProperties("LOCSERV0003", "Location permission exception"));
            }
            catch (Exception ex)
            {
                logService.LogError(ex, logService.DefaultProperties("LOCSERV0004", "Unable to get location"));
            }

            return null;
        }

        /// <summary>
        /// Runs the lookup inside a unit of work and returns the result of Clone on the first
        /// record whose Username equals the argument, using string.Equals, which is case-sensitive.
        /// </summary>
        public UserLocation GetUserLocation(string username)
        {
            UserLocation userLocation = new UserLocation();
            using (var unitOfWork = UnitOfWork.Start())
            {
                userLocation = repository.GetAll<UserLocation>().FirstOrDefault(u => u.Username.Equals(username)).Clone();
            }

            return userLocation;
        }

        /// <summary>
        /// Insert-or-update: an existing record gets the new JSON, otherwise a new record is built.
        /// The save runs on the thread pool while this method blocks on Wait, so the record is
        /// stored before it returns, and a failure surfaces as an AggregateException.
        /// </summary>
        public void SaveUserLocation(string username, string locationJson)
        {
            var userLocation = GetUserLocation(username);

            if (userLocation == null)
            {
                userLocation = new UserLocation { Username = username, LocationJson = locationJson };
            }
            else
            {
                userLocation.LocationJson = locationJson;
            }

            Task.Run(() =>
            {
                using (IUnitOfWork unit = UnitOfWork.Start())
                {
                    this.repository.SaveOrUpdate<UserLocation>(userLocation);
                    unit.Complete();
                }
            }).Wait();
        }

        /// <summary>
        /// Complete is called before the unit of work is disposed so the removal is committed.
        /// </summary>
        public void DeleteUserLocation(UserLocation userLocation)
        {
            using (IUnitOfWork unit = UnitOfWork.Start())
            {
                repository.Remove<UserLocation>(userLocation);
                unit.Complete();
            }
        }

        /// <summary>
        /// A null location or the "none" entry clears the gateway's current location; any other
        /// location passes its Id.
        /// </summary>
        private void SetGatewayLocation(LocationModel location)
        {
            if (location != null && !location.IsNone())
            {
                bralaVoService.SetCurrentLocation(location.Id);
            }
            else
            {
                bralaVoService.SetCurrentLocation(null);
            }
        }

        private void SetGatewayLocation(double latitude, double longitude)
        {
            bralaVoService.SetCurrentCoordinate(new Coordinate { Latitude = latitude, Longitude = longitude });
        }

        /// <summary>
        /// Only the first call after construction or LoadLocation awaits the gateway; it keeps
        /// Item2 of the returned tuple, and later calls return that cached value.
        /// </summary>
        public async Task<bool> HasLocations()
        {
            if (hasLocation == null)
            {
                var hasLocationResult = await this.bralaVoService.GetLocationsAvailable();
                hasLocation = hasLocationResult.Item2;
            }

            return hasLocation.Value;
        }
    }
}
