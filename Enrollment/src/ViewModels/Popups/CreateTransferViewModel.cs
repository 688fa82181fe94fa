/*
 * Backs a popup that records a transfer of one scanned asset from its source location to the
 * location the app currently has. The ScanBehaviour given to it supplies the asset and source
 * location. Its ContinueAction is called with true after a successful transfer and with false when
 * the user cancels. Transferring posts a single-item request through the gateway service and then
 * shows a success or a warning dialog.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Enrollment.Models;
using Enrollment.Resources;
using Enrollment.Services.Location;
using MvvmHelpers;
using DorvoRix.Services.Navigation;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.Utils;
using Xamarin.Forms;
using DorvoRix.ViewModels.PopUps;

namespace Enrollment.ViewModels.Popups
{
    public class CreateTransferViewModel : BaseViewModel
    {
        private readonly INavigationService navigation;
        private readonly ILocationService locationService;
        private readonly IBralaVoService gatewayService;
        public string comment;
        private ScanBehaviourModel scanBehaviour;

        /// <summary>
        /// Null values and values equal to the current one are ignored, so once set the behaviour
        /// cannot be cleared. It must be set before TransferCommand runs, because TransferAsync
        /// reads it without a null check.
        /// </summary>
        public ScanBehaviourModel ScanBehaviour 
        {
            get => scanBehaviour;
            set
            {
                if (value is null || value.Equals(scanBehaviour))
                {
                    return;
                }

                SetProperty(ref scanBehaviour, value);
            }
        }

        public string Comment 
        {
            get => comment;
            set 
            {
                SetProperty(ref comment, value);
            }
        }

        public ICommand TransferCommand => new Command(async () => await TransferAsync());

        public ICommand CancelCommand => new Command(async () => await CancelPopupAsync());

        public string TransferIcon => "transfer.svg";

        /// <summary>
        /// Creates a new instance of class <see cref="CreateTransferViewModel"/>.
        /// </summary>
        /// <param name="navigation"><see cref="INavigationService"/> to use to show popups and/or to navigate to another page.</param>
        /// <param name="locationService"><see cref="ILocationService"/> that provides the current location.</param>
        /// <param name="gatewayService"><see cref="IBralaVoService"/> to get and transfer data.</param>
        public CreateTransferViewModel(
            INavigationService navigation,
            ILocationService locationService,
            IBralaVoService gatewayService)
        {
            this.navigation = navigation;
            this.locationService = locationService;
            this.gatewayService = gatewayService;
        }

        private async Task TransferAsync() 
        {
            await RunIsBusyTaskAsync.Execute(async () => 
            {
                // The item and the request each get a fresh GUID identifier, so every call posts a
                // new, separate transfer.
                var transferItem = new TransferItemCreateMo { Id = Guid.NewGuid().ToString(), AssetId = ScanBehaviour.AssetId, ConfirmationRequired = false };
                // The target is the service's current location, not a value from the scan, and the
                // timestamp is the device's local time.
                var request = new TransferCreateRequest { Comment = Comment, Id = Guid.NewGuid().ToString(), SourceLocationId = ScanBehaviour.SourceLocation, TargetLocationId = locationService.CurrentLocation.Id, Timestamp = DateTime.Now,  Items = new List<TransferItemCreateMo> { transferItem } };
                var response = await gatewayService.PostTransfers(request);

                // Only the first element of the returned tuple is checked.
                if (response.Item1.Success)
                {
                    // On success the transfer popup is closed before the success dialog is shown.
                    // The dialog's callback reports true to the scan flow and closes popups again.
                    await navigation.ClosePopupsAsync();
                    await navigation.ShowPopupAsync<DialogViewModel>(new SuccessDialogConfigModel(Strings.alertSucces, async () => 
                    {
                       await CancelPopupAsync(true);
                    }, Strings.transferDone, false, 2000));
                }
                else
                {
                    // On failure the transfer popup stays open with the entered comment, so the
                    // user can try again or cancel.
                    await navigation.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Strings.errorTransferConfirmFailed, null, Strings.alertError, true, 2000));
                }
            });
        }

        private async Task CancelPopupAsync(bool result = false) 
        {
            // The callback runs before the popup closes. The null checks let cancelling work when
            // no behaviour or callback was set.
            ScanBehaviour?.ContinueAction?.Invoke(result);
            await navigation.ClosePopupsAsync();
        }
    }
}
