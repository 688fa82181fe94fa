using System;
using System.Globalization;
using System.Collections;
using Xamarin.Forms;

namespace DorvoRix.Converters
{
    /// <summary>
    /// True when the value is null, not a collection, or a collection without items.
    /// </summary>
    public class CollectionNullOrEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is IEnumerable items && items.GetEnumerator().MoveNext());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
