/*
 * Formats a millisecond duration as hours and minutes for display.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Eco.Converters
{
    /// <summary>
    /// A duration in milliseconds as hours and minutes, e.g. 3900000 gives "1:05"; null gives "0:00".
    /// </summary>
    public class MilisToTimeSpanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            TimeSpan time = TimeSpan.FromMilliseconds(value == null ? 0 : System.Convert.ToDouble(value, culture));
            // TotalHours is cast instead of using Hours so that days roll into the hour count:
            // 90000000 ms (25 h) gives "25:00", not "1:00". The cast truncates, and minutes are
            // padded to two digits.
            return string.Format(culture, "{0}:{1:D2}", (int)time.TotalHours, time.Minutes);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
