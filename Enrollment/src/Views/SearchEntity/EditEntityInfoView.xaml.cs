/*
 * Code-behind for a XAML page derived from HomeButtonContentPage; the constructor only builds the
 * page from its compiled markup.
 */
using DorvoRix.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.SearchEntity
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditEntityInfoView : HomeButtonContentPage
    {
        public EditEntityInfoView()
        {
            // Named controls declared in the XAML are assigned here, so they stay null until this
            // call runs.
            InitializeComponent();
        }
    }
}
