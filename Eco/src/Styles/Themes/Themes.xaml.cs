/*
 * Supplies a content template that wraps presented content with five units of left and right
 * padding and none above or below.
 */
using Xamarin.Forms;
namespace Eco.Styles.Themes
{
    public partial class ZalnovelTheme : ResourceDictionary
    {
        internal static DataTemplate PaddedContentTemplate
        {
            get
            {
                // Each read builds a new DataTemplate, so callers never share one instance.
                return new DataTemplate(() => new ContentPresenter
                {
                    Padding = new Thickness(5, 0, 5, 0)
                });
            }
        }
    }
}
