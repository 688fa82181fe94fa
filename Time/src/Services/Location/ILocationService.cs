/*
 * Fetches a GPS position asynchronously as a Xamarin.Essentials Location.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Time.Services.Location
{
    public interface ILocationService
    {
        Task<Xamarin.Essentials.Location> GetGpsLocationAsync();
    }
}
