using DorvoRix.Views.Base;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.Shared
{
    /// <summary>
    /// The tags found nearby over Bluetooth; choosing one opens its details.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BLESearchView : HomeButtonContentPage
    {
        public BLESearchView()
        {
            InitializeComponent();
        }
    }
}
