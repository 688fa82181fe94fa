/*
 * Turns codes from four sources into ScanResult events for the screens built on this class. A
 * camera scan passes a permission check and the barcode service first, while a hardware scan is
 * handed straight on. The phone's NFC and the external reader reach their private handlers only
 * while subscribed in OnAppearing. A subclass that overrides OnAppearing or OnDisappearing must
 * call the base method, or tags stop arriving or keep arriving after the page has gone. Source
 * tells a camera scan (QR) from a hardware scan (BARCODE), while both NFC paths report NFC.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using DorvoRix.Enums;
using DorvoRix.Models;
using DorvoRix.Services.DevicePermission;
using DorvoRix.Services.Navigation;
using DorvoRix.Services.Resource;
using DorvoRix.Services.Scanning;
using DorvoRix.Services.Scanning.ACR;
using MvvmHelpers;
using Plugin.NFC;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorvoRix.ViewModels.Base
{
    /// <summary>
    /// Base of the screens that take a scanned code: the camera (BarcodeScanCommand) and the
    /// hardware scanner raise QRScanEventHandler, the phone's NFC and the external reader raise
    /// NFCScanEventHandler. NFC is listened to only between OnAppearing and OnDisappearing.
    /// </summary>
    public abstract class ScanBaseViewModel : BaseViewModel
    {
        protected readonly INavigationService navigationService;
        protected readonly IBarcodeScanService barcodeScanService;
        protected readonly IDevicePermissionService devicePermissionService;
        protected readonly IResourceService resourceService;
        protected readonly IExternalReaderService externalReaderService;

        public event EventHandler<ScanResult> QRScanEventHandler;
        public event EventHandler<ScanResult> NFCScanEventHandler;

        protected ScanBaseViewModel(INavigationService navigationService, IBarcodeScanService barcodeScanService,
            IDevicePermissionService devicePermissionService, IResourceService resourceService,
            IExternalReaderService externalReaderService)
        {
            this.navigationService = navigationService;
            this.barcodeScanService = barcodeScanService;
            this.devicePermissionService = devicePermissionService;
            this.resourceService = resourceService;
            this.externalReaderService = externalReaderService;
        }

        bool showTagDetected = true;
        public bool ShowTagDetected
        {
            get => showTagDetected;
            set => SetProperty(ref showTagDetected, value);
        }

        /// <summary>
        /// Each read of the property builds a new Command, whose action starts BarcodeScanAsync
        /// without the caller waiting for it.
        /// </summary>
        public ICommand BarcodeScanCommand => new Command(async () => await BarcodeScanAsync());

        /// <summary>
        /// Opens the camera scanner once the camera may be used; a cancelled scan raises nothing.
        /// </summary>
        protected async Task BarcodeScanAsync()
        {
            // Without camera permission the scan ends here and no event is raised.
            if (!await devicePermissionService.CheckPermissionGranted(new Permissions.Camera()))
            {
                return;
            }

            // A null result or empty text is treated as a cancelled scan, so nothing is raised.
            var result = await barcodeScanService.Scan();
            if (result != null && !string.IsNullOrEmpty(result.Text))
            {
                QRScanEventHandler?.Invoke(this, new ScanResult { Value = result.Text, Source = ScanSource.QR });
            }
        }

        /// <summary>
        /// A code typed by the hardware scanner (keyboard wedge or DataWedge).
        /// </summary>
        public void HardwareScan(string value)
        {
            // Unlike the camera path, the value is passed on unchecked, so null or empty text
            // reaches the handlers too.
            QRScanEventHandler?.Invoke(this, new ScanResult { Value = value, Source = ScanSource.BARCODE });
        }

        public void NfcStartListening()
        {
            // Listening starts only when NFC is supported, available and enabled; otherwise
            // nothing happens and no error is given.
            if (CrossNFC.IsSupported && CrossNFC.Current.IsAvailable && CrossNFC.Current.IsEnabled)
            {
                CrossNFC.Current.StartListening();
            }
        }

        public virtual void OnAppearing()
        {
            if (CrossNFC.IsSupported)
            {
                // Removing before adding keeps a single subscription when OnAppearing runs twice
                // without OnDisappearing in between; removing a handler that was never added does
                // nothing.
                CrossNFC.Current.OnMessageReceived -= OnNfcTagReceived;
                CrossNFC.Current.OnMessageReceived += OnNfcTagReceived;
                // Android listens while the page shows; iOS starts a session on request
                // (NfcStartListening).
                if (Device.RuntimePlatform != Device.iOS)
                {
                    NfcStartListening();
                }
            }

            // With no external reader service, only the phone's NFC feeds NFCScanEventHandler.
            if (externalReaderService != null)
            {
                externalReaderService.ReaderDetectedNFC -= OnExternalTagDetected;
                externalReaderService.ReaderDetectedNFC += OnExternalTagDetected;
            }
        }

        public virtual void OnDisappearing()
        {
            if (CrossNFC.IsSupported)
            {
                CrossNFC.Current.OnMessageReceived -= OnNfcTagReceived;
            }

            if (externalReaderService != null)
            {
                externalReaderService.ReaderDetectedNFC -= OnExternalTagDetected;
            }
        }

        private void OnNfcTagReceived(ITagInfo tagInfo)
        {
            // A null tagInfo still raises the event, with a null Value, so handlers must allow for
            // it.
            NFCScanEventHandler?.Invoke(this, new ScanResult { Value = tagInfo?.SerialNumber, Source = ScanSource.NFC });
        }

        private void OnExternalTagDetected(object sender, RalnonoExternalNfcTag tag)
        {
            // As with the phone's NFC, a null tag gives a null Value.
            NFCScanEventHandler?.Invoke(this, new ScanResult { Value = tag?.Uuid, Source = ScanSource.NFC });
        }
    }
}
