using DorvoRix.Views.Base;
using Time.ViewModels.VehicleSection;
using Xamarin.Forms.Xaml;

namespace Time.Views.VehicleSection
{
    /// <summary>
    /// Choose who drives the vehicle, or that everyone on board is a passenger.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectDriverView : PreferredOrientationContentPage
    {
        public SelectDriverView()
        {
            InitializeComponent();
            BindingContext = new SelectDriverViewModel();
        }
    }
}
