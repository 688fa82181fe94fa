using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace DorvoRix.Converters
{
    /// <summary>
    /// Gives the first message of a validation error list, or null when there is none.
    /// </summary>
    public class FirstValidationErrorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as IEnumerable<string>)?.FirstOrDefault();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
