/*
 * Page code-behind that builds its XAML and attaches a new LeaveVehicleViewModel as binding
 * context. Its lifecycle overrides pass appearing and disappearing on to that view model when it
 * implements IPageAppearing. Its orientation overrides show or hide TopBox and change the list
 * padding.
 */
using DorvoRix.Interfaces;
using DorvoRix.Views.Base;
using Time.ViewModels.VehicleSection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Views.VehicleSection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeaveVehicleView : PreferredOrientationContentPage
    {
        public LeaveVehicleView()
        {
            InitializeComponent();
            this.BindingContext = new LeaveVehicleViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The view model is notified after the base handler here, but before it in
            // OnDisappearing.
            if (BindingContext is IPageAppearing vmAppearing)
            {
                vmAppearing.OnAppearing();
            }
        }

        protected override void OnDisappearing()
        {
            if (BindingContext is IPageAppearing vmDisappearing)
            {
                vmDisappearing.OnDisappearing();
            }
            base.OnDisappearing();
        }

        #region Layout Setup

        protected override void SetupPortraitLayout()
        {
            base.SetupPortraitLayout();

            // The null checks let this run even if the named elements are not yet assigned.
            if (TopBox != null)
            {
                TopBox.IsVisible = true;
            }
            if (SL_ListAndButtons != null)
            {
                SL_ListAndButtons.Padding = new Thickness(15);
            }
        }

        protected override void SetupLandscapeLayout()
        {
            base.SetupLandscapeLayout();
            if (TopBox != null)
            {
                TopBox.IsVisible = false;
            }
            if (SL_ListAndButtons != null)
            {
                // With TopBox hidden, the top padding is 0, keeping 15 on left, right and bottom.
                SL_ListAndButtons.Padding = new Thickness(15, 0, 15, 15);
            }
        }

        #endregion
    }
}
