/*
 * A Xamarin.Forms page that builds its view model from the page's Navigation and forwards appear
 * and disappear events to whatever binding context implements IPageAppearing.
 */
using DorvoRix.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Eco.ViewModels;

namespace Eco.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonDayView : ContentPage {
        public PersonDayView() {
            InitializeComponent();
            PersonDayViewModel viewModel = new PersonDayViewModel(Navigation);
            BindingContext = viewModel;
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            // If BindingContext is replaced with an object lacking IPageAppearing, the event is
            // skipped silently.
            if(BindingContext is IPageAppearing viewModel)
            {
                viewModel.OnAppearing();
            }
        }

        protected override void OnDisappearing() {
            if(BindingContext is IPageAppearing viewModel)
            {
                viewModel.OnDisappearing();
            }
            // Base runs last here but first in OnAppearing, so the view model's hooks run inside
            // the base calls.
            base.OnDisappearing();
        }
    }
}
