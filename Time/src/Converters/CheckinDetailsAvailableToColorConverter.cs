/*
 * Maps a check-in state to a text style for a binding: SUBMITTED gets the "PrimaryText" style,
 * REJECTED gets "BadText", and any other state or non-state value gets null. GetStatusColor does
 * the lookup in the application's resource dictionary.
 */
using DorvoRix.BralaVo.Contracts;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Time.Converters
{
    public class CheckinDetailsAvailableToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and values that are not a CheckinState skip the switch and return null.
            if (value is CheckinState state)
            {
                switch (state)
                {
                    case CheckinState.SUBMITTED:
                        return GetStatusColor("PrimaryText");
                    case CheckinState.REJECTED:
                        return GetStatusColor("BadText");
                    default:
                        return null;
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ConvertBack throws, so this converter only works in one-way bindings.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns the Style stored under resourceName. It returns null when the key is absent, the
        /// entry is not a Style, or resource access throws, for example while Application.Current
        /// is still null.
        /// </summary>
        public Style GetStatusColor(string resourceName)
        {
            try
            {
                if (Application.Current.Resources.TryGetValue(resourceName, out var resource) && resource is Style style)
                {
                    return style;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }
    }
}
