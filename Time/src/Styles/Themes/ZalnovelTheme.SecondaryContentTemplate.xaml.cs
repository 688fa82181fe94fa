/*
 * Builds a bottom-aligned stack with a 55-unit top margin whose background follows the app's light
 * or dark theme, and places a content presenter inside it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Styles.Themes
{
	public partial class ZalnovelTheme : ResourceDictionary
    {
		private object LoadSecondaryContentTemplate()
		{
			var presenter = new ContentPresenter
			{
				VerticalOptions = LayoutOptions.EndAndExpand
			};

			var layout = new StackLayout
			{
				VerticalOptions = LayoutOptions.EndAndExpand,
				Margin = new Thickness(0, 55, 0, 0)
			};
			// Both background values are read from this dictionary's own entries when the template
			// is built, so those keys must already exist here.
			layout.SetOnAppTheme<object>(
				VisualElement.BackgroundColorProperty,
				this["SecondaryContentPageBackground"],
				this["DarkSecondaryContentPageBackground"]);
			layout.Children.Add(presenter);

			return layout;
		}
    }
}
