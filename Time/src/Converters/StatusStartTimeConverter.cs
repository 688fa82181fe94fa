using System;
using System.Globalization;
using Xamarin.Forms;
using Time.Helpers;

namespace Time.Converters
{
    /// <summary>
    /// Shows the time a status started, with its date when not today; any value other than a DateTime becomes an empty string.
    /// </summary>
    public class StatusStartTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value is DateTime startTime)
            {
                return FormatHelpers.FormatStartTimeStatus(startTime);
            }
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
