/*
 * Builds the sign-in page and passes the page's appearing and disappearing events on to its view
 * model whenever that view model implements IPageAppearing.
 */
using DorvoRix.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Eco.ViewModels;

namespace Eco.Views
{
    /// <summary>
    /// The sign-in page: DorvoRix's LoginWithOpenId bound to LoginViewModel.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginView : ContentPage
    {
        public LoginView()
        {
            InitializeComponent();
            // Assigned after InitializeComponent, so the XAML bindings resolve against this view
            // model.
            BindingContext = new LoginViewModel(Navigation);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (BindingContext is IPageAppearing viewModel)
            {
                viewModel.OnAppearing();
            }
        }

        protected override void OnDisappearing()
        {
            // The base runs first on appearing and last on disappearing, so the view model's calls
            // always happen inside the page's own visible span.
            if (BindingContext is IPageAppearing viewModel)
            {
                viewModel.OnDisappearing();
            }
            base.OnDisappearing();
        }
    }
}
