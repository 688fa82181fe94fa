/*
 * Builds the row template for the site list in this popup, where each row is a ViewCell holding a
 * padded StackLayout around a two-column Grid. The bold site description sits on the left and the
 * distance on the right. LoadDataTemplate makes one row by building a new template and running its
 * factory through CreateContent. The distance converter is looked up in the view's own resources
 * first and the application's second.
 */
using DorvoRix.Views.PopUps;
using Time.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Views.Popups
{
    public partial class SelectSiteView : PreferedOrientationPopup
    {
        /// <summary>
        /// Makes one row of the site list, as InitializeComponent's list asks for it.
        /// </summary>
        private object LoadDataTemplate()
        {
            // Each call builds a fresh DataTemplate and runs its factory once, so every row gets
            // its own controls.
            return CreateSiteItemTemplate().CreateContent();
        }

        private DataTemplate CreateSiteItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // The star column takes the remaining width and the auto column fits the distance
                // text, so long descriptions never push the distance out of the row.
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };

                var descriptionLabel = new Label
                {
                    FontFamily = "BoldFont",
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    VerticalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Padding = new Thickness(0)
                };
                descriptionLabel.SetBinding(Label.TextProperty, "Description");
                grid.Children.Add(descriptionLabel);

                object converter;
                // If neither dictionary has the key, or Application.Current is null, converter
                // stays null. The binding below then receives a null converter, and Distance is
                // shown unconverted.
                if (!Resources.TryGetValue("DistanceToKilometersConverter", out converter))
                {
                    Application.Current?.Resources.TryGetValue("DistanceToKilometersConverter", out converter);
                }

                var distanceLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.End,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    Padding = new Thickness(0)
                };
                distanceLabel.SetBinding(Label.TextProperty, new Binding("Distance", converter: converter as IValueConverter));
                // Column 1 is the auto column; the description label keeps the default column 0.
                Grid.SetColumn(distanceLabel, 1);
                grid.Children.Add(distanceLabel);

                var stack = new StackLayout
                {
                    Padding = new Thickness(15, 10)
                };
                stack.Children.Add(grid);

                return new ViewCell { View = stack };
            });
        }
    }
}
