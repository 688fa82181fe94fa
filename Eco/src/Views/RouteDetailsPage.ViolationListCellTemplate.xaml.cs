/*
 * Builds in code the row template for a route's violation list. Each row is a ViewCell: a themed
 * outer frame holds a thin bordered frame, which holds a grid with an 8-unit colored bar and an
 * Expander. The Expander's header shows the translated violation type, the time and an arrow glyph
 * that changes when the Expander opens. Tapping the header raises GetViolationsDetailsAction with
 * the row's Id. The collapsible body shows speed, an optional max speed and the address. Colors
 * and converters come from FindResource, and captions come from Translate.
 */
using Xamarin.Forms;
using Eco.ViewModels;
using DorvoRix.Base;
using DorvoRix.Styles;
using Serilog;
using Expander = Xamarin.CommunityToolkit.UI.Views.Expander;

namespace Eco.Views
{
    public partial class RouteDetailsPage : ContentPage
    {
        /// <summary>
        /// Returns a DataTemplate, not a view, so no control is built until the list asks for a
        /// cell. Each FindResource call inside the factory runs once per created cell. A key found
        /// in neither dictionary makes the application dictionary's indexer throw, and a resource
        /// of the wrong type fails its Color or IValueConverter cast.
        /// </summary>
        private DataTemplate CreateViolationTemplate()
        {
            // This factory runs for every cell the list creates. Each row therefore gets its own
            // labels, triggers and tap recognizer, bound to that row's item through the cell's
            // BindingContext.
            return new DataTemplate(() =>
            {
                // Header: violation type, time and expand arrow
                var typeLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    Padding = new Thickness(0),
                    VerticalOptions = LayoutOptions.Center
                };
                // The label first shows the raw ViolationType value. Each trigger below replaces
                // it with a translated caption when the value equals its string; for example
                // "Braking" shows Translate("BrakeViolation"). Any value outside the four strings
                // stays untranslated.
                typeLabel.SetBinding(Label.TextProperty, "ViolationType");
                typeLabel.Triggers.Add(CreateViolationTypeTrigger("Accelerate", "AccViolation"));
                typeLabel.Triggers.Add(CreateViolationTypeTrigger("Braking", "BrakeViolation"));
                typeLabel.Triggers.Add(CreateViolationTypeTrigger("Speed", "SpeedViolation"));
                typeLabel.Triggers.Add(CreateViolationTypeTrigger("Turning", "TurnViolation"));

                var timeLabel = new Label
                {
                    Padding = new Thickness(0, 0, 10, 0)
                };
                // The custom format " HH:mm" keeps the space before HH as a literal, so 14:05
                // renders as " 14:05".
                timeLabel.SetBinding(Label.TextProperty, new Binding("TimeStamp", stringFormat: "{0: HH:mm}"));

                var arrowLabel = new Label
                {
                    Text = "\uF107",
                    FontFamily = "FontAwesome",
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Padding = new Thickness(0, 0, 5, 0)
                };
                // The binding walks up the visual tree to the enclosing Expander, so the glyph
                // follows the Expander's actual open state rather than the item's Extended
                // property.
                var expandedTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("IsExpanded", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(Expander))),
                    Value = "True"
                };
                expandedTrigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = "\uF106" });
                arrowLabel.Triggers.Add(expandedTrigger);

                var timeLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                timeLayout.Children.Add(timeLabel);
                timeLayout.Children.Add(arrowLabel);

                var headerLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0,
                    Padding = new Thickness(10, 5, 0, 5)
                };
                // The handler is attached to Tapped rather than to a Command. Binding
                // CommandParameter to Id lets the handler read the tapped row's Id from the
                // TappedEventArgs Parameter.
                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += GetViolationsDetailsAction;
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Id");
                headerLayout.GestureRecognizers.Add(tapGesture);
                headerLayout.Children.Add(typeLabel);
                headerLayout.Children.Add(timeLayout);

                // Content: separator, speed, max speed and address
                var separator = new BoxView
                {
                    HeightRequest = 1,
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = (Color)FindResource("BorderRouteOverviewColor")
                };

                // "Speed: " is a fixed English default. Only the four violation-type triggers
                // replace it with a translated caption, so other types keep the literal text.
                var speedTitleLabel = new Label
                {
                    Text = "Speed: ",
                    Padding = new Thickness(0)
                };
                speedTitleLabel.Triggers.Add(CreateViolationTypeTrigger("Accelerate", "acceleratingSpeed"));
                speedTitleLabel.Triggers.Add(CreateViolationTypeTrigger("Braking", "brakingspeed"));
                speedTitleLabel.Triggers.Add(CreateViolationTypeTrigger("Speed", "speedViolationColon"));
                speedTitleLabel.Triggers.Add(CreateViolationTypeTrigger("Turning", "turningSpeed"));

                var speedLabel = new Label
                {
                    Padding = new Thickness(0)
                };
                speedLabel.SetBinding(Label.TextProperty, "Speed");

                var speedLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5,
                    Padding = new Thickness(10, 2)
                };
                speedLayout.Children.Add(speedTitleLabel);
                speedLayout.Children.Add(speedLabel);

                // Unlike the type and speed captions, this caption is translated once, when the
                // cell is built, and has no triggers.
                var maxSpeedTitleLabel = new Label
                {
                    Text = Translate("maxSpeedColon"),
                    Padding = new Thickness(0)
                };
                var maxSpeedLabel = new Label
                {
                    Padding = new Thickness(0)
                };
                maxSpeedLabel.SetBinding(Label.TextProperty, "MaxSpeed");

                var maxSpeedLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5,
                    Padding = new Thickness(10, 2)
                };
                // The converter resource decides from the MaxSpeed value whether the whole row,
                // caption and value together, is shown.
                maxSpeedLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("MaxSpeed", converter: (IValueConverter)FindResource("MaxSpeedVisibleConverter")));
                maxSpeedLayout.Children.Add(maxSpeedTitleLabel);
                maxSpeedLayout.Children.Add(maxSpeedLabel);

                var addressGrid = new Grid
                {
                    Padding = new Thickness(10, 5)
                };
                // The Auto column sizes to the caption and the Star column takes the remaining
                // width, so a long address wraps inside the second column instead of pushing the
                // caption aside.
                addressGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                addressGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                var addressTitleLabel = new Label
                {
                    Text = Translate("address"),
                    Padding = new Thickness(0)
                };
                Grid.SetColumn(addressTitleLabel, 0);
                addressGrid.Children.Add(addressTitleLabel);
                var addressLabel = new Label
                {
                    Padding = new Thickness(0),
                    HorizontalTextAlignment = TextAlignment.Start
                };
                addressLabel.SetBinding(Label.TextProperty, "FormattedAddress");
                Grid.SetColumn(addressLabel, 1);
                addressGrid.Children.Add(addressLabel);

                var contentLayout = new StackLayout
                {
                    Spacing = 0,
                    Padding = new Thickness(0),
                    Margin = new Thickness(0)
                };
                contentLayout.Children.Add(separator);
                contentLayout.Children.Add(speedLayout);
                contentLayout.Children.Add(maxSpeedLayout);
                contentLayout.Children.Add(addressGrid);

                var expander = new Expander
                {
                    Header = headerLayout,
                    Content = contentLayout
                };
                // The body's open or closed state at creation comes from the item's Extended
                // property.
                expander.SetBinding(Expander.IsExpandedProperty, "Extended");

                var expanderLayout = new StackLayout
                {
                    Padding = new Thickness(0, 0, 0, 0),
                    Margin = new Thickness(0),
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Column 1 is the Star column of itemGrid defined below. Column 0 holds the
                // colored bar.
                Grid.SetColumn(expanderLayout, 1);
                expanderLayout.Children.Add(expander);

                // Colored bar on the left and the expandable item on the right
                var colorBar = new BoxView();
                // SetAppThemeColor picks the first color in the light theme and the second in the
                // dark theme. The same pattern is used for the grid and both frames.
                colorBar.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)FindResource("DColor"), (Color)FindResource("DarkDColor"));
                Grid.SetColumn(colorBar, 0);

                var itemGrid = new Grid
                {
                    Padding = new Thickness(0),
                    Margin = new Thickness(0),
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };
                itemGrid.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)FindResource("SecondaryContentPageBackground"), (Color)FindResource("DarkSecondaryContentPageBackground"));
                // The fixed 8-unit first column gives the colored bar its width, because the
                // BoxView has no size of its own.
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8) });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                itemGrid.Children.Add(colorBar);
                itemGrid.Children.Add(expanderLayout);

                // The border comes from this frame's background showing through its padding around
                // itemGrid. It is 1 unit on the left and top and 1.2 on the right and bottom.
                var borderFrame = new Frame
                {
                    CornerRadius = 0,
                    HasShadow = false,
                    Padding = new Thickness(1, 1, 1.2, 1.2),
                    Margin = new Thickness(0),
                    Content = itemGrid
                };
                borderFrame.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)FindResource("BorderRouteOverviewColor"), (Color)FindResource("DarkBorderRouteOverviewColor"));

                // The outer frame uses the page background color, so its 15 by 5 padding appears
                // as spacing between rows.
                var outerFrame = new Frame
                {
                    Padding = new Thickness(15, 5, 15, 5),
                    HasShadow = false,
                    Content = borderFrame
                };
                outerFrame.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)FindResource("SecondaryContentPageBackground"), (Color)FindResource("DarkSecondaryContentPageBackground"));

                return new ViewCell
                {
                    View = outerFrame
                };
            });
        }

        /// <summary>
        /// Builds one trigger that matches ViolationType against violationType and sets the label's
        /// Text. The caption is translated when the trigger is created, not when it fires, so it
        /// keeps the language in effect when the cell was built.
        /// </summary>
        private static DataTrigger CreateViolationTypeTrigger(string violationType, string textKey)
        {
            var trigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("ViolationType"),
                Value = violationType
            };
            trigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = Translate(textKey) });
            return trigger;
        }

        private static string Translate(string key)
        {
            // Resolves the key through TranslateExtension with a null service provider, so no XAML
            // context reaches the extension. The result is cast directly to string.
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        private object FindResource(string key)
        {
            // The page's own dictionary is checked first, so a page resource with the same key
            // overrides the application's. Resources may be null when the page defines none, and
            // the check skips straight to the application dictionary.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
