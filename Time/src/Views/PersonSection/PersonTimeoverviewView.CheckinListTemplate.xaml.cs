/*
 * Builds one row of a check-in list in code: a ViewCell holding a styled Frame with a two-by-two
 * Grid. The top row shows the site description and a converted start time. The bottom row shows a
 * state icon and state text, both styled through a converter, plus a fixed glyph. Converters come
 * from FindResource, which searches parentValues before application resources. Bindings carry no
 * source, so they resolve against each cell's BindingContext.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Time.Views.PersonSection
{
	public partial class PersonTimeoverviewView : global::DorvoRix.Views.Base.PreferredOrientationContentPage
	{
		private sealed partial class CheckinListTemplate
		{
			/// <summary>
			/// Enclosing elements searched in order for resources. The first match wins, and if
			/// this is null the search goes straight to application resources.
			/// </summary>
			internal object[] parentValues;

			/// <summary>
			/// Builds a new view tree on every call, so rows never share controls.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var cell = new ViewCell();
				var frame = new Frame();
				frame.Margin = new Thickness(0d, 5d);
				frame.SetDynamicResource(VisualElement.StyleProperty, "FrameBorder");
				frame.Padding = new Thickness(10d, 15d);

				var grid = new Grid();
				// The two star rows split the height equally. Star column 0 takes the remaining
				// width, while auto column 1 is sized to fit the time and the glyph.
				grid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
				grid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("auto") });

				var siteLabel = new Label();
				siteLabel.SetBinding(Label.TextProperty, new Binding("CheckinSite.SiteDescription"));
				siteLabel.LineBreakMode = LineBreakMode.TailTruncation;
				Grid.SetColumn(siteLabel, 0);
				Grid.SetRow(siteLabel, 0);
				siteLabel.FontFamily = "BoldFont";
				siteLabel.Padding = new Thickness(0d);
				grid.Children.Add(siteLabel);

				var timeLabel = new Label();
				// FindResource runs once, when the cell is built, so a missing key throws
				// KeyNotFoundException during template load rather than on update.
				timeLabel.SetBinding(Label.TextProperty, new Binding("CheckinState.TimeIndicator", converter: (IValueConverter)FindResource("StatusStartTimeShortConverter")));
				Grid.SetColumn(timeLabel, 1);
				Grid.SetRow(timeLabel, 0);
				timeLabel.HorizontalOptions = LayoutOptions.End;
				timeLabel.Padding = new Thickness(0d);
				grid.Children.Add(timeLabel);

				var stateLayout = new StackLayout();
				stateLayout.Orientation = StackOrientation.Horizontal;
				Grid.SetColumn(stateLayout, 0);
				Grid.SetRow(stateLayout, 1);

				var stateIconLabel = new Label();
				stateIconLabel.SetBinding(Label.TextProperty, new Binding("CheckinState.CheckinState", converter: (IValueConverter)FindResource("CheckinStatusToIconConverter")));
				// Because the converter's result is bound to StyleProperty, it must yield a Style
				// for every state.
				stateIconLabel.SetBinding(VisualElement.StyleProperty, new Binding("CheckinState.CheckinState", converter: (IValueConverter)FindResource("CheckinStatusToColorConverter")));
				stateIconLabel.FontFamily = "FontAwesome";
				stateIconLabel.Padding = new Thickness(0d);
				stateLayout.Children.Add(stateIconLabel);

				var stateTextLabel = new Label();
				// With no converter, the state value's own text form is shown.
				stateTextLabel.SetBinding(Label.TextProperty, new Binding("CheckinState.CheckinState"));
				stateTextLabel.SetBinding(VisualElement.StyleProperty, new Binding("CheckinState.CheckinState", converter: (IValueConverter)FindResource("CheckinStatusToColorConverter")));
				stateTextLabel.Padding = new Thickness(0d);
				stateLayout.Children.Add(stateTextLabel);

				grid.Children.Add(stateLayout);

				var moreLabel = new Label();
				moreLabel.Text = "\uF141";
				// As a dynamic resource, this style follows runtime changes, unlike the
				// converters, which are fetched once.
				moreLabel.SetDynamicResource(VisualElement.StyleProperty, "SecondaryText");
				moreLabel.FontFamily = "FontAwesome";
				Grid.SetColumn(moreLabel, 1);
				Grid.SetRow(moreLabel, 1);
				moreLabel.HorizontalOptions = LayoutOptions.End;
				moreLabel.Padding = new Thickness(0d);
				grid.Children.Add(moreLabel);

				frame.Content = grid;
				cell.View = frame;
				return cell;
			}

			/// <summary>
			/// Skips parent entries that are not VisualElements or have no Resources. If a key
			/// exists on both a parent and the app, the parent's value is returned.
			/// </summary>
			private object FindResource(string key)
			{
				if (parentValues != null)
				{
					foreach (var parent in parentValues)
					{
						if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
						{
							return value;
						}
					}
				}
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
				{
					return appValue;
				}
				throw new KeyNotFoundException("StaticResource not found for key " + key);
			}
		}
	}
}
