/*
 * Backs the popup shown when an NFC scan fails; its single action closes the popups through the
 * navigation service.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmHelpers;
using DorvoRix.Services.Navigation;
using Xamarin.Forms;

namespace Enrollment.ViewModels.Popups
{
    public class ScanNfcFailedViewModel : BaseViewModel
    {
        INavigationService navigation;

        public string ScanIcon => "exclamation.svg";

        /// <summary>
        /// Cancel is the only command here, so closing is the one way out of this popup.
        /// </summary>
        public ICommand CancelCommand => new Command(async () => await CancelPopupAsync());

        public ScanNfcFailedViewModel(INavigationService navigation)
        {
            this.navigation = navigation;
        }

        private async Task CancelPopupAsync()
        {
            await navigation.ClosePopupsAsync();
        }
    }
}
