/*
 * Halves a bound size and returns it in whichever type the target property needs.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DorvoRix.Converters
{
    /// <summary>
    /// Gives half of a size, the corner radius that makes a square view round.
    /// </summary>
    public class RadiusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null gives radius 0; a width of 40 gives 20.
            double radius = value == null ? 0 : System.Convert.ToDouble(value, culture) / 2;

            if (targetType == typeof(CornerRadius))
            {
                // The same radius is used for all four corners.
                return new CornerRadius(radius);
            }

            if (targetType == typeof(float))
            {
                return (float)radius;
            }

            if (targetType == typeof(int))
            {
                // The int cast truncates: 45 halves to 22.5 and gives 22.
                return (int)radius;
            }

            // Any other target type receives the double.
            return radius;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
