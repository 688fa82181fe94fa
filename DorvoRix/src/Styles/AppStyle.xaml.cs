/*
 * Backs a XAML resource dictionary, compiled at build time, that loads its entries when
 * constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorvoRix.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppStyle : ResourceDictionary
    {
        public AppStyle()
        {
            // Without this call the dictionary stays empty.
            InitializeComponent();
        }
    }
}
