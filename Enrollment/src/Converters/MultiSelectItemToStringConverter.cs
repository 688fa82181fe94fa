/*
 * Xamarin.Forms value converter that turns a collection of MultiSelectItem into display text: the
 * ToString of each checked item joined with a comma and space. A null value, any other type, or a
 * collection with nothing checked gives the noItemSelected resource string.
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
    public class MultiSelectItemToStringConverter : IValueConverter
    {
        public object Convert(
            object value,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            if (value != null)
            {
                // The count check is needed because Aggregate without a seed throws on an empty
                // sequence. For example, checked items A and B give "A, B", and a single checked C
                // gives "C".
                if (value is ICollection<MultiSelectItem> collection
                    && collection.Where(_ => _.IsChecked).ToList().Count > 0)
                {
                    return collection
                        .Where(_ => _.IsChecked)
                        .Select(_ => _.ToString())
                        .Aggregate((i, j) => $"{i}, {j}");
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
            // Text cannot be turned back into a selection, so this converter only works in one
            // direction.
            throw new NotSupportedException();
        }
    }
}
