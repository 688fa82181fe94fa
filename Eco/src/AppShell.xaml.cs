/*
 * Sets up the app's Shell with a new view model as its binding context, hides the tab bar,
 * registers a details-page route, and reloads the view model's session each time the flyout opens.
 */
using Eco.ViewModels;
using Eco.Views;
using Xamarin.Forms;

namespace Eco
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();
            BindingContext = new AppShellViewModel();

            Shell.SetTabBarIsVisible(this, false);

            Routing.RegisterRoute(nameof(RouteDetailsPage), typeof(RouteDetailsPage));

            PropertyChanged += Shell_PropertyChanged;
        }


        private void Shell_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any Shell property change raises this event, so the session reloads only when the
            // flyout flag changes and is now true, meaning it opened.
            if (e.PropertyName.Equals("FlyoutIsPresented") && FlyoutIsPresented)
            {
                ((AppShellViewModel)BindingContext).ReloadSession();
            }
        }
    }
}
