/*
 * A compiled-XAML popup page whose bindings resolve against a TeamMemberInfoViewModel created with
 * it.
 */
using Rg.Plugins.Popup.Pages;
using Time.ViewModels.Popups;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamMemberInfoView : PopupPage
    {
        public TeamMemberInfoView()
        {
            InitializeComponent();

            // Each popup instance gets its own new view model.
            BindingContext = new TeamMemberInfoViewModel();
        }
    }
}
