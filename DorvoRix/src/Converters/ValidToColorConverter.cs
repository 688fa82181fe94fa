using System;
using System.Globalization;
using Xamarin.Forms;

namespace DorvoRix.Converters
{
    /// <summary>
    /// Gives the theme's normal text colour for a valid value and its error colour for an invalid one.
    /// </summary>
    public class ValidToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool isValid = value is bool b && b;
            string key = isValid ? "PrimaryTextColor" : "ErrorTextColor";

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object color) && color is Color)
            {
                return color;
            }

            return isValid ? Color.Default : Color.Red;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
