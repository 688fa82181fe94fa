/*
 * Xamarin.Forms page that creates its own SetStatusViewModel as binding context and forwards
 * appearing and disappearing events to it, but only while that context implements IPageAppearing.
 */
using Time.ViewModels.StatusSelection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DorvoRix.Interfaces;

namespace Time.Views.StatusSelection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetStatusView : ContentPage
    {
        public SetStatusView()
        {
            InitializeComponent();
            BindingContext = new SetStatusViewModel();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The type test runs on each call, so a BindingContext replaced later is the one
            // notified.
            if (BindingContext is IPageAppearing page)
            {
                page.OnAppearing();
            }
        }
        protected override void OnDisappearing()
        {
            // Mirrors OnAppearing: the view model is notified before base teardown, just as base
            // setup runs before it on appearing.
            if (BindingContext is IPageAppearing page)
            {
                page.OnDisappearing();
            }
            base.OnDisappearing();
        }
    }
}
