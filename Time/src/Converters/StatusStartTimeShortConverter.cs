using System;
using System.Globalization;
using Xamarin.Forms;
using Time.Helpers;

namespace Time.Converters
{
    /// <summary>
    /// Shows the time of day a status started; any value other than a DateTime becomes an empty string.
    /// </summary>
    public class StatusStartTimeShortConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value is DateTime startTime)
            {
                return FormatHelpers.FormatStartTimeStatusShort(startTime);
            }
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
