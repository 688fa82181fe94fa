/*
 * Computes great-circle distances on a spherical Earth of mean radius 6371 km from latitude and
 * longitude pairs in degrees.
 */
using System;

namespace Eco.Helpers.DistanceCalculation
{
    public static class GeoCodeCalc
    {
        public const double EarthRadiusInKilometers = 6371.0;

        /// <summary>
        /// Great-circle distance in kilometres between two points given in degrees (haversine).
        /// </summary>
        public static double CalcDistance(double lat1, double lon1, double lat2, double lon2)
        {
            double dLat = ToRadian(lat2 - lat1);
            double dLon = ToRadian(lon2 - lon1);

            // a is the squared half-chord between the points, and c is the central angle in
            // radians; Atan2 keeps c accurate for both near and far points.
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                Math.Cos(ToRadian(lat1)) * Math.Cos(ToRadian(lat2)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            double c = 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));

            // Example: one degree of latitude along a meridian gives 6371 × π / 180, about 111.2
            // km.
            return EarthRadiusInKilometers * c;
        }

        private static double ToRadian(double degrees)
        {
            return degrees * Math.PI / 180;
        }
    }
}
