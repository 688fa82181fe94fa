using System;
using System.Globalization;
using Xamarin.Forms;

namespace DorvoRix.Converters
{
    /// <summary>
    /// Turns a colour text (#RRGGBB, #AARRGGBB or a colour name) into a Color; null or empty gives Color.Default.
    /// </summary>
    public class StringToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = value as string;
            if (string.IsNullOrWhiteSpace(text))
            {
                return Color.Default;
            }

            return (Color)new ColorTypeConverter().ConvertFromInvariantString(text.Trim());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
