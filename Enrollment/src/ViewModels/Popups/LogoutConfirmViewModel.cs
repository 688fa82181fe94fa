/*
 * Handles the confirmation step of logging out. It wipes secure storage and preferences but keeps
 * the chosen environment flags, clears the gateway token and the log service's user data, and then
 * returns to the login page. Cancelling only closes the popup.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Enrollment.Resources;
using MvvmHelpers;
using DorvoRix.Services.Logging;
using DorvoRix.Services.Navigation;
using DorvoRix.BralaVo;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Enrollment.ViewModels.Popups
{
    public class LogoutConfirmViewModel : BaseViewModel
    {
        private readonly INavigationService navigation;
        private readonly IBralaVoLogin gatewayLogin;
        private readonly ILogService logService;

        public ICommand ConfirmCommand => new Command(async () => await ConfirmPopupAsync());

        public ICommand CancelCommand => new Command(async () => await CancelPopupAsync());

        public string LogoutIcon => "logout.svg";

        public LogoutConfirmViewModel(
            INavigationService navigation,
            IBralaVoLogin bralaVoLogin,
            ILogService logService)
        {
            this.navigation = navigation;
            gatewayLogin = bralaVoLogin;
            this.logService = logService;
        }

        private async Task ConfirmPopupAsync() 
        {
            //save settings from AppPreferences
            var testModeActive = Preferences.ContainsKey(EnvironmentViewModel.KEY_TEST) ? Preferences.Get(EnvironmentViewModel.KEY_TEST, false) : false;
            var acceptanceModeActive = Preferences.ContainsKey(EnvironmentViewModel.KEY_ACCEPTANCE) ? Preferences.Get(EnvironmentViewModel.KEY_ACCEPTANCE, false) : false;

            //clear secure storage
            SecureStorage.RemoveAll();

            //clear prefs storage
            Preferences.Clear();

            //restore settings
            Preferences.Set(EnvironmentViewModel.KEY_TEST, testModeActive);
            Preferences.Set(EnvironmentViewModel.KEY_ACCEPTANCE, acceptanceModeActive);

            gatewayLogin.CurrentToken = "";
            logService.SetUserData(string.Empty, string.Empty);

            await navigation.ClosePopupsAsync();

            // If a login page is already on the navigation stack, nothing more happens after the
            // popups close. Otherwise the back stack is removed and a new login page is opened.
            if (!navigation.DoesNavStackContainViewModel(typeof(LoginViewModel)))
            {
                await navigation.RemoveBackStackAsync();
                await navigation.NavigateToAsync<LoginViewModel>(false);
            }
        }

        private async Task CancelPopupAsync() 
        {
            await navigation.ClosePopupsAsync();
        }
    }
}
