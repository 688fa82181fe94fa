/*
 * Defines a Xamarin.Forms theme resource dictionary whose entries come from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Eco.Styles.Themes {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DraverenTheme : ResourceDictionary {

        public DraverenTheme() {
            // Loads the XAML-declared resources into this dictionary; without it the dictionary
            // stays empty.
            InitializeComponent();
        }

    }
}
