/*
 * Backs the popup shown for a scan, which offers to create a transfer or to cancel. Transferring
 * closes this popup and opens the transfer popup with the same ScanBehaviour, which carries the
 * ContinueAction callback. Cancelling calls that callback with false before closing.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Enrollment.Models;
using Enrollment.Resources;
using MvvmHelpers;
using MvvmHelpers.Commands;
using DorvoRix.Services.Navigation;
using DorvoRix.Utils;

namespace Enrollment.ViewModels.Popups
{
    public class ScanBehaviourPopupViewModel : BaseViewModel
    {
        private readonly INavigationService navigation;
        private ScanBehaviourModel scanBehaviour;

        public ScanBehaviourModel ScanBehaviour
        {
            get => scanBehaviour;
            set
            {
                // Null and equal values are ignored, so the behaviour stays set once it has been
                // given.
                if (value is null || value.Equals(scanBehaviour))
                {
                    return;
                }

                SetProperty(ref scanBehaviour, value);
            }
        }

        public ICommand TransferCommand => new Command(async () => await TransferAsync());

        public ICommand CancelCommand => new Command(async () => await CancelPopupAsync());

        public string WarningIcon => "exclamation.svg";

        public ScanBehaviourPopupViewModel(INavigationService navigation)
        {
            this.navigation = navigation;
        }

        private async Task TransferAsync() 
        {
            await RunIsBusyTaskAsync.Execute(async () => 
            {
                await navigation.ClosePopupsAsync();
                await navigation.ShowPopupAsync<CreateTransferViewModel>(ScanBehaviour);
            });
        }

        private async Task CancelPopupAsync()
        {
            // Calling the callback with false before closing tells the scan flow that the transfer
            // was declined. The null checks cover a missing behaviour or callback.
            ScanBehaviour?.ContinueAction?.Invoke(false);
            await navigation.ClosePopupsAsync();
        }
    }
}
