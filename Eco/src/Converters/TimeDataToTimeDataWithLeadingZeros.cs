/*
 * Pads an hour or minute value to two digits, showing null as "00".
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Eco.Converters
{
    /// <summary>
    /// An hour or minute as two digits, e.g. 7 gives "07".
    /// </summary>
    public class TimeDataToTimeDataWithLeadingZeros : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // D2 only sets a minimum width: 123 stays "123", and -5 gives "-05".
            return value == null ? "00" : System.Convert.ToInt32(value, culture).ToString("D2", culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
