using System;
using System.Globalization;
using Xamarin.Forms;

namespace Eco.Converters
{
    /// <summary>
    /// True when the time in milliseconds is one minute or more.
    /// </summary>
    public class MoreThenOneMinuteConverter : IValueConverter
    {
        private const long OneMinute = 60000;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && System.Convert.ToInt64(value, culture) >= OneMinute;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
