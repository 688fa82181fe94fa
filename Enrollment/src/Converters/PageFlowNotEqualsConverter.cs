using System;
using System.Globalization;
using Enrollment.Models;
using Xamarin.Forms;

namespace Enrollment.Converters
{
    /// <summary>
    /// One-way converter: true when the bound PageFlow is not the one given as ConverterParameter.
    /// </summary>
    public class PageFlowNotEqualsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is PageFlow flow && parameter is PageFlow expected && flow == expected);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
