/*
 * Page code-behind that loads its compiled XAML layout, then binds it to a new
 * SelectVehicleViewModel.
 */
using Time.ViewModels.VehicleSection;
using Time.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Views.VehicleSection
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class SelectVehicleView : ScanBaseView
  {
    public SelectVehicleView()
    {
      InitializeComponent();

      // Each page instance creates its own view model, so no state is shared between pages.
      BindingContext = new SelectVehicleViewModel();
    }
  }
}
