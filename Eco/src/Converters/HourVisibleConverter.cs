using System;
using System.Globalization;
using Xamarin.Forms;

namespace Eco.Converters
{
    /// <summary>
    /// True when the duration in milliseconds is one hour or more, so the hours part is shown.
    /// </summary>
    public class HourVisibleConverter : IValueConverter
    {
        private const long OneMinute = 60000;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && System.Convert.ToInt64(value, culture) >= 60 * OneMinute;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
