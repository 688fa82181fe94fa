/*
 * Tells whether a list of idle moments has any items: true only for an ICollection with at least
 * one item, false for null, an empty collection or any other value.
 */
using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace Eco.Converters
{
    /// <summary>
    /// True when the moment has idle moments to list.
    /// </summary>
    public class IdleMomentsVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is ICollection moments && moments.Count > 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
