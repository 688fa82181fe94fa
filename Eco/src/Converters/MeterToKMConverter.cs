using System;
using System.Globalization;
using Xamarin.Forms;

namespace Eco.Converters
{
    /// <summary>
    /// A distance in metres as kilometres with one decimal, e.g. 12345 gives "12.3"; null gives "0.0".
    /// </summary>
    public class MeterToKMConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double meters = value == null ? 0 : System.Convert.ToDouble(value, culture);
            return (meters / 1000).ToString("0.0", culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
