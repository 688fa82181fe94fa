/*
 * Picks a frame resource for a selection flag: true yields "PrimaryFrame". False, non-bool values
 * and a missing "PrimaryFrame" all fall through to "secondaryFrame". Null comes back only when
 * neither key exists.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Time.Converters
{
    public class SelectionFrameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool boolValue)
            {
                if (boolValue && Application.Current.Resources.TryGetValue("PrimaryFrame", out var resource))
                {
                    return resource;
                }
            }
            // Reached for false, for non-bool values, and for true when "PrimaryFrame" is not in
            // the resources.
            if(Application.Current.Resources.TryGetValue("secondaryFrame", out var resourceValue))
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
