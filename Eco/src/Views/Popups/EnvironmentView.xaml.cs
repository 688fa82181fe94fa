/*
 * Shows a popup page built from compiled XAML, whose bindings resolve against a new
 * EnvironmentViewModel created for each page instance.
 */
using Eco.ViewModels;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Eco.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnvironmentView : PopupPage
    {
        public EnvironmentView()
        {
            InitializeComponent();
            BindingContext = new EnvironmentViewModel();
        }
    }
}
