/*
 * Builds, in code, the visual tree of a content page template: an absolute layout that draws thin
 * coloured strips along the left, right and bottom edges, with a padded grid filling the rest.
 * Inside the grid, a stack shows a subtitle label bound through the templated page, then a
 * presenter for the page's own content. Each border colour, background and style is looked up by
 * key in this resource dictionary, and colours switch between light and dark values with the app
 * theme.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Eco.Styles.Themes
{
    public partial class ZalnovelTheme : ResourceDictionary
    {
        private View CreateBorderedPageContent()
        {
            var pageFrame = new AbsoluteLayout();

            // Position and height are proportional while width is absolute. An x of 0 or 1 puts a
            // 5-unit strip on the left or right edge; a y of 0 with height 0.5 covers the top
            // half, and a y of 1 covers the bottom half.
            AddBorder(pageFrame, "PageBorderTop", "DarkPageBorderTop", new Rectangle(0, 0, 5, 0.5),
                AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);
            AddBorder(pageFrame, "PageBorderTop", "DarkPageBorderTop", new Rectangle(1, 0, 5, 0.5),
                AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);
            AddBorder(pageFrame, "PageBorderBottom", "DarkPageBorderBottom", new Rectangle(0, 1, 5, 0.5),
                AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);
            AddBorder(pageFrame, "PageBorderBottom", "DarkPageBorderBottom", new Rectangle(1, 1, 5, 0.5),
                AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);
            // Here width is proportional instead, so a width of 1 spans the whole frame and the
            // height is a fixed 5 units along the bottom edge.
            AddBorder(pageFrame, "PageBorderBottom", "DarkPageBorderBottom", new Rectangle(0, 1, 1, 5),
                AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);

            // The grid fills the whole frame, and its 5 units of side padding keep content clear
            // of the 5-unit side strips.
            var contentGrid = new Grid
            {
                Padding = new Thickness(5, 0, 5, 0)
            };
            AbsoluteLayout.SetLayoutBounds(contentGrid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(contentGrid, AbsoluteLayoutFlags.All);

            var contentStack = new StackLayout
            {
                Padding = new Thickness(0, 15, 0, 0)
            };
            contentStack.SetOnAppTheme(VisualElement.BackgroundColorProperty,
                this["PrimaryContentPageBackground"], this["DarkPrimaryContentPageBackground"]);
            contentStack.VerticalOptions = LayoutOptions.FillAndExpand;

            var subtitleLabel = new Label();
            // The path starts at the templated parent, so the subtitle comes from the page's
            // binding context rather than from this label's own.
            subtitleLabel.SetBinding(Label.TextProperty,
                new Binding("BindingContext.Subtitle", source: RelativeBindingSource.TemplatedParent));
            subtitleLabel.Padding = new Thickness(15, 0, 15, 0);
            subtitleLabel.Style = (Style)this["ContentPageSubTitle"];
            contentStack.Children.Add(subtitleLabel);

            // Shows the content of the page that uses this template, below the subtitle.
            var contentPresenter = new ContentPresenter
            {
                Padding = new Thickness(15)
            };
            contentPresenter.SetOnAppTheme(VisualElement.BackgroundColorProperty,
                this["SecondaryContentPageBackground"], this["DarkSecondaryContentPageBackground"]);
            contentPresenter.VerticalOptions = LayoutOptions.FillAndExpand;
            contentStack.Children.Add(contentPresenter);

            contentGrid.Children.Add(contentStack);
            pageFrame.Children.Add(contentGrid);

            return pageFrame;
        }

        private void AddBorder(AbsoluteLayout pageFrame, string lightKey, string darkKey, Rectangle bounds, AbsoluteLayoutFlags flags)
        {
            var border = new BoxView();
            // Both keys must exist in this dictionary, and the colour follows the current app
            // theme.
            border.SetOnAppTheme(BoxView.ColorProperty, this[lightKey], this[darkKey]);
            AbsoluteLayout.SetLayoutBounds(border, bounds);
            AbsoluteLayout.SetLayoutFlags(border, flags);
            pageFrame.Children.Add(border);
        }
    }
}
