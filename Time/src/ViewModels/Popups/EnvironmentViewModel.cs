/*
 * Lets the user switch between test, acceptance and production by storing two boolean flags in
 * Xamarin.Essentials Preferences. Switched is raised after any choice, and a cancel command closes
 * the popup.
 */
using MvvmHelpers;
using MvvmHelpers.Commands;
using Rg.Plugins.Popup.Services;
using DorvoRix.Utils;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;

namespace Time.ViewModels.Popups
{
    public class EnvironmentViewModel : BaseViewModel
    {
        private static string KEY_TEST = "TESTMODE";
        private static string KEY_ACCEPTANCE = "ACCEPTANCEMODE";

        bool switched;

        public bool Switched
        {
            get => switched;
            set => SetProperty(ref switched, value);
        }
        public ICommand SetTestCommand => new Command(() => SetMode(KEY_TEST));
        public ICommand SetAcceptanceCommand => new Command(() => SetMode(KEY_ACCEPTANCE));
        public ICommand SetProductionCommand => new Command(() => SetMode(null));
        public ICommand CancelCommand => new Command(async () => await RunIsBusyTaskAsync.Execute(async () => await OnCancel()));

        public EnvironmentViewModel()
        {

        }

        /// <summary>
        /// Each flag is true only when its own key is passed in, so exactly one mode applies. For
        /// example, passing TESTMODE stores TESTMODE=true and ACCEPTANCEMODE=false, while passing
        /// null (production) stores both as false.
        /// </summary>
        void SetMode(string mode)
        {
            Preferences.Set(KEY_TEST, KEY_TEST.Equals(mode));
            Preferences.Set(KEY_ACCEPTANCE, KEY_ACCEPTANCE.Equals(mode));
            Switched = true;
        }

        async Task OnCancel()
        {
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
