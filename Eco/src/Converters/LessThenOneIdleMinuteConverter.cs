using System;
using System.Globalization;
using Xamarin.Forms;

namespace Eco.Converters
{
    /// <summary>
    /// True when the idle time in milliseconds is under one minute (null counts as none).
    /// </summary>
    public class LessThenOneIdleMinuteConverter : IValueConverter
    {
        private const long OneMinute = 60000;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null || System.Convert.ToInt64(value, culture) < OneMinute;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
