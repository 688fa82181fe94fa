using DorvoRix.Views.Base;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.Shared
{
    /// <summary>
    /// Scans SKU and consumable codes one after another for the stock correction.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BatchScanningView : HomeButtonContentPage
    {
        public BatchScanningView()
        {
            InitializeComponent();
        }
    }
}
