/*
 * Forwards the page's appearing and disappearing events to its binding context when that is a
 * ScanBaseViewModel.
 */
using DorvoRix.ViewModels.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.LocationSearch
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocationSearchView : ContentPage
    {
        public LocationSearchView()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A null or any other binding context is skipped silently.
            if (BindingContext is ScanBaseViewModel bc)
                bc.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            // Runs before the base call, the mirror of OnAppearing, where the base runs first.
            if (BindingContext is ScanBaseViewModel bc)
                bc.OnDisappearing();
            base.OnDisappearing();
        }

    }
}
