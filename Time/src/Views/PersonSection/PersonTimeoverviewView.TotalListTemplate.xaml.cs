/*
 * Builds the item template for a time overview list, where each item is a horizontal row holding a
 * colored status icon, a bold status description and a right-aligned duration. These are bound to
 * the item's StatusColor, StatusDescription and Duration. The icon color goes through a converter
 * that is looked up by key.
 */
using DorvoRix.Styles;
using DorvoRix.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Views.PersonSection
{
    public partial class PersonTimeoverviewView : PreferredOrientationContentPage
    {
        /// <summary>
        /// Each list item gets its own row and ViewCell from this factory, so no views are shared
        /// between items.
        /// </summary>
        private DataTemplate CreateStatusItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var row = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0, 10)
                };

                var statusIcon = new Label
                {
                    Text = "\uF111",
                    FontFamily = "FontAwesome",
                    FontSize = 12,
                    Padding = new Thickness(0),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // StatusColor is a string that the converter turns into a color; if the key is
                // found nowhere, the binding gets no converter.
                statusIcon.SetBinding(Label.TextColorProperty, new Binding("StatusColor", converter: FindConverter("StringToColorConverter")));
                row.Children.Add(statusIcon);

                var statusDescription = new Label
                {
                    Padding = new Thickness(0),
                    Margin = new Thickness(10, 0, 0, 0),
                    FontFamily = "BoldFont",
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    VerticalTextAlignment = TextAlignment.Center
                };
                // When StatusDescription is null, the label shows the translated text for the key
                // noAdvStatus.
                statusDescription.SetBinding(Label.TextProperty, new Binding("StatusDescription")
                {
                    TargetNullValue = new TranslateExtension { Text = "noAdvStatus" }.ProvideValue(null)
                });
                row.Children.Add(statusDescription);

                // EndAndExpand pushes the duration to the row's right edge.
                var duration = new Label
                {
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                duration.SetBinding(Label.TextProperty, new Binding("Duration"));
                row.Children.Add(duration);

                return new ViewCell { View = row };
            });
        }

        /// <summary>
        /// Page resources take precedence over application resources. A page resource under the key
        /// that is not a converter yields null without checking the application.
        /// </summary>
        private IValueConverter FindConverter(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as IValueConverter;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            return null;
        }
    }
}
