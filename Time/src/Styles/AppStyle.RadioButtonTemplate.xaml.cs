/*
 * Builds in code the visual tree of a radio button template: a transparent frame around a
 * horizontal row that holds a 20-unit grid of two stacked 18-unit ellipses, followed by the
 * button's content. Colors are looked up in the application's resources when the tree is built,
 * with a light and a dark value per property chosen by app theme. A visual state group fades the
 * inner ellipse in or out between the checked and unchecked states, finding it by name through a
 * name scope set on the frame.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Shapes;

namespace Time.Styles {
	public partial class AppStyle : ResourceDictionary {
		private sealed partial class RadioButtonTemplate {
			internal object LoadDataTemplate() {
				var outerEllipse = new Ellipse {
					HeightRequest = 18,
					HorizontalOptions = LayoutOptions.Center,
					StrokeThickness = 1,
					VerticalOptions = LayoutOptions.Center,
					WidthRequest = 18,
				};
				outerEllipse.SetOnAppTheme<object>(Shape.FillProperty, FindResource("RadioButtonBackground"), FindResource("DarkRadioButtonBackground"));
				outerEllipse.SetOnAppTheme<object>(Shape.StrokeProperty, FindResource("RadioButtonBackgroundBorder"), FindResource("RadioButtonBackgroundBorder"));

				var check = new Ellipse {
					BackgroundColor = Color.Transparent,
					HeightRequest = 18,
					HorizontalOptions = LayoutOptions.Center,
					StrokeThickness = 5,
					VerticalOptions = LayoutOptions.Center,
					WidthRequest = 18,
				};
				check.SetOnAppTheme<object>(Shape.FillProperty, FindResource("RadioButtonSelectionBackground"), FindResource("DarkRadioButtonSelectionBackground"));
				check.SetOnAppTheme<object>(Shape.StrokeProperty, FindResource("RadioButtonSelectionBorder"), FindResource("DarkRadioButtonSelectionBorder"));

				var checkedState = new VisualState { Name = "Checked" };
				// Setters reach the inner ellipse only through the name "Check", which must match
				// the name registered in the frame's name scope.
				checkedState.Setters.Add(new Setter { TargetName = "Check", Property = VisualElement.OpacityProperty, Value = 1d });
				var uncheckedState = new VisualState { Name = "Unchecked" };
				uncheckedState.Setters.Add(new Setter { TargetName = "Check", Property = VisualElement.OpacityProperty, Value = 0d });
				var visualStateGroup = new VisualStateGroup { Name = "CheckedStates" };
				visualStateGroup.States.Add(checkedState);
				visualStateGroup.States.Add(uncheckedState);
				var visualStateGroupList = new VisualStateGroupList { visualStateGroup };

				var grid = new Grid {
					HeightRequest = 20,
					HorizontalOptions = LayoutOptions.End,
					VerticalOptions = LayoutOptions.Start,
					WidthRequest = 20,
					Margin = new Thickness(4),
				};
				grid.Children.Add(outerEllipse);
				// Added after the outer ellipse so it is drawn on top of it.
				grid.Children.Add(check);

				var stackLayout = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					Spacing = 0,
				};
				stackLayout.Children.Add(grid);
				// Shows the radio button's own content to the right of the circle.
				stackLayout.Children.Add(new ContentPresenter());

				var frame = new Frame {
					Padding = new Thickness(0),
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Start,
					BackgroundColor = Color.Transparent,
					BorderColor = Color.Transparent,
				};
				var nameScope = new NameScope();
				// The scope is attached to the frame, which also receives the state groups, so the
				// setters resolve "Check" there.
				NameScope.SetNameScope(frame, nameScope);
				((INameScope)nameScope).RegisterName("Check", check);
				if (check.StyleId == null)
					check.StyleId = "Check";
				frame.SetValue(VisualStateManager.VisualStateGroupsProperty, visualStateGroupList);
				frame.Content = stackLayout;
				return frame;
			}

			private static object FindResource(string key) {
				// Returns null when no application exists or the key is missing, so the property
				// gets null instead of throwing.
				if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var value))
					return value;
				return null;
			}
		}
	}
}
