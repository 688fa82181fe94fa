/*
 * Builds the visual tree for a page template: a frame of thin colored strips drawn behind a padded
 * content area that shows a subtitle above the page's own content. The root is an AbsoluteLayout
 * holding five BoxView strips and then a Grid, which wraps a StackLayout with a subtitle Label and
 * a ContentPresenter. Colors and the subtitle style are looked up by key through FindResource, so
 * parentValues should be set before LoadDataTemplate is called.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Time.Styles.Themes
{
	public partial class ZalnovelTheme : ResourceDictionary
	{
		private sealed partial class SubtitledBorderTemplate
		{
			/// <summary>
			/// Searched in array order, and the first ResourceDictionary holding the key wins.
			/// Entries that aren't dictionaries are skipped, and null means only application
			/// resources are searched.
			/// </summary>
			internal object[] parentValues;

			internal object LoadDataTemplate()
			{
				var root = new AbsoluteLayout();
				NameScope.SetNameScope(root, new NameScope());

				var topLeftBorder = new BoxView();
				// A dynamic resource follows later changes to "PageBorderTop", while the bottom
				// strips get a light/dark pair looked up once when the tree is built.
				topLeftBorder.SetDynamicResource(BoxView.ColorProperty, "PageBorderTop");
				// Example: x=0 and y=0 are proportional (top-left corner), width is 5 absolute
				// units, and height is 0.5 of the layout, giving a 5-wide strip down the upper
				// half of the left edge.
				AbsoluteLayout.SetLayoutBounds(topLeftBorder, new Rectangle(0, 0, 5, 0.5));
				AbsoluteLayout.SetLayoutFlags(topLeftBorder, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);
				root.Children.Add(topLeftBorder);

				var topRightBorder = new BoxView();
				topRightBorder.SetDynamicResource(BoxView.ColorProperty, "PageBorderTop");
				AbsoluteLayout.SetLayoutBounds(topRightBorder, new Rectangle(1, 0, 5, 0.5));
				AbsoluteLayout.SetLayoutFlags(topRightBorder, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);
				root.Children.Add(topRightBorder);

				var bottomLeftBorder = new BoxView();
				bottomLeftBorder.SetAppThemeColor(BoxView.ColorProperty, (Color)FindResource("PageBorderBottom"), (Color)FindResource("DarkPageBorderBottom"));
				AbsoluteLayout.SetLayoutBounds(bottomLeftBorder, new Rectangle(0, 1, 5, 0.5));
				AbsoluteLayout.SetLayoutFlags(bottomLeftBorder, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);
				root.Children.Add(bottomLeftBorder);

				var bottomRightBorder = new BoxView();
				bottomRightBorder.SetAppThemeColor(BoxView.ColorProperty, (Color)FindResource("PageBorderBottom"), (Color)FindResource("DarkPageBorderBottom"));
				AbsoluteLayout.SetLayoutBounds(bottomRightBorder, new Rectangle(1, 1, 5, 0.5));
				AbsoluteLayout.SetLayoutFlags(bottomRightBorder, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);
				root.Children.Add(bottomRightBorder);

				var bottomBorder = new BoxView();
				bottomBorder.SetAppThemeColor(BoxView.ColorProperty, (Color)FindResource("PageBorderBottom"), (Color)FindResource("DarkPageBorderBottom"));
				// Example: x=0 and y=1 place it at the bottom, width 1 spans the full layout, and
				// height is a fixed 5 units.
				AbsoluteLayout.SetLayoutBounds(bottomBorder, new Rectangle(0, 1, 1, 5));
				AbsoluteLayout.SetLayoutFlags(bottomBorder, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
				root.Children.Add(bottomBorder);

				// A padding of 5 matches the strips' thickness, so the content stops short of the
				// side and bottom strips.
				var grid = new Grid
				{
					Padding = new Thickness(5, 0, 5, 5)
				};
				// It fills the whole root and is added after the strips, so it draws over them
				// except where its padding leaves them showing.
				AbsoluteLayout.SetLayoutBounds(grid, new Rectangle(0, 0, 1, 1));
				AbsoluteLayout.SetLayoutFlags(grid, AbsoluteLayoutFlags.All);

				var stack = new StackLayout
				{
					Padding = new Thickness(0, 15, 0, 0)
				};
				stack.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)FindResource("PrimaryContentPageBackground"), (Color)FindResource("DarkPrimaryContentPageBackground"));
				stack.VerticalOptions = LayoutOptions.FillAndExpand;

				var subtitle = new Label();
				// Reads Subtitle from the BindingContext of the control this template is applied
				// to.
				subtitle.SetBinding(Label.TextProperty, new Binding("BindingContext.Subtitle", source: RelativeBindingSource.TemplatedParent));
				subtitle.Padding = new Thickness(15, 0, 15, 0);
				subtitle.Style = (Style)FindResource("ContentPageSubTitle");
				stack.Children.Add(subtitle);

				var presenter = new ContentPresenter();
				presenter.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)FindResource("SecondaryContentPageBackground"), (Color)FindResource("DarkSecondaryContentPageBackground"));
				presenter.VerticalOptions = LayoutOptions.FillAndExpand;
				stack.Children.Add(presenter);

				grid.Children.Add(stack);
				root.Children.Add(grid);
				return root;
			}

			/// <summary>
			/// A key missing from every dictionary in parentValues falls back to the application
			/// resources.
			/// </summary>
			private object FindResource(string key)
			{
				if (parentValues != null)
				{
					foreach (var parent in parentValues)
					{
						if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out var value))
							return value;
					}
				}

				var appResources = Application.Current?.Resources;
				if (appResources != null && appResources.TryGetValue(key, out var appValue))
					return appValue;

				throw new KeyNotFoundException($"StaticResource not found for key {key}");
			}
		}
	}
}
