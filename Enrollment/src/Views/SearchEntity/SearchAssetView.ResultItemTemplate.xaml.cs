/*
 * Builds the row template for the asset search results list in code. Each row is a ViewCell
 * wrapping a five-column Grid that holds a status colour bar, a current-location icon, a stack
 * with description and type labels, a warning button and a ">" marker. Almost every visual value
 * is bound to the row item's properties, with converters fetched by key through GetConverter. The
 * warning button's command is taken from the page's binding context, and the row item is passed as
 * its parameter.
 */
using Xamarin.Forms;
using FFImageLoading.Forms;
using DorvoRix.CustomComponents;
using DorvoRix.Styles.Elements;
using DorvoRix.Views.Base;

namespace Enrollment.Views.SearchEntity
{
    public partial class SearchAssetView : HomeButtonContentPage
    {

        /// <summary>
        /// Checks the page's own Resources first and falls back to the application dictionary, so a
        /// page-level converter under the same key takes precedence. The cast means a resource of
        /// another type under that key throws InvalidCastException. If Application.Current is null
        /// the result is null and the binding has no converter.
        /// </summary>
        IValueConverter GetConverter(string key) =>
            Resources != null && Resources.TryGetValue(key, out object value)
                ? (IValueConverter)value
                : (IValueConverter)Application.Current?.Resources[key];

        /// <summary>
        /// The factory runs each time the list creates a cell, so every row gets its own controls,
        /// and FindByName is also evaluated at that moment.
        /// </summary>
        DataTemplate LoadDataTemplate() => new DataTemplate(() =>
        {
            // The first two columns are fixed at 10 and 20 units. The star column gives the text
            // stack all the remaining width, and the two auto columns size to the warning button
            // (column 3) and the ">" marker (column 4).
            Grid grid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 5,
                ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(10)},
                        new ColumnDefinition { Width = new GridLength(20)},
                        new ColumnDefinition { Width = GridLength.Star},
                        new ColumnDefinition { Width = GridLength.Auto},
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
            };

            // Status

            BoxView unitStatus = new BoxView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 15
            };
            Grid.SetColumn(unitStatus, 0);

            // UnitStatusColor is a string value, so StringToColorConverter turns it into the Color
            // the BoxView needs.
            unitStatus.SetBinding(BoxView.ColorProperty, new Binding("UnitStatusColor", BindingMode.Default, GetConverter("StringToColorConverter")));
            grid.Children.Add(unitStatus);

            // Localização Atual

                TintedSvgImage svgImage = new TintedSvgImage
                {
                    HeightRequest = 20,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 20
                };
                Grid.SetColumn(svgImage, 1);

                // The icon is shown only when the asset is at the current location. Its tint
                // follows the SecondaryTextColor resource dynamically, so a change to that
                // resource repaints existing rows.
                svgImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAssetInCurrentLocation"));
                svgImage.SetBinding(CachedImage.SourceProperty, new Binding("CurrentLocationImage"));
                svgImage.SetDynamicResource(TintedSvgImage.TintColorProperty, "SecondaryTextColor");

                grid.Children.Add(svgImage);

            // Stack Dados

            StackLayout stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Margin = 4,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(stackLayout, 2);

            // description

                Label lblDescrition = new Label
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
                };


                // Hiding the label when Description is null or empty keeps it from taking up space
                // in the stack.
                lblDescrition.SetBinding(VisualElement.IsVisibleProperty, new Binding("Description", converter: GetConverter("StringNotNullOrEmptyBoolConverter")));
                lblDescrition.SetBinding(Label.TextProperty, new Binding("Description"));
                stackLayout.Children.Add(lblDescrition);


                Label lblType = new Label
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(lblType, 1);
                Grid.SetColumn(lblType, 2);

                // The "." path hands the whole item to the converters, so font family and size are
                // chosen from the item as a whole rather than from one property.
                lblType.SetBinding(Label.FontFamilyProperty, new Binding(".", converter: GetConverter("BoldIfCategoryConverter")));
                lblType.SetBinding(Label.FontSizeProperty, new Binding(".", converter: GetConverter("BiggerIfCategoryConverter")));
                lblType.SetBinding(VisualElement.IsVisibleProperty, new Binding("TypeDescription", converter: GetConverter("StringNotNullOrEmptyBoolConverter")));
                lblType.SetBinding(Label.TextProperty, new Binding("TypeDescription"));
                stackLayout.Children.Add(lblType);

            grid.Children.Add(stackLayout);

            // Local

                Label lbLocation = new Label
                {
                    Margin = new Thickness(0, 0, 10, 0),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    Text = ">",
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(lbLocation, 4);
                lbLocation.SetDynamicResource(Label.FontFamilyProperty, "BoldFont");

                //Atribuindo Binding to Label
                lbLocation.SetBinding(VisualElement.IsVisibleProperty, new Binding("Description", converter: GetConverter("StringNullOrEmptyBoolConverter")));

                // This marker's visibility uses StringNullOrEmptyBoolConverter on Description,
                // whereas the labels use StringNotNullOrEmptyBoolConverter.
                grid.Children.Add(lbLocation);

            // Botão de Aviso

                BorderlessSvgButton warningButton = new BorderlessSvgButton("ErrorTextColor")
                {
                    Margin = new Thickness(0, 0, 10, 0)
                };
                Grid.SetColumn(warningButton, 3);

                // The row's BindingContext is the search result, so the command is reached through
                // the element named SearchAssetContentPage and its BindingContext.
                warningButton.SetBinding(BorderlessSvgButton.CommandProperty, new Binding("BindingContext.ViewWarningCommand", source: FindByName("SearchAssetContentPage")));

                // Passing the row item itself lets the command know which asset the warning
                // belongs to.
                warningButton.SetBinding(BorderlessSvgButton.CommandParameterProperty, new Binding("."));
                warningButton.HorizontalOptions = LayoutOptions.EndAndExpand;
                warningButton.VerticalOptions = LayoutOptions.FillAndExpand;

                warningButton.Icon = "exclamation.svg";
                warningButton.IconSize = 25;
                // The button appears only when the item reports overdue schedules or open damages.
                warningButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("ContainsOverdueSchedulesOrOpenDamages"));

                grid.Children.Add(warningButton);
 
            

            // A list template must produce a Cell, so the grid is wrapped in a ViewCell.
            ViewCell viewCell = new ViewCell
            {
                View = grid
            };
            return viewCell;
        });

    }
}
