/*
 * Code-behind for a Xamarin.Forms view whose layout comes from build-time compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.DetailsAsset
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateNfcConfigView
    {
        public UpdateNfcConfigView()
        {
            // Builds the elements declared in the XAML markup.
            InitializeComponent();
        }
    }
}
