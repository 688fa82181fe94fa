using System;
using System.Globalization;
using Xamarin.Forms;

namespace DorvoRix.Converters
{
    /// <summary>
    /// Shows 0 for a missing number and passes any other value through.
    /// </summary>
    public class NullToZeroConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value ?? 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
