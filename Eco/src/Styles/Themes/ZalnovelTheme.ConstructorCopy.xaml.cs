/*
 * A resource dictionary filled from its companion compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Eco.Styles.Themes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZalnovelTheme : ResourceDictionary
    {
        public ZalnovelTheme()
        {
            // Loads the XAML-defined entries; without this the dictionary stays empty.
            InitializeComponent();
        }
    }
}
