/*
 * Compares the bound number and the parameter after converting both to long.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DorvoRix.Converters
{
    /// <summary>
    /// True when the number equals the number given as parameter.
    /// </summary>
    public class IntIsValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null)
            {
                // Either side missing gives false.
                return false;
            }

            // Widening both to long lets an int value 2 match the string parameter "2" and give
            // true; the parameter is parsed with the invariant culture.
            return System.Convert.ToInt64(value, culture) == System.Convert.ToInt64(parameter, CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
