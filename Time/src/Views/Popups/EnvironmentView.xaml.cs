/*
 * Popup page code-behind that builds its compiled XAML controls, then binds them to a new
 * EnvironmentViewModel.
 */
using System.CodeDom.Compiler;
using Rg.Plugins.Popup.Pages;
using Time.ViewModels.Popups;
using Xamarin.Forms.Xaml;

namespace Time.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnvironmentView : PopupPage
    {
        public EnvironmentView()
        {
            InitializeComponent();

            // Each page instance creates its own view model for its bindings.
            BindingContext = new EnvironmentViewModel();
        }
    }
}
