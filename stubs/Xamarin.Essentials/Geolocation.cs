// Stand-in for the Xamarin.Essentials package (Location, Geolocation): there is no GPS here; the
// position is the one the phone host sets.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum DistanceUnits
    {
        Kilometers,
        Miles
    }

    public enum GeolocationAccuracy
    {
        Default = 0,
        Lowest = 1,
        Low = 2,
        Medium = 3,
        High = 4,
        Best = 5
    }

    public class Location
    {
        private const double EarthRadiusKilometers = 6371.0;
        private const double KilometersPerMile = 1.609344;

        public Location()
        {
        }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Timestamp = DateTimeOffset.UtcNow;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public DateTimeOffset Timestamp { get; set; }

        /// <summary>
        /// Great-circle (haversine) distance on a sphere of the Earth's mean radius.
        /// </summary>
        public static double CalculateDistance(double latitudeStart, double longitudeStart, Location locationEnd, DistanceUnits units)
        {
            var lat1 = latitudeStart * Math.PI / 180;
            var lat2 = locationEnd.Latitude * Math.PI / 180;
            var dLat = lat2 - lat1;
            var dLon = (locationEnd.Longitude - longitudeStart) * Math.PI / 180;
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                + Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            var kilometers = EarthRadiusKilometers * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
            return units == DistanceUnits.Miles ? kilometers / KilometersPerMile : kilometers;
        }
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            DesiredAccuracy = accuracy;
            Timeout = timeout;
        }

        public GeolocationAccuracy DesiredAccuracy { get; set; }

        public TimeSpan Timeout { get; set; }
    }

    public static class Geolocation
    {
        private static Location position;

        /// <summary>
        /// Host hook: the phone's position from now on (a fix taken now).
        /// </summary>
        public static void SetPosition(double latitude, double longitude)
        {
            position = new Location(latitude, longitude);
        }

        public static Task<Location> GetLastKnownLocationAsync()
        {
            var last = position;
            return Task.FromResult(last == null ? null : new Location(last.Latitude, last.Longitude) { Timestamp = last.Timestamp });
        }

        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            return GetLocationAsync(request, CancellationToken.None);
        }

        /// <summary>
        /// A fresh fix at the host's position; null (no fix) when the host has set none.
        /// </summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken)
        {
            cancelToken.ThrowIfCancellationRequested();
            var current = position;
            return Task.FromResult(current == null ? null : new Location(current.Latitude, current.Longitude));
        }
    }
}
