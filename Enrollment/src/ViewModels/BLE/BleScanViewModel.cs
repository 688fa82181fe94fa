/*
 * Scans for Bluetooth LE devices and writes a chosen config to one of them. ScanBleAsync checks
 * location permission, replaces ScanItems and runs a scan of up to ten seconds, and during the
 * scan OnDeviceDiscovered adds each named device. Tapping an item runs ItemSelected. It stops a
 * running scan, connects through the connection manager, writes SelectedConfig while showing
 * progress in BusyText, then disconnects. IsBusy and BusyText are shared by both paths: the scan
 * clears IsBusy at its end only while BusyText still shows the scanning text, and ItemSelected
 * refuses a second write while it is busy without a scan.
 */
using Enrollment.Models.BLE;
using MvvmHelpers;
using Plugin.BLE;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;
using DorvoRix.Services.DevicePermission;
using DorvoRix.Services.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Enrollment.Services.BLE;

namespace Enrollment.ViewModels.BLE
{
    public class BleScanViewModel : BaseViewModel
    {
        private readonly IDevicePermissionService devicePermissionService;
        private readonly INavigationService navigationService;
        private readonly IBleConnectionManager bleConnectionManager;
        private ObservableCollection<BleScanResultItem> scanItems;
        /// <summary>
        /// Created empty in the constructor and never filled by this view model; the entry to write
        /// arrives through SelectedConfig.
        /// </summary>
        private ObservableCollection<BleConfig> configs;

        private string busyText;
        /// <summary>
        /// Held as object for binding; ItemSelected casts it to BleConfig, so a value of any other
        /// type makes that cast throw.
        /// </summary>
        private object selectedConfig;


        public ObservableCollection<BleScanResultItem> ScanItems
        {
            get { return scanItems; }
            set { SetProperty(ref scanItems, value); }
        }
        public ObservableCollection<BleConfig> Configs
        {
            get { return configs; }
            set { SetProperty(ref configs, value); }
        }


        public string BusyText
        {
            get => busyText;
            set => SetProperty(ref busyText, value);
        }

        public object SelectedConfig
        {
            get => selectedConfig;
            set => SetProperty(ref selectedConfig, value);
        }

        /// <summary>
        /// Each read of this property builds a new Command instance.
        /// </summary>
        public ICommand ScanCommand => new Command(async () => await ScanBleAsync());

        public ICommand ItemSelectedCommand => new Command<BleScanResultItem>(async (item) => await ItemSelected(item));

        public BleScanViewModel(IDevicePermissionService permissionService,
            INavigationService navigationService, IBleConnectionManager bleConnectionManager)
        {
            this.devicePermissionService = permissionService;
            this.navigationService = navigationService;
            this.bleConnectionManager = bleConnectionManager;
            Configs = new ObservableCollection<BleConfig>();
        }

        private async Task ScanBleAsync()
        {
            // Without location permission an alert is shown and the page navigates back instead of
            // scanning.
            if (!await devicePermissionService.CheckPermissionGranted(new Permissions.LocationWhenInUse()))
            {
                if (!await devicePermissionService.CheckPermissionGranted(new Permissions.LocationWhenInUse()))
                {
                    await Application.Current.MainPage.DisplayAlert("Error", $"Permission is needed in order to scan for Bluetooth devices", "OK");
                    await navigationService.GoBack(null);
                    return;
                }
            }
            BusyText = "Scanning ...";
            IsBusy = true;
            // A new collection per scan drops the previous results; OnDeviceDiscovered adds to
            // this instance through the backing field.
            ScanItems = new ObservableCollection<BleScanResultItem>();


            IAdapter bluetoothLEAdapter = CrossBluetoothLE.Current.Adapter;
            // The timeout is in milliseconds, so a scan ends on its own after ten seconds unless
            // it is stopped earlier.
            bluetoothLEAdapter.ScanTimeout = 10000;
            bluetoothLEAdapter.ScanMode = Plugin.BLE.Abstractions.Contracts.ScanMode.LowLatency;


            // Handlers are removed before being added, so the shared adapter holds one
            // subscription of each however many scans are run.
            bluetoothLEAdapter.DeviceDiscovered -= OnDeviceDiscovered;
            bluetoothLEAdapter.DeviceAdvertised -= onDeviceAdvertised;
            bluetoothLEAdapter.DeviceDiscovered += OnDeviceDiscovered;
            bluetoothLEAdapter.DeviceAdvertised += onDeviceAdvertised;


            // Returns once scanning ends, either by the timeout or by StopScanningForDevicesAsync
            // from ItemSelected.
            await bluetoothLEAdapter.StartScanningForDevicesAsync();

            // A write started from ItemSelected owns the busy state once it has begun.
            if (BusyText == "Scanning ...")
            {
                IsBusy = false;
            }



        }

        private void onDeviceAdvertised(object sender, DeviceEventArgs e)
        {
        }

        private void OnDeviceDiscovered(object sender, DeviceEventArgs e)
        {
            // Devices that report no name are left out of the list.
            if (string.IsNullOrEmpty(e.Device.Name))
            {
                return;
            }
            // The all-zero leading groups of the device Id are removed for display, so
            // 00000000-0000-0000-0000-a1b2c3d4e5f6 becomes a1b2c3d4e5f6 and Name reads "<device
            // name> - a1b2c3d4e5f6"; an Id without that prefix is kept whole.
            var item = new BleScanResultItem()
            {
                Id = e.Device.Id.ToString().Replace("00000000-0000-0000-0000-", ""),
                Name = $"{e.Device.Name} - {e.Device.Id.ToString().Replace("00000000-0000-0000-0000-", "")}",
                Checked = false,
                Device = e.Device
            };
            scanItems.Add(item);
        }

        private async Task ItemSelected(BleScanResultItem item)
        {
            var bluetoothLEAdapter = CrossBluetoothLE.Current.Adapter;
            // Busy with a scan still running means only the scan holds the busy state, so the scan
            // is stopped and the write goes ahead; busy without a scan means a connect or write is
            // already in progress.
            if (IsBusy && bluetoothLEAdapter.IsScanning)
            {
                await bluetoothLEAdapter.StopScanningForDevicesAsync();
            }
            else if (IsBusy && !bluetoothLEAdapter.IsScanning)
            {
                await ShowMessage("NO U", $"Writing in progress, please wait for this action to finish.", "OK");
                return;
            }
            try
            {

                // Returning here still runs the finally block, so it disconnects and clears
                // IsBusy, which also ends the busy state of a scan stopped above.
                if (selectedConfig == null)
                {
                    await ShowMessage("Select Config", "Please select a config to write", "OK");
                    return;
                }

                var selecteConfigItem = (BleConfig)selectedConfig;
                BusyText = "Connecting ...";
                IsBusy = true;
                var connectResult = await bleConnectionManager.Connect(item.Device);
                if (connectResult == ConnectResult.Success)
                {

                    BusyText = $"Writing config {selecteConfigItem.FileName} ...";
                    // The write is started without awaiting so the loop below can poll
                    // PercentageDone every 100 ms and show it, e.g. "Writing config a.cfg ...
                    // 40%".
                    var writeTask = bleConnectionManager.WriteConfig(selecteConfigItem);
                    while (!writeTask.IsCanceled && !writeTask.IsCompleted && !writeTask.IsFaulted)
                    {
                        BusyText = $"Writing config {selecteConfigItem.FileName} ... {bleConnectionManager.PercentageDone}%";
                        await Task.Delay(100);
                    }

                    // Reading Result of a faulted or canceled task throws, and that exception
                    // leaves through the finally block.
                    if (writeTask.Result == WriteResult.Success)
                    {
                        BusyText = "Done!";
                    }
                    else
                    {
                        BusyText = "Failed.";
                    }
                }
                else
                {
                    BusyText = "ERROR";
                }
                await bleConnectionManager.Disconnect();
                // Keeps "Done!", "Failed." or "ERROR" on screen for three seconds before IsBusy is
                // cleared.
                await Task.Delay(3000);
                IsBusy = false;
            }
            finally
            {
                // Runs on every exit, including early returns and exceptions, so the device is
                // disconnected and IsBusy is cleared whatever happened.
                await bleConnectionManager.Disconnect();
                IsBusy = false;

            }
        }

        private async Task ShowMessage(string title, string message, string buttonText)
        {
            // The alert is shown on the main thread, whichever thread calls this.
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await Application.Current.MainPage.DisplayAlert(title, message, buttonText);
            });
        }

    }
    /// <summary>
    /// One row of the scan list. Device keeps the plugin device so ItemSelected can connect to it,
    /// and Checked is always false when a row is created here.
    /// </summary>
    public class BleScanResultItem
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool Checked { get; set; }

        public Plugin.BLE.Abstractions.Contracts.IDevice Device { get; set; }
    }
}
