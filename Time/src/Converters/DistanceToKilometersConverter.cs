/*
 * Shows an integer distance through FormatHelpers.FormatDistanceToKilometers and returns an empty
 * string for null and zero, so no distance text appears for them.
 */
using System;
using System.Globalization;
using Time.Helpers;
using Xamarin.Forms;

namespace Time.Converters
{
    public class DistanceToKilometersConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is unboxed directly as int, so the source property must be an int, and
            // null short-circuits before the cast.
            if (value == null || (int)value == 0)
            {
                return "";
            }
            return FormatHelpers.FormatDistanceToKilometers((int)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
