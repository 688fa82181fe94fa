/*
 * Builds a page frame: narrow bars down the left and right edges, a strip along the bottom, and a
 * padded grid on top that hosts the page content. The upper bars take their color from a dynamic
 * resource, and the lower bars and strip take fixed light and dark colors chosen by the app theme.
 */
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Styles.Themes
{
	public partial class ZalnovelTheme : ResourceDictionary
	{
		private View CreatePageBorderLayout ()
		{
			var layout = new AbsoluteLayout ();

			var topLeft = new BoxView ();
			// A dynamic resource keeps tracking later changes to the "PageBorderTop" entry.
			topLeft.SetDynamicResource (BoxView.ColorProperty, "PageBorderTop");
			AbsoluteLayout.SetLayoutBounds (topLeft, new Rectangle (0, 0, 5, 0.5));
			AbsoluteLayout.SetLayoutFlags (topLeft, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);
			layout.Children.Add (topLeft);

			var topRight = new BoxView ();
			topRight.SetDynamicResource (BoxView.ColorProperty, "PageBorderTop");
			// X of 1 right-aligns the bar: in a 400-wide layout the 5-wide bar starts at 395, and
			// its height is half the layout's.
			AbsoluteLayout.SetLayoutBounds (topRight, new Rectangle (1, 0, 5, 0.5));
			AbsoluteLayout.SetLayoutFlags (topRight, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);
			layout.Children.Add (topRight);

			var bottomLeft = new BoxView ();
			// Both colors are read and cast once, here, so these keys must already hold Colors,
			// and later edits to them are not seen.
			bottomLeft.SetOnAppTheme (BoxView.ColorProperty, (Color)this["PageBorderBottom"], (Color)this["DarkPageBorderBottom"]);
			// Y of 1 puts this half-height bar in the lower half, so it meets the top bar.
			AbsoluteLayout.SetLayoutBounds (bottomLeft, new Rectangle (0, 1, 5, 0.5));
			AbsoluteLayout.SetLayoutFlags (bottomLeft, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);
			layout.Children.Add (bottomLeft);

			var bottomRight = new BoxView ();
			bottomRight.SetOnAppTheme (BoxView.ColorProperty, (Color)this["PageBorderBottom"], (Color)this["DarkPageBorderBottom"]);
			AbsoluteLayout.SetLayoutBounds (bottomRight, new Rectangle (1, 1, 5, 0.5));
			AbsoluteLayout.SetLayoutFlags (bottomRight, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);
			layout.Children.Add (bottomRight);

			var bottom = new BoxView ();
			bottom.SetOnAppTheme (BoxView.ColorProperty, (Color)this["PageBorderBottom"], (Color)this["DarkPageBorderBottom"]);
			// The strip spans the full width at a fixed height of 5, placed flush with the bottom
			// edge.
			AbsoluteLayout.SetLayoutBounds (bottom, new Rectangle (0, 1, 1, 5));
			AbsoluteLayout.SetLayoutFlags (bottom, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
			layout.Children.Add (bottom);

			// The padding matches the 5-unit bars and strip, so the content sits inside the frame.
			var contentGrid = new Grid {
				Padding = new Thickness (5, 0, 5, 5)
			};
			AbsoluteLayout.SetLayoutBounds (contentGrid, new Rectangle (0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags (contentGrid, AbsoluteLayoutFlags.All);
			contentGrid.Children.Add (new ContentPresenter {
				BackgroundColor = Color.Red
			});
			layout.Children.Add (contentGrid);

			return layout;
		}
	}
}
