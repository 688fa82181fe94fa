/*
 * Code-behind for a XAML page compiled at build time and based on CustomContentPage; its
 * constructor only loads the markup.
 */
using Enrollment.ViewModels.DetailsSku;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.DetailsSku
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailsSkuView : DorvoRix.Views.Base.CustomContentPage
    {
        public DetailsSkuView()
        {
            // Builds the elements declared in the XAML, so named elements stay null until this
            // call runs.
            InitializeComponent();
        }
    }
}
