/*
 * Fills this theme's resource dictionary at runtime by parsing the XAML markup tied to its class.
 */
using Xamarin.Forms.Xaml;

namespace Eco.Styles.Themes {
    public partial class ZalnovelTheme : global::Xamarin.Forms.ResourceDictionary {

        private void __InitComponentRuntime () {
            // The type argument tells Xamarin.Forms which embedded XAML resource to load into this
            // instance.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof (global::Eco.Styles.Themes.ZalnovelTheme));
        }
    }
}
