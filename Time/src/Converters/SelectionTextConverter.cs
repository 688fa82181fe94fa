/*
 * Picks a text resource for a selection flag: true yields "SelectedText". False, non-bool values
 * and a missing "SelectedText" fall back to "NormalText". Null comes back when neither key is
 * found.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Time.Converters
{
    public class SelectionTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value is bool boolValue)
            {
                if (boolValue && Application.Current.Resources.TryGetValue("SelectedText", out var resource))
                {
                    return resource;
                }
            }

            // Reached for false, for non-bool values, and for true when "SelectedText" is absent.
            if(Application.Current.Resources.TryGetValue("NormalText", out var resourceValue))
            {
                return resourceValue;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
