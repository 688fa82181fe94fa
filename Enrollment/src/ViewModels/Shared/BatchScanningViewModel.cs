/*
 * Relays scans during a batch session over MessagingCenter. HandleScan broadcasts each scan as
 * "batchScanResponse", and SetConsumablesAtLocationViewModel's "lastScanResponse" replies update
 * LastScanned. The end command sends "batchScanEndResponse" with true, and that subscription is
 * removed on end or pop.
 */
using Enrollment.ViewModels.DetailsConsumable;
using MvvmHelpers;
using DorvoRix.Interfaces;
using DorvoRix.Models;
using DorvoRix.Services.DevicePermission;
using DorvoRix.Utils;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Xamarin.Essentials.Permissions;

namespace Enrollment.ViewModels.Shared
{
    public class BatchScanningViewModel : BaseViewModel, IPagePopped
    {
        private string totalScanned;
        public string TotalScanned
        {
            get => totalScanned;
            set => SetProperty(ref totalScanned, value);
        }
        private string lastScanned;
        public string LastScanned
        {
            get => lastScanned;
            set => SetProperty(ref lastScanned, value);
        }

        public ICommand EndCommand => new Command(EndBatch);

        public BatchScanningViewModel()
        {
            // Removing any earlier subscription of this instance before subscribing keeps one
            // handler per instance, so each reply updates LastScanned once.
            MessagingCenter.Unsubscribe<SetConsumablesAtLocationViewModel, string>(this, "lastScanResponse");
            MessagingCenter.Subscribe<SetConsumablesAtLocationViewModel, string>(this, "lastScanResponse", (sender, response) =>
            {
                LastScanned = response;
            });
        }

        public void HandleScan(ScanResult scanResult)
        {
            MessagingCenter.Send(this, "batchScanResponse", scanResult);
        }

        private void EndBatch()
        {
            // Unsubscribing before the end message means replies that arrive after the batch ends
            // no longer change LastScanned.
            MessagingCenter.Unsubscribe<SetConsumablesAtLocationViewModel, string>(this, "lastScanResponse");
            MessagingCenter.Send(this, "batchScanEndResponse", true);
        }

        public void OnPopped()
        {
            // Covers leaving the page without the end command, so a discarded instance stops
            // receiving replies.
            MessagingCenter.Unsubscribe<SetConsumablesAtLocationViewModel, string>(this, "lastScanResponse");
        }
    }
}
