/*
 * Shows a violation count as text, with null shown as 0.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Eco.Converters
{
    /// <summary>
    /// A number of violations, with null shown as 0.
    /// </summary>
    public class ViolationsIsNullOrValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Convert.ToInt32 rounds a fractional value to the nearest even integer on ties (2.5
            // gives 2, 3.5 gives 4) and throws for text that is not a number.
            return value == null ? "0" : System.Convert.ToInt32(value, culture).ToString(culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
