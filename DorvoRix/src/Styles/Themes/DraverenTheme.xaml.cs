/*
 * Resource dictionary whose entries are defined in its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorvoRix.Styles.Themes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DraverenTheme : ResourceDictionary
    {
        public DraverenTheme()
        {
            // Loads the XAML entries; without this call the dictionary stays empty.
            InitializeComponent();
        }
    }
}
