/*
 * Code-behind for a XAML page with no logic beyond building its compiled layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DorvoRix.Views.Base;

namespace Enrollment.Views.DetailsTag
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailsTagInfoView : CustomContentPage
    {
        public DetailsTagInfoView()
        {
            // Builds the XAML layout; named elements are null until this call returns.
            InitializeComponent();
        }
    }
}
