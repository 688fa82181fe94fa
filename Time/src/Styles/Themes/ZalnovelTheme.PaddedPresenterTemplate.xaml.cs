/*
 * Builds a data template for the resource dictionary that wraps content in a ContentPresenter
 * padded on the left, right and bottom.
 */
using Xamarin.Forms;
using Time.Styles;
using Xamarin.Forms.Internals;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.AttachedProperties;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.UI.Views;
using DorvoRix;

namespace Time.Styles.Themes
{
    public partial class ZalnovelTheme : ResourceDictionary
    {
        private static DataTemplate CreatePaddedPresenterTemplate()
        {
            // The lambda runs per inflation, so each use gets its own presenter; Thickness order
            // is left, top, right, bottom, leaving top at zero.
            return new DataTemplate(() => new ContentPresenter
            {
                Padding = new Thickness(5, 0, 5, 5)
            });
        }
    }
}
