/*
 * Builds, in code, the visual tree for one violation item in the route details page's scrolling
 * list and returns its outer frame. The item is a themed frame around a grid holding a narrow
 * color bar and an expander: the header shows the violation type, time and an arrow glyph, and the
 * content shows speed, maximum speed and address. All bindings read the item's binding context
 * (Extended, Id, ViolationType, TimeStamp, Speed, MaxSpeed, FormattedAddress). `root` must be set
 * before `LoadDataTemplate` runs, because tap handlers and resource lookups go through it. Colors
 * come from page resources with an application fallback, and texts come from `TranslateExtension`.
 */
using Xamarin.Forms;
using DorvoRix.Styles;
using Expander = Xamarin.CommunityToolkit.UI.Views.Expander;

namespace Eco.Views
{
    public partial class RouteDetailsPage : ContentPage
    {
        private sealed partial class ViolationScrollItemTemplate
        {
            /// <summary>
            /// Owning page; `LoadDataTemplate` dereferences it for both tap handlers and every
            /// resource lookup, so it must be assigned before that call.
            /// </summary>
            internal RouteDetailsPage root;

            /// <summary>
            /// Each call builds a fresh, independent tree, so no controls are shared between items.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var routeItem = new Frame
                {
                    Padding = new Thickness(15, 5, 15, 5),
                    HasShadow = false
                };
                // `SetOnAppTheme` gets both colors at build time; the current app theme then picks
                // between these two values.
                SetThemeValue(routeItem, VisualElement.BackgroundColorProperty, "SecondaryContentPageBackground", "DarkSecondaryContentPageBackground");

                // Its background shows through the 1 to 1.2 unit padding as a thin border,
                // slightly wider on the right and bottom.
                var routeOverviewBorder = new Frame
                {
                    CornerRadius = 0f,
                    HasShadow = false,
                    Padding = new Thickness(1, 1, 1.2, 1.2),
                    Margin = new Thickness(0)
                };
                SetThemeValue(routeOverviewBorder, VisualElement.BackgroundColorProperty, "BorderRouteOverviewColor", "DarkBorderRouteOverviewColor");

                var itemGrid = new Grid
                {
                    Padding = new Thickness(0),
                    Margin = new Thickness(0),
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };
                SetThemeValue(itemGrid, VisualElement.BackgroundColorProperty, "SecondaryContentPageBackground", "DarkSecondaryContentPageBackground");
                // The 8-unit column holds the color bar; the star column gives all remaining width
                // to the expander.
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8) });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var colorBar = new BoxView();
                SetThemeValue(colorBar, VisualElement.BackgroundColorProperty, "DColor", "DarkDColor");
                Grid.SetColumn(colorBar, 0);
                itemGrid.Children.Add(colorBar);

                var contentStack = new StackLayout
                {
                    Padding = new Thickness(0, 0, 0, 0),
                    Margin = new Thickness(0),
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetColumn(contentStack, 1);

                var expander = new Expander();
                // The expanded or collapsed state follows the item's `Extended` property.
                expander.SetBinding(Expander.IsExpandedProperty, new Binding("Extended"));

                // Header
                var header = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0,
                    Padding = new Thickness(10, 5, 0, 5)
                };
                var headerTap = new TapGestureRecognizer();
                // The handler receives the gesture recognizer as sender, whose `CommandParameter`
                // is bound to the item's `Id`, so it can tell which violation was tapped.
                headerTap.Tapped += root.GetViolationsDetailsAction;
                headerTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Id"));
                header.GestureRecognizers.Add(headerTap);

                var violationTypeLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    Padding = new Thickness(0),
                    VerticalOptions = LayoutOptions.Center
                };
                violationTypeLabel.SetBinding(Label.TextProperty, new Binding("ViolationType"));
                // The raw `ViolationType` binding is the fallback; when the value equals one of
                // these four strings, a trigger sets the matching translated title instead.
                AddViolationTrigger(violationTypeLabel, "Accelerate", "AccViolation");
                AddViolationTrigger(violationTypeLabel, "Braking", "BrakeViolation");
                AddViolationTrigger(violationTypeLabel, "Speed", "SpeedViolation");
                AddViolationTrigger(violationTypeLabel, "Turning", "TurnViolation");
                header.Children.Add(violationTypeLabel);

                var headerRight = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };

                var timeLabel = new Label { Padding = new Thickness(0, 0, 10, 0) };
                // The space after the colon is a literal in the format, so a `TimeStamp` of
                // 14:05:30 displays as " 14:05".
                timeLabel.SetBinding(Label.TextProperty, new Binding("TimeStamp", stringFormat: "{0: HH:mm}"));
                headerRight.Children.Add(timeLabel);

                var arrowLabel = new Label
                {
                    Text = "\uF107",
                    FontFamily = "FontAwesome",
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Padding = new Thickness(0, 0, 5, 0)
                };
                var expandedTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("IsExpanded",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(Expander))),
                    Value = "True"
                };
                expandedTrigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = "\uF106" });
                arrowLabel.Triggers.Add(expandedTrigger);
                headerRight.Children.Add(arrowLabel);

                header.Children.Add(headerRight);
                expander.Header = header;

                // Content
                var details = new StackLayout
                {
                    Spacing = 0,
                    Padding = new Thickness(0),
                    Margin = new Thickness(0)
                };
                var detailsTap = new TapGestureRecognizer();
                // Taps on the expanded content go to a different page handler from header taps,
                // with the same `Id` parameter.
                detailsTap.Tapped += root.OnViolationTapped;
                detailsTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Id"));
                details.GestureRecognizers.Add(detailsTap);

                var separator = new BoxView
                {
                    HeightRequest = 1,
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                SetThemeValue(separator, VisualElement.BackgroundColorProperty, "BorderRouteOverviewColor", "DarkBorderRouteOverviewColor");
                details.Children.Add(separator);

                var speedRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5,
                    Padding = new Thickness(10, 2)
                };
                // "Speed: " stays only when `ViolationType` matches none of the four trigger
                // values.
                var speedCaption = new Label { Text = "Speed: ", Padding = new Thickness(0) };
                AddViolationTrigger(speedCaption, "Accelerate", "acceleratingSpeed");
                AddViolationTrigger(speedCaption, "Braking", "brakingspeed");
                AddViolationTrigger(speedCaption, "Speed", "speedViolationColon");
                AddViolationTrigger(speedCaption, "Turning", "turningSpeed");
                speedRow.Children.Add(speedCaption);

                var speedValue = new Label { Padding = new Thickness(0) };
                speedValue.SetBinding(Label.TextProperty, new Binding("Speed"));
                speedRow.Children.Add(speedValue);
                details.Children.Add(speedRow);

                var maxSpeedRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5,
                    Padding = new Thickness(10, 2)
                };
                // The whole row's visibility comes from `MaxSpeed` through a converter resolved by
                // key at build time.
                maxSpeedRow.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("MaxSpeed", converter: (IValueConverter)GetResource("MaxSpeedVisibleConverter")));

                // The translation is resolved once as a plain string here, unlike the
                // trigger-based captions.
                var maxSpeedCaption = new Label
                {
                    Text = (string)Translate("maxSpeedColon"),
                    Padding = new Thickness(0)
                };
                maxSpeedRow.Children.Add(maxSpeedCaption);

                var maxSpeedValue = new Label { Padding = new Thickness(0) };
                maxSpeedValue.SetBinding(Label.TextProperty, new Binding("MaxSpeed"));
                maxSpeedRow.Children.Add(maxSpeedValue);
                details.Children.Add(maxSpeedRow);

                var addressGrid = new Grid { Padding = new Thickness(10, 5) };
                // Auto sizes the first column to the caption, and star gives the address the
                // remaining width.
                addressGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                addressGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var addressCaption = new Label
                {
                    Text = (string)Translate("address"),
                    Padding = new Thickness(0)
                };
                Grid.SetColumn(addressCaption, 0);
                addressGrid.Children.Add(addressCaption);

                var addressValue = new Label
                {
                    Padding = new Thickness(0),
                    HorizontalTextAlignment = TextAlignment.Start
                };
                addressValue.SetBinding(Label.TextProperty, new Binding("FormattedAddress"));
                Grid.SetColumn(addressValue, 1);
                addressGrid.Children.Add(addressValue);
                details.Children.Add(addressGrid);

                expander.Content = details;

                // Final nesting is frame, border frame, item grid, then color bar and content
                // stack with the expander; the outer frame is returned.
                contentStack.Children.Add(expander);
                itemGrid.Children.Add(contentStack);
                routeOverviewBorder.Content = itemGrid;
                routeItem.Content = routeOverviewBorder;
                return routeItem;
            }

            /// <summary>
            /// Adds one `DataTrigger` on `ViolationType`; the translated value is computed when the
            /// trigger is created, not when it fires.
            /// </summary>
            private void AddViolationTrigger(Label label, string violationType, string translationKey)
            {
                var trigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("ViolationType"),
                    Value = violationType
                };
                trigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = Translate(translationKey) });
                label.Triggers.Add(trigger);
            }

            private void SetThemeValue(BindableObject target, BindableProperty property, string lightKey, string darkKey)
            {
                // Both theme values are looked up eagerly through `GetResource`, even though only
                // one is shown at a time.
                target.SetOnAppTheme(property, GetResource(lightKey), GetResource(darkKey));
            }

            private object GetResource(string key)
            {
                // The page's own dictionary is checked first, so a page key shadows an application
                // key with the same name; a null page dictionary goes straight to the application.
                if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
                    return value;
                return Application.Current.Resources[key];
            }

            private static object Translate(string key)
            {
                // Calls the markup extension directly with no service provider; callers cast the
                // result to string or use it as a setter value.
                return new TranslateExtension { Text = key }.ProvideValue(null);
            }
        }
    }
}
