/*
 * Backs the popup shown while waiting for an NFC scan. It has a fixed icon and a cancel command
 * that only closes the popups, and no scanning is handled in this class.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmHelpers;
using DorvoRix.Services.Navigation;
using DorvoRix.Styles;
using Xamarin.Forms;

namespace Enrollment.ViewModels.Popups
{
    public class ScanNfcViewModel : BaseViewModel
    {
        INavigationService navigation;

        public string ScanIcon
        {
            get { return "nfc-seeklogo.svg"; }
        }

        public ICommand CancelCommand => new Command(async () => await CancelPopupAsync());

        public ScanNfcViewModel(INavigationService navigation)
        {
            this.navigation = navigation;
        }

        private async Task CancelPopupAsync()
        {
            await navigation.ClosePopupsAsync();
        }
    }
}
