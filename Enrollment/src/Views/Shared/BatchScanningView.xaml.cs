using DorvoRix.Enums;
using DorvoRix.Models;
using DorvoRix.Views.Base;
using Enrollment.ViewModels.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Mobile;

namespace Enrollment.Views.Shared
{
    /// <summary>
    /// Scans SKU and consumable codes one after another for the stock correction.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BatchScanningView : HomeButtonContentPage
    {
        private readonly MobileBarcodeScanner scanner = new MobileBarcodeScanner();

        public BatchScanningView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// While the page shows, the camera reads one code after another and hands each to the
        /// view model.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            scanner.ScanContinuously(result => Device.BeginInvokeOnMainThread(() =>
                (BindingContext as BatchScanningViewModel)?.HandleScan(new ScanResult { Value = result.Text, Source = ScanSource.QR })));
        }

        protected override void OnDisappearing()
        {
            scanner.Cancel();
            base.OnDisappearing();
        }
    }
}
