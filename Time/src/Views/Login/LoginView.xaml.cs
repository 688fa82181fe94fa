using DorvoRix.Interfaces;
using DorvoRix.Views.Base;
using Time.ViewModels;
using Xamarin.Forms.Xaml;

namespace Time.Views.Login
{
    /// <summary>
    /// Sign-in with username and password or an OpenID provider, for use without a commissioning
    /// code; the framework's LoginWithOpenId control shows the form.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginView : PreferredOrientationContentPage
    {
        public LoginView()
        {
            InitializeComponent();
            BindingContext = new LoginViewModel(Navigation);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as IPageAppearing)?.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            (BindingContext as IPageAppearing)?.OnDisappearing();
            base.OnDisappearing();
        }
    }
}
