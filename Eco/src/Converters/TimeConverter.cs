/*
 * Turns a millisecond duration into a minutes-only or hours-and-minutes text, treating null as
 * zero.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Eco.Converters
{
    /// <summary>
    /// A duration in milliseconds as text: "5 min" under an hour, else "1 h 05 min".
    /// </summary>
    public class TimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            TimeSpan time = TimeSpan.FromMilliseconds(value == null ? 0 : System.Convert.ToDouble(value, culture));
            // Seconds are dropped in both branches: 59999 ms gives "0 min" and 3600000 gives "1 h
            // 00 min".
            if (time.TotalHours < 1)
            {
                return string.Format(culture, "{0} min", time.Minutes);
            }
            // TotalHours keeps whole days inside the hour count, so 25 hours gives "25 h 00 min".
            return string.Format(culture, "{0} h {1:D2} min", (int)time.TotalHours, time.Minutes);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
