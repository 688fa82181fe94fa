/*
 * Unwraps KeyValuePair items by reflection, so one converter serves every pair of key and value
 * types.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using Xamarin.Forms;

namespace DorvoRix.Converters
{
    /// <summary>
    /// Gives the Value of a KeyValuePair of any types, for lists bound to a dictionary.
    /// </summary>
    public class KeyValuePairToValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            Type type = value.GetType();
            // The generic-definition check matches KeyValuePair for any type arguments; a
            // KeyValuePair<int,string> of (1, "a") gives "a".
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(KeyValuePair<,>))
            {
                return type.GetProperty("Value").GetValue(value);
            }

            // Values that are not pairs pass through unchanged.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
