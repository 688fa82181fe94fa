using System;
using System.Globalization;
using DorvoRix.BralaVo.Contracts;
using Xamarin.Forms;

namespace Enrollment.Converters
{
    /// <summary>
    /// One-way converter for a search result row: a category (a type with sub types) gets the
    /// medium font size, anything else the small one.
    /// </summary>
    public class BiggerIfCategoryConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var size = value is AssetSearchResult result && result.HasSubTypes ? NamedSize.Medium : NamedSize.Small;
            return Device.GetNamedSize(size, typeof(Label));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
