/*
 * Rounds a coordinate to four decimal places for display, giving an empty string for null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Eco.Converters
{
    /// <summary>
    /// A coordinate rounded to four decimals, e.g. 51.123456 gives "51.1235".
    /// </summary>
    public class RoundNumberConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Trailing zeros are not padded, so 51.1 stays "51.1", and the given culture decides
            // the decimal separator.
            return value == null ? string.Empty : Math.Round(System.Convert.ToDouble(value, culture), 4).ToString(culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
