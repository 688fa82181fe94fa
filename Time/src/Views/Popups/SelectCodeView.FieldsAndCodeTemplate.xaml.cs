/*
 * Builds the rows of a list of codes in code: each row is a view cell whose grid shows the bound
 * Description in bold on the left and the bound Distance, passed through a converter looked up by
 * key, on the right. The nested loader rebuilds the template and returns its content on every
 * call. The converter lookup tries the popup's own resources, then the application's.
 */
using DorvoRix.Views.PopUps;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Time.Views.Popups
{
    public partial class SelectCodeView : PreferedOrientationPopup
    {
        private StackLayout SLHeader;
        private StackLayout SLClosePortrait;
        private BoxView BoxViewPortrait;
        private StackLayout SLCloseLandscape;
        private BoxView BoxViewLandscape;

        /// <summary>
        /// Loader of the project list's rows, as InitializeComponent creates it; the row itself is
        /// CreateCodeTemplate's.
        /// </summary>
        private sealed class CodeTemplateLoader
        {
            internal SelectCodeView root;
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                // Creates a new DataTemplate and runs its factory at once, so every call yields a
                // fresh ViewCell with its own labels and bindings.
                return root.CreateCodeTemplate().CreateContent();
            }
        }

        private DataTemplate CreateCodeTemplate()
        {
            return new DataTemplate(() =>
            {
                // The Star column takes whatever width the Auto column, sized to the distance
                // text, leaves over, so the description gets the remaining width.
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
                // The path resolves against the cell's BindingContext, that is, the list item the
                // row shows.
                descriptionLabel.SetBinding(Label.TextProperty, "Description");
                grid.Children.Add(descriptionLabel);

                var distanceLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.End,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    Padding = new Thickness(0)
                };
                // The lookup runs once per created cell; when it returns null the binding has no
                // converter and shows Distance as its plain text.
                distanceLabel.SetBinding(Label.TextProperty, new Binding("Distance", converter: FindConverter("DistanceToKilometersConverter")));
                // Column 1 is the Auto column; the description label stays in column 0 by default.
                Grid.SetColumn(distanceLabel, 1);
                grid.Children.Add(distanceLabel);

                var layout = new StackLayout
                {
                    Padding = new Thickness(15, 10)
                };
                layout.Children.Add(grid);

                return new ViewCell { View = layout };
            });
        }

        private IValueConverter FindConverter(string key)
        {
            // A key found here wins over the application's, and a value that is not an
            // IValueConverter yields null without falling through to the application's resources.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as IValueConverter;

            // Application.Current can be null, so the null-conditional guard skips this lookup
            // then.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;

            return null;
        }
    }
}
