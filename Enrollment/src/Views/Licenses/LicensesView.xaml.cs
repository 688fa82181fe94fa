/*
 * Code-behind for a XAML page built on CustomContentPage, with its XAML compiled at build time.
 */
using Enrollment.ViewModels.Licenses;
using DorvoRix.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.Licenses
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LicensesView : CustomContentPage
    {
        public LicensesView()
        {
            // Builds the controls declared in the paired XAML, so named elements stay null until
            // this runs.
            InitializeComponent();
        }
    }
}
