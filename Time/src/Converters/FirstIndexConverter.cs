/*
 * Reports whether the bound item is the first element of a ListView's items, with the ListView
 * itself passed as the converter parameter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace Time.Converters
{
    internal class FirstIndexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var list = ((parameter as ListView)?.ItemsSource as IList);
            var item = value;
            // IndexOf returns -1 for an absent item and the position of the first equal element
            // otherwise. So only an item equal to the one at position 0 yields true, and an equal
            // duplicate further down also yields true.
            if (list.IndexOf(item) == 0)
            {
                return true;
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
