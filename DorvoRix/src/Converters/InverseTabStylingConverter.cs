using System;
using System.Globalization;
using Xamarin.Forms;

namespace DorvoRix.Converters
{
    /// <summary>
    /// True when the bound value (the selected tab) differs from the parameter (this tab).
    /// </summary>
    public class InverseTabStylingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !Equals(value?.ToString(), parameter?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
