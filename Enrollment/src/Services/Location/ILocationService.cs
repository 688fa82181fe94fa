/*
 * Contract for location state: a current LocationModel and a UserPreference, which can be read and
 * set, plus loading and setting the location. It also reads a GPS position via Xamarin.Essentials
 * and gets, saves or deletes a UserLocation per username, which is saved from a JSON string.
 */
using Enrollment.Models;
using DorvoRix.Models;
using DorvoRix.Services;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Enrollment.Services.Location
{
    public interface ILocationService
    {
        Task<bool> HasLocations();
        UserPreference UserPreference { get; set; }
        LocationModel CurrentLocation { get; set; }

        void LoadLocation();
        void SetLocation(LocationModel location);
        Task<Xamarin.Essentials.Location> GetGpsLocationAsync();
        UserLocation GetUserLocation(string username);
        void SaveUserLocation(string username, string locationJson);
        void DeleteUserLocation(UserLocation userLocation);
    }
}
