/*
 * Shows a millisecond duration as its count of whole minutes, with null shown as 0.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Eco.Converters
{
    /// <summary>
    /// A duration in milliseconds as whole minutes, e.g. 150000 gives "2".
    /// </summary>
    public class OnlyMinutesConverter : IValueConverter
    {
        private const long OneMinute = 60000;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            long millis = value == null ? 0 : System.Convert.ToInt64(value, culture);
            // Integer division drops the seconds, so 119999 gives "1"; a negative value truncates
            // toward zero, so -90000 gives "-1".
            return (millis / OneMinute).ToString(culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
