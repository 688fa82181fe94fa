using System;
using System.Globalization;
using DorvoRix.BralaVo.Contracts;
using Xamarin.Forms;

namespace Enrollment.Converters
{
    /// <summary>
    /// One-way converter for a search result row: a category (a type with sub types) gets padding
    /// around it, anything else none.
    /// </summary>
    public class PaddingIfCategory : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is AssetSearchResult result && result.HasSubTypes ? new Thickness(0, 5) : new Thickness(0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
