/*
 * Folds a multi-binding's values into one bool for XAML; it works one way only, since ConvertBack
 * throws.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace DorvoRix.Converters
{
    /// <summary>
    /// True when at least one bound value is the bool true.
    /// </summary>
    public class OneTrueMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
            {
                return false;
            }

            // Non-bool values, null included, count as false, and an empty array gives false; e.g.
            // {false, "x", true} gives true.
            return values.Any(v => v is bool b && b);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
