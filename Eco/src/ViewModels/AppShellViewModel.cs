/*
 * Backs the shell flyout with the signed-in person's name, the app version and a log-out command.
 * The name is only filled when ReloadSession reads it from the session service resolved in the
 * constructor. Logging out closes the flyout and opens a popup, passing it a delegate that clears
 * secure storage and preferences, goes to the login route and empties the gateway token.
 */
using Eco.Services.Session;
using Microsoft.Extensions.DependencyInjection;
using MvvmHelpers;
using Rg.Plugins.Popup.Services;
using DorvoRix.BralaVo;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Eco.ViewModels
{
    public class AppShellViewModel : BaseViewModel
    {
        private readonly ISessionService session;

        private string personName;
        public string PersonName
        {
            get { return personName; }
            set { SetProperty(ref personName, value); }
        }

        /// <summary>
        /// Starts as the installed app's version string.
        /// </summary>
        private string version = AppInfo.VersionString;
        public string Version
        {
            get { return version; }
            set { SetProperty(ref version, value); }
        }

        public AppShellViewModel()
        {
            session = App.ServiceProvider.GetRequiredService<ISessionService>();
        }

        /// <summary>
        /// Each read of this property builds a new Command.
        /// </summary>
        public ICommand LogOutCommand
            => new Command(async () => await OnLogOut());

        private async Task OnLogOut()
        {
            Shell.Current.FlyoutIsPresented = false;

            // Nothing here runs until the popup invokes it, and as an Action its awaits are not
            // awaited by OnLogOut.
            Action logOut = async () =>
            {
                var gatewayLogin = App.ServiceProvider.GetRequiredService<IBralaVoLogin>();
                SecureStorage.RemoveAll();
                Preferences.Clear();
                await Shell.Current.GoToAsync("//LoginView");
                await Shell.Current.Navigation.PopToRootAsync();
                gatewayLogin.CurrentToken = string.Empty;
            };

            await PopupNavigation.Instance.PushAsync(new Views.Popups.LogoutView(logOut));
        }

        public void ReloadSession()
        {
            // PersonName stays null until this is called.
            PersonName = session.GetName();
        }
    }
}
