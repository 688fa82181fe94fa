/*
 * A resource dictionary whose entries come from its paired, precompiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Styles.Themes {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class DraverenTheme : ResourceDictionary {
        public DraverenTheme () {
            // Loads the entries from the XAML; without this call the dictionary stays empty.
            InitializeComponent ();
        }
    }
}
