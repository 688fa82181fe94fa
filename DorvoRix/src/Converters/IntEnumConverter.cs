using System;
using System.Globalization;
using Xamarin.Forms;

namespace DorvoRix.Converters
{
    /// <summary>
    /// Turns an enum value into its number (for a Picker's SelectedIndex) and a number back into the enum.
    /// </summary>
    public class IntEnumConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Enum)
            {
                return System.Convert.ToInt32(value, culture);
            }

            return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Type enumType = Nullable.GetUnderlyingType(targetType) ?? targetType;
            if (value == null || !enumType.IsEnum)
            {
                return value;
            }

            return Enum.ToObject(enumType, System.Convert.ToInt32(value, culture));
        }
    }
}
