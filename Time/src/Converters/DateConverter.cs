/*
 * Formats a DateTime for display through FormatHelpers.FormatDate and returns an empty string for
 * null or any non-DateTime value.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Time.Helpers;

namespace Time.Converters
{
    public class DateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A boxed nullable DateTime that has a value unboxes to DateTime, so it matches here
            // as well.
            if (value != null && value is DateTime date)
            {
                return FormatHelpers.FormatDate(date);
            }
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
