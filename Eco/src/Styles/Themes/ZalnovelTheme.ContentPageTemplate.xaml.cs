/*
 * Builds the view tree for a content page template in code, with thin coloured strips on the left,
 * right and bottom edges and a ContentPresenter filling the area between them. Each strip is a
 * BoxView from CreateBorder, whose colour switches between a light and a dark resource of this
 * dictionary with the app theme.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Eco.Styles.Themes
{
    public partial class ZalnovelTheme : ResourceDictionary
    {
        private View LoadPageBorderTemplate ()
        {
            var layout = new AbsoluteLayout ();

            // A proportional X of 0 or 1 pins the strip's left or right edge to the layout's edge.
            // A width of 5 is absolute, and a height of 0.5 is half the page, so the side strips
            // take "Top" colours above the middle and "Bottom" colours below it.
            layout.Children.Add (CreateBorder ("PageBorderTop", "DarkPageBorderTop",
                new Rectangle (0d, 0d, 5d, 0.5),
                AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional));
            layout.Children.Add (CreateBorder ("PageBorderTop", "DarkPageBorderTop",
                new Rectangle (1d, 0d, 5d, 0.5),
                AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional));
            layout.Children.Add (CreateBorder ("PageBorderBottom", "DarkPageBorderBottom",
                new Rectangle (0d, 1d, 5d, 0.5),
                AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional));
            layout.Children.Add (CreateBorder ("PageBorderBottom", "DarkPageBorderBottom",
                new Rectangle (1d, 1d, 5d, 0.5),
                AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional));
            // The bottom strip spans the full width (proportional width 1) and is 5 units tall,
            // pinned to the bottom by Y = 1.
            layout.Children.Add (CreateBorder ("PageBorderBottom", "DarkPageBorderBottom",
                new Rectangle (0d, 1d, 1d, 5d),
                AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional));

            // The side padding of 5 matches the strip width, so the content stops short of the
            // side strips.
            var grid = new Grid { Padding = new Thickness (5d, 0d, 5d, 0d) };
            AbsoluteLayout.SetLayoutBounds (grid, new Rectangle (0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags (grid, AbsoluteLayoutFlags.All);

            var content = new ContentPresenter ();
            content.SetOnAppTheme<object> (VisualElement.BackgroundColorProperty,
                this["PrimaryContentPageBackground"], this["DarkPrimaryContentPageBackground"]);
            grid.Children.Add (content);

            layout.Children.Add (grid);
            return layout;
        }

        private BoxView CreateBorder (string lightKey, string darkKey, Rectangle bounds, AbsoluteLayoutFlags flags)
        {
            var border = new BoxView ();
            // Both resources are looked up once, here, and SetOnAppTheme chooses between them as
            // the app theme changes.
            border.SetOnAppTheme<object> (BoxView.ColorProperty, this[lightKey], this[darkKey]);
            AbsoluteLayout.SetLayoutBounds (border, bounds);
            AbsoluteLayout.SetLayoutFlags (border, flags);
            return border;
        }
    }
}
