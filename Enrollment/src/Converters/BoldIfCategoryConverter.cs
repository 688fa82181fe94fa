using System;
using System.Globalization;
using DorvoRix.BralaVo.Contracts;
using Xamarin.Forms;

namespace Enrollment.Converters
{
    /// <summary>
    /// One-way converter for a search result row: a category (a type with sub types) gets the bold
    /// font, anything else the primary font.
    /// </summary>
    public class BoldIfCategoryConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var key = value is AssetSearchResult result && result.HasSubTypes ? "BoldFont" : "PrimaryFont";
            return Application.Current != null && Application.Current.Resources.TryGetValue(key, out var font) ? font : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
