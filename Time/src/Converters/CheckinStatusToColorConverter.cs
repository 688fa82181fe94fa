/*
 * Chooses a text style for a check-in status: SUBMITTED maps to "GoodText" and REJECTED maps to
 * "BadText". Everything else maps to "PrimaryText", including PENDING, other states, null and
 * non-state values. GetStatusColor fetches the styles, so any result can still be null when the
 * resource is missing or is not a Style.
 */
using DorvoRix.BralaVo.Contracts;
using System;
using System.Globalization;
using Xamarin.Forms;


namespace Time.Converters
{
    public class CheckinStatusToColorConverter : IValueConverter
    {
        
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value is CheckinState state)
            {
                switch (state)
                {
                    case CheckinState.SUBMITTED:
                        return GetStatusColor("GoodText");
                    case CheckinState.REJECTED:
                        return GetStatusColor("BadText");
                    // PENDING is listed separately but gets the same style as the default branch.
                    case CheckinState.PENDING:
                        return GetStatusColor("PrimaryText");
                    default:
                        return GetStatusColor("PrimaryText");
                }

            }
            return GetStatusColor("PrimaryText");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns null instead of throwing when the key is missing, the entry is not a Style, or
        /// resource access fails.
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
