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
    /// A length on the map: nothing is drawn, so no caller reads it and it is not kept.
    /// </summary>
    public struct Distance
    {
        public static Distance FromKilometers(double kilometers)
        {
            return new Distance();
        }
    }

    /// <summary>
    /// The part of the map shown: only its centre is kept, as nothing is drawn.
    /// </summary>
    public sealed class MapSpan
    {
        private MapSpan(Position center)
        {
            Center = center;
        }

        public Position Center { get; }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            return new MapSpan(center);
        }
    }
}
