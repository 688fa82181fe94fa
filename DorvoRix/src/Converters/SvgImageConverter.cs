/*
 * Resolves bound image file names to image sources through the shared ImageHelper instance.
 */
using System;
using System.Globalization;
using DorvoRix.Styles;
using Xamarin.Forms;

namespace DorvoRix.Converters
{
    /// <summary>
    /// Turns an image file name into the framework's embedded image source (ImageHelper).
    /// </summary>
    public class SvgImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string file = value as string;
            // A null or empty name gives no source, and ImageHelper is not asked.
            if (string.IsNullOrEmpty(file))
            {
                return null;
            }

            // Each conversion asks ImageHelper.Instance() again for this file's source.
            return ImageHelper.Instance().Get(file);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
