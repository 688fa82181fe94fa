/*
 * Code-behind for a XAML page compiled at build time, deriving from CustomContentPage, whose
 * constructor only builds the page from markup.
 */
using DorvoRix.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.DetailsConsumable
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailsConsumableInfoView : CustomContentPage
    {
        public DetailsConsumableInfoView()
        {
            // Builds the markup's element tree and assigns named fields, so code must not touch
            // those elements before this call.
            InitializeComponent();
        }
    }
}
