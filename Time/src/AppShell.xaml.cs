/*
 * Defines the app's Shell. It loads its XAML, binds to its own view model, hides the tab bar and
 * registers the pages reached by route navigation. Reload refreshes the session through that view
 * model.
 */
using Time.ViewModels;
using Time.Views;
using Time.Views.Login;
using Time.Views.PersonSection;
using Time.Views.PinCodeSection;
using Time.Views.StatusSelection;
using Time.Views.TimeClock;
using Time.Views.VehicleSection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppShell : Shell {
        public AppShell() {
            InitializeComponent();
            // Constructed directly, not resolved from the service provider, so this is a separate
            // instance from the IAppShellViewModel singleton registered in Startup.
            BindingContext = new AppShellViewModel();
            SetTabBarIsVisible(this, false);

            // Each route string is the view's class name via nameof, so renaming a view class also
            // changes its route.
            Routing.RegisterRoute(nameof(SelectVehicleView), typeof(SelectVehicleView));
            Routing.RegisterRoute(nameof(LoginView), typeof(LoginView));
            Routing.RegisterRoute(nameof(SetStatusView), typeof(SetStatusView));
            Routing.RegisterRoute(nameof(SetStatusDetailsView), typeof(SetStatusDetailsView));
            Routing.RegisterRoute(nameof(SelectDriverView), typeof(SelectDriverView));
            Routing.RegisterRoute(nameof(SearchPersonView), typeof(SearchPersonView));
            Routing.RegisterRoute(nameof(PinCodeInputView), typeof(PinCodeInputView));
            Routing.RegisterRoute(nameof(PersonTimeoverviewView), typeof(PersonTimeoverviewView));
            Routing.RegisterRoute(nameof(MemberDeviceRegistrationView), typeof(MemberDeviceRegistrationView));
            Routing.RegisterRoute(nameof(CreatePersonView), typeof(CreatePersonView));
            Routing.RegisterRoute(nameof(CheckinListView), typeof(CheckinListView));
            Routing.RegisterRoute(nameof(LeaveVehicleView), typeof(LeaveVehicleView));
        }

        public void Reload() {
            // The cast assumes BindingContext is still the AppShellViewModel set in the
            // constructor; any other type throws InvalidCastException.
            var vm = (AppShellViewModel)BindingContext;
            vm.ReloadSession();
        }
    }
}
