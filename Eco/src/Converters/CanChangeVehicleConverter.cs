using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace Eco.Converters
{
    /// <summary>
    /// True when there is more than one vehicle (unit) to page through.
    /// </summary>
    public class CanChangeVehicleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is ICollection units && units.Count > 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
