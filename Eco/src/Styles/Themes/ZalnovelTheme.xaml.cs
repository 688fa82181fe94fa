/*
 * A XAML-compiled resource dictionary whose constructor loads its entries from the paired markup.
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
            // Without this call the dictionary holds none of the resources declared in XAML.
            InitializeComponent();
        }
    }
}
