/*
 * Forwards the page's appearing and disappearing events to LoginViewModel when that is the binding
 * context, and skips the call otherwise.
 */
using Enrollment.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views
{
    /// <summary>
    /// The sign-in page: DorvoRix's login control bound to LoginViewModel.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginView : ContentPage
    {
        public LoginView()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // The base call runs first on appearing and last on disappearing, so the view model's
            // work sits inside the page's own lifecycle.
            base.OnAppearing();
            (BindingContext as LoginViewModel)?.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            (BindingContext as LoginViewModel)?.OnDisappearing();
            base.OnDisappearing();
        }
    }
}
