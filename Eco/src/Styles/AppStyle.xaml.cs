/*
 * Resource dictionary filled from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Eco.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppStyle : ResourceDictionary
    {
        public AppStyle()
        {
            // Loads the XAML-defined resources into this dictionary.
            InitializeComponent();
        }
    }
}
