using System;
using System.Globalization;
using System.Collections;
using Xamarin.Forms;

namespace DorvoRix.Converters
{
    /// <summary>
    /// True when the value is a collection holding at least one item.
    /// </summary>
    public class CollectionNotNullOrEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is IEnumerable items && items.GetEnumerator().MoveNext();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
