/*
 * Builds the visual tree for a page control template that frames the page content with thin
 * colored edge strips. LoadDataTemplate creates an AbsoluteLayout, adds the strips through
 * CreateBorder, then stacks a subtitle label above a ContentPresenter inside a padded grid. Every
 * color and style is looked up by key in the running application's resources through FindResource,
 * and colors are set as light/dark pairs so they follow the app theme.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;

namespace Eco.Styles.Themes
{
    public partial class ZalnovelTheme : ResourceDictionary
    {
        private sealed partial class ContentPageTemplateNoOffsetLoader
        {
            internal object[] parentValues;

            internal ZalnovelTheme root;

            internal object LoadDataTemplate()
            {
                var root = new AbsoluteLayout();

                // Position is proportional and width is absolute, so x of 0 pins a 5-unit-wide
                // strip to the left edge and x of 1 pins it to the right edge. A proportional
                // height of 0.5 with y of 0 covers the top half of that edge.
                root.Children.Add(CreateBorder("PageBorderTop", "DarkPageBorderTop",
                    new Rectangle(0d, 0d, 5d, 0.5),
                    AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional));
                root.Children.Add(CreateBorder("PageBorderTop", "DarkPageBorderTop",
                    new Rectangle(1d, 0d, 5d, 0.5),
                    AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional));
                // With y of 1 and height 0.5, the strip sits against the bottom, covering the
                // lower half of the side.
                root.Children.Add(CreateBorder("PageBorderBottom", "DarkPageBorderBottom",
                    new Rectangle(0d, 1d, 5d, 0.5),
                    AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional));
                root.Children.Add(CreateBorder("PageBorderBottom", "DarkPageBorderBottom",
                    new Rectangle(1d, 1d, 5d, 0.5),
                    AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional));
                // Here width is proportional and height absolute, giving a full-width strip 5
                // units tall along the bottom edge.
                root.Children.Add(CreateBorder("PageBorderBottom", "DarkPageBorderBottom",
                    new Rectangle(0d, 1d, 1d, 5d),
                    AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional));

                // The 5-unit side padding matches the strip width. The grid is added after the
                // strips, so it draws above them.
                var grid = new Grid
                {
                    Padding = new Thickness(5d, 0d, 5d, 0d)
                };
                AbsoluteLayout.SetLayoutBounds(grid, new Rectangle(0d, 0d, 1d, 1d));
                AbsoluteLayout.SetLayoutFlags(grid, AbsoluteLayoutFlags.All);

                var stack = new StackLayout
                {
                    Padding = new Thickness(0d, 15d, 0d, 0d),
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                stack.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                    FindResource<Color>("PrimaryContentPageBackground"),
                    FindResource<Color>("DarkPrimaryContentPageBackground"));

                var subtitle = new Label
                {
                    Padding = new Thickness(15d, 0d, 15d, 0d),
                    Style = FindResource<Style>("ContentPageSubTitle")
                };
                // The binding resolves against the templated page's BindingContext, so the
                // subtitle comes from the page's view model rather than from the template itself.
                subtitle.SetBinding(Label.TextProperty,
                    new Binding("BindingContext.Subtitle", source: RelativeBindingSource.TemplatedParent));
                stack.Children.Add(subtitle);

                // Marks where the templated page's own content is inserted.
                var presenter = new ContentPresenter
                {
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                presenter.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                    FindResource<Color>("SecondaryContentPageBackground"),
                    FindResource<Color>("DarkSecondaryContentPageBackground"));
                stack.Children.Add(presenter);

                grid.Children.Add(stack);
                root.Children.Add(grid);
                return root;
            }

            /// <summary>
            /// Returns a BoxView placed by the given bounds and flags, with its color switched
            /// between the light and dark resource keys.
            /// </summary>
            private static BoxView CreateBorder(string lightKey, string darkKey, Rectangle bounds, AbsoluteLayoutFlags flags)
            {
                var border = new BoxView();
                border.SetAppThemeColor(BoxView.ColorProperty, FindResource<Color>(lightKey), FindResource<Color>(darkKey));
                AbsoluteLayout.SetLayoutBounds(border, bounds);
                AbsoluteLayout.SetLayoutFlags(border, flags);
                return border;
            }

            /// <summary>
            /// Returns default(T) when no application is running, the key is absent, or the stored
            /// value is not a T.
            /// </summary>
            private static T FindResource<T>(string key)
            {
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var value) && value is T typed)
                {
                    return typed;
                }

                return default(T);
            }
        }
    }
}
