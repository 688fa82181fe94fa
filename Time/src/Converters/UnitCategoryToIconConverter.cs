/*
 * Maps a unit category string to a Style that is looked up by key in the application-wide resource
 * dictionary. Convert picks a key for each of the four known categories, and GetStatusColor
 * resolves that key. ConvertBack throws, so only one-way binding is supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Time.Converters
{
    public class UnitCategoryToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string unitCategoryType)
            {
                switch (unitCategoryType)
                {
                    case "VEHICLE":
                        return GetStatusColor("VehicleIcon");
                    case "MACHINE":
                        return GetStatusColor("MachineIcon");
                    case "ASSET":
                        return GetStatusColor("AssetIcon");
                    case "INFRASTRUCTURE":
                        return GetStatusColor("InfrastructureIcon");
                }
            }

            // Any other string, a null value or a non-string value falls back to the vehicle icon
            // style.
            return GetStatusColor("VehicleIcon");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public Style GetStatusColor(string resourceName)
        {
            try
            {
                // Returns null when the key is missing or the resource is not a Style. The catch
                // also turns any exception during lookup into null, for example when no
                // Application is current.
                if (Application.Current.Resources.TryGetValue(resourceName, out var colorResource) && colorResource is Style color)
                {
                    return color;
                }

                return null;
            }
            catch
            {
                return null;
            }
        }
    }
}
