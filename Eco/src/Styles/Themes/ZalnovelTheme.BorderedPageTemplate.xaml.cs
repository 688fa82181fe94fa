/*
 * Builds the visual tree for a bordered page control template and resolves the theme colors it
 * needs. LoadDataTemplate lays out narrow colored strips at the page edges in an AbsoluteLayout,
 * then a padded Grid holding a StackLayout and ContentPresenter for the page content. FindResource
 * supplies each color by searching parentValues first and then the application resources.
 * parentValues must be assigned before LoadDataTemplate runs if local resources should take
 * priority.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Eco.Styles.Themes
{
    public partial class ZalnovelTheme : ResourceDictionary
    {
        private sealed partial class BorderedPageTemplate
        {
            /// <summary>
            /// Resource scopes searched in array order; a null array skips straight to the
            /// application resources.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Each call creates a fresh tree, and all six color keys are resolved during the call,
            /// so a missing key makes the whole build throw.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var layout = new AbsoluteLayout();

                // X, Y and height are proportional but width is absolute. This strip is 5 units
                // wide, starts at the left edge and top, and spans half the layout height.
                var topLeftBorder = new BoxView();
                topLeftBorder.SetOnAppTheme<object>(BoxView.ColorProperty, FindResource("PageBorderTop"), FindResource("DarkPageBorderTop"));
                AbsoluteLayout.SetLayoutBounds(topLeftBorder, new Rectangle(0, 0, 5, 0.5));
                AbsoluteLayout.SetLayoutFlags(topLeftBorder, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.HeightProportional);
                layout.Children.Add(topLeftBorder);

                var topRightBorder = new BoxView();
                topRightBorder.SetOnAppTheme<object>(BoxView.ColorProperty, FindResource("PageBorderTop"), FindResource("DarkPageBorderTop"));
                // A proportional X of 1 aligns the strip's right edge with the layout's right
                // edge. On a 400-wide layout, X = (400 - 5) * 1 = 395.
                AbsoluteLayout.SetLayoutBounds(topRightBorder, new Rectangle(1, 0, 5, 0.5));
                AbsoluteLayout.SetLayoutFlags(topRightBorder, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.HeightProportional);
                layout.Children.Add(topRightBorder);

                var bottomLeftBorder = new BoxView();
                bottomLeftBorder.SetOnAppTheme<object>(BoxView.ColorProperty, FindResource("PageBorderBottom"), FindResource("DarkPageBorderBottom"));
                // A proportional Y of 1 anchors the half-height strip to the bottom, so each side
                // takes the top color on its upper half and the bottom color on its lower half.
                AbsoluteLayout.SetLayoutBounds(bottomLeftBorder, new Rectangle(0, 1, 5, 0.5));
                AbsoluteLayout.SetLayoutFlags(bottomLeftBorder, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.HeightProportional);
                layout.Children.Add(bottomLeftBorder);

                var bottomRightBorder = new BoxView();
                bottomRightBorder.SetOnAppTheme<object>(BoxView.ColorProperty, FindResource("PageBorderBottom"), FindResource("DarkPageBorderBottom"));
                AbsoluteLayout.SetLayoutBounds(bottomRightBorder, new Rectangle(1, 1, 5, 0.5));
                AbsoluteLayout.SetLayoutFlags(bottomRightBorder, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.HeightProportional);
                layout.Children.Add(bottomRightBorder);

                var bottomBorder = new BoxView();
                bottomBorder.SetOnAppTheme<object>(BoxView.ColorProperty, FindResource("PageBorderBottom"), FindResource("DarkPageBorderBottom"));
                // Here width is proportional (the full layout width) and height is an absolute 5,
                // anchored at the bottom edge.
                AbsoluteLayout.SetLayoutBounds(bottomBorder, new Rectangle(0, 1, 1, 5));
                AbsoluteLayout.SetLayoutFlags(bottomBorder, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
                layout.Children.Add(bottomBorder);

                var grid = new Grid
                {
                    Padding = new Thickness(5, 0, 5, 0)
                };
                // The grid fills the whole layout and is added after the strips, so it is drawn
                // above them.
                AbsoluteLayout.SetLayoutBounds(grid, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(grid, AbsoluteLayoutFlags.All);

                var stackLayout = new StackLayout();
                stackLayout.SetOnAppTheme<object>(VisualElement.BackgroundColorProperty, FindResource("SecondaryContentPageBackground"), FindResource("DarkSecondaryContentPageBackground"));
                stackLayout.VerticalOptions = LayoutOptions.FillAndExpand;

                var contentPresenter = new ContentPresenter
                {
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                stackLayout.Children.Add(contentPresenter);
                grid.Children.Add(stackLayout);
                layout.Children.Add(grid);

                return layout;
            }

            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    // The first scope holding the key wins. Within one entry, a ResourceDictionary
                    // is checked directly and a VisualElement through its Resources.
                    foreach (var parent in parentValues)
                    {
                        if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out var dictionaryValue))
                            return dictionaryValue;
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var elementValue))
                            return elementValue;
                    }
                }

                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
                    return applicationValue;

                // This is reached when no scope, including the application, defines the key.
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
