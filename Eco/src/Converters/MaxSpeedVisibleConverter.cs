using System;
using System.Globalization;
using Xamarin.Forms;

namespace Eco.Converters
{
    /// <summary>
    /// True when a violation has a known speed limit (above 0).
    /// </summary>
    public class MaxSpeedVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && System.Convert.ToInt32(value, culture) > 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
