/*
 * Xamarin.Forms value converter that shows the ToString of the first checked MultiSelectItem in a
 * collection. A null value, any other type, or a collection with nothing checked gives the
 * noItemSelected resource string.
 */
using Enrollment.Models;
using Enrollment.Resources;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace Enrollment.Converters
{
    public class SelectItemToStringConverter : IValueConverter
    {
        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            if (value != null)
            {
                if (value is ICollection<MultiSelectItem> collection)
                {
                    // FirstOrDefault returns null when nothing is checked. If several items are
                    // checked, for example B then D, only B is shown.
                    MultiSelectItem selectedItem = collection.FirstOrDefault(_ => _.IsChecked);

                    if (selectedItem != null)
                    {
                        return selectedItem.ToString();
                    }
                }
            }

            return Strings.noItemSelected;
        }

        public object ConvertBack(
            object value, 
            Type targetType, 
            object parameter, 
            CultureInfo culture)
        {
            // Converting back is not supported.
            throw new NotSupportedException();
        }
    }
}
