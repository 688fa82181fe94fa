// Stand-in for the Xamarin.Forms.Maps package (Xamarin.Forms.Maps.Position, Distance, MapSpan), which no feed here serves.
using System;

namespace Xamarin.Forms.Maps
{
    /// <summary>
    /// A point on the earth in degrees: latitude kept within -90..90, longitude wrapped into
    /// -180..180.
    /// </summary>
    public struct Position : IEquatable<Position>
    {
        public Position(double latitude, double longitude)
        {
            Latitude = Math.Min(Math.Max(latitude, -90d), 90d);
            Longitude = Math.IEEERemainder(longitude, 360d);
            if (Longitude == -180d)
            {
                Longitude = 180d;
            }
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public bool Equals(Position other)
        {
            return Latitude == other.Latitude && Longitude == other.Longitude;
        }

        public override bool Equals(object obj)
        {
            return obj is Position other && Equals(other);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Latitude, Longitude);
        }

        public static bool operator ==(Position left, Position right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Position left, Position right)
        {
            return !left.Equals(right);
        }

        public override string ToString()
        {
            return $"{Latitude}, {Longitude}";
        }
    }

    /// <summary>
    /// A length on the map.
    /// </summary>
    public struct Distance
    {
        const double MetersPerKilometer = 1000d;

        public Distance(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }

        public double Kilometers => Meters / MetersPerKilometer;

        public static Distance FromKilometers(double kilometers)
        {
            return new Distance(kilometers * MetersPerKilometer);
        }
    }

    /// <summary>
    /// The part of the map shown: a centre and the latitude and longitude degrees it spans.
    /// </summary>
    public sealed class MapSpan
    {
        // Length of one degree of latitude (and of longitude at the equator) on a spherical earth.
        const double KilometersPerDegree = 111.32d;

        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = latitudeDegrees;
            LongitudeDegrees = longitudeDegrees;
        }

        public Position Center { get; }

        public double LatitudeDegrees { get; }

        public double LongitudeDegrees { get; }

        /// <summary>
        /// The span around center whose shorter side is twice radius: longitude degrees grow
        /// towards the poles, where a degree of longitude is shorter.
        /// </summary>
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            var latitudeDegrees = 2d * radius.Kilometers / KilometersPerDegree;
            var longitudeDegrees = latitudeDegrees / Math.Cos(center.Latitude * Math.PI / 180d);
            return new MapSpan(center, latitudeDegrees, longitudeDegrees);
        }
    }
}
