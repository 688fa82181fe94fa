/*
 * Builds, in code, a horizontal row of small labels for a list cell. The row shows a from–to time
 * span as two-digit hour:minute pairs. It then shows either the first entry of Addresses or the
 * Lat and Lon values. Those two groups bind their visibility to the same Addresses[0] value
 * through different converter resources. Converters are looked up by key, first in parentValues
 * and then in the application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Eco.Views.Templates {
	public partial class MovingTemplate : ViewCell {
		private sealed partial class IdleMomentTemplate {
			/// <summary>
			/// Resource scopes, searched in array order by FindResource; entries that are neither a
			/// VisualElement nor an Application are skipped, and null means only application
			/// resources are searched.
			/// </summary>
			internal object[] parentValues;

			internal object LoadDataTemplate () {
				var root = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					Spacing = 0,
					Padding = new Thickness (10, 10, 0, 0)
				};
				root.Children.Add (CreateTimeLabel ("From.Hour"));
				root.Children.Add (CreateTextLabel (":"));
				root.Children.Add (CreateTimeLabel ("From.Minute"));
				root.Children.Add (CreateTextLabel (" - "));
				root.Children.Add (CreateTimeLabel ("To.Hour"));
				root.Children.Add (CreateTextLabel (":"));
				root.Children.Add (CreateTimeLabel ("To.Minute"));

				// The address group and the coordinates group below differ only in the converter
				// key, which decides which one is visible for a given Addresses[0].
				var addressLayout = CreateVisibilityLayout ("StringNotNullOrEmptyBoolConverter");
				var addressLabel = CreateSmallLabel (new Thickness (10, 0, 0, 0));
				addressLabel.SetBinding (Label.TextProperty, new Binding ("Addresses[0]"));
				addressLayout.Children.Add (addressLabel);
				root.Children.Add (addressLayout);

				var coordinatesLayout = CreateVisibilityLayout ("StringNullOrEmptyBoolConverter");
				coordinatesLayout.Children.Add (CreateCoordinateLabel ("Lat", new Thickness (10, 0, 0, 0)));
				coordinatesLayout.Children.Add (CreateTextLabel (" - "));
				coordinatesLayout.Children.Add (CreateCoordinateLabel ("Lon", new Thickness (0)));
				root.Children.Add (coordinatesLayout);

				return root;
			}

			private StackLayout CreateVisibilityLayout (string converterKey) {
				var layout = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					Spacing = 0,
					Padding = new Thickness (0),
					Margin = new Thickness (0)
				};
				var converter = (IValueConverter)FindResource (converterKey);
				// The path is relative to the cell's binding context, the same one the labels use.
				layout.SetBinding (VisualElement.IsVisibleProperty, new Binding ("Addresses[0]", converter: converter));
				return layout;
			}

			private Label CreateCoordinateLabel (string path, Thickness padding) {
				var converter = (IValueConverter)FindResource ("RoundNumberConverter");
				var label = CreateSmallLabel (padding);
				label.SetBinding (Label.TextProperty, new Binding (path, converter: converter));
				return label;
			}

			private static Label CreateTimeLabel (string path) {
				var label = CreateSmallLabel (new Thickness (0));
				// D2 pads an integer to two digits, so an hour of 7 is shown as "07".
				label.SetBinding (Label.TextProperty, new Binding (path, stringFormat: "{0:D2}"));
				label.MinimumWidthRequest = 30;
				return label;
			}

			private static Label CreateTextLabel (string text) {
				var label = CreateSmallLabel (new Thickness (0));
				label.Text = text;
				return label;
			}

			private static Label CreateSmallLabel (Thickness padding) {
				return new Label {
					Padding = padding,
					FontSize = Device.GetNamedSize (NamedSize.Small, typeof (Label))
				};
			}

			/// <summary>
			/// Returns the first match, so an earlier scope overrides later ones and the
			/// application.
			/// </summary>
			private object FindResource (string key) {
				if (parentValues != null) {
					foreach (var parent in parentValues) {
						ResourceDictionary resources = (parent as VisualElement)?.Resources ?? (parent as Application)?.Resources;
						if (resources != null && resources.TryGetValue (key, out var value))
							return value;
					}
				}
				if (Application.Current != null && Application.Current.Resources.TryGetValue (key, out var appValue))
					return appValue;
				// Any missing converter key makes LoadDataTemplate fail here.
				throw new XamlParseException ($"StaticResource not found for key {key}");
			}
		}
	}
}
