/*
 * A Xamarin.Forms popup that gives its view model a confirmation callback and passes its appearing
 * and disappearing events on to that view model.
 */
using System;
using DorvoRix.Interfaces;
using DorvoRix.Views.PopUps;
using DorvoRix.BralaVo.Contracts;
using Time.ViewModels.Popups;
using Xamarin.Forms.Xaml;

namespace Time.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SuggestedMomentsView : DorvoRix.Views.PopUps.PreferedOrientationPopup
    {
        public SuggestedMomentsView(Action<UnitMomentMo, bool> onConfirm)
        {
            InitializeComponent();

            // The callback takes a UnitMomentMo and a bool.
            BindingContext = new SuggestedMomentsViewModel(onConfirm);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Any other BindingContext skips the call without error.
            if (BindingContext is IPageAppearing vm)
            {
                vm.OnAppearing();
            }
        }

        protected override void OnDisappearing()
        {
            // The view model hears of disappearing before the base teardown, mirroring
            // OnAppearing, which runs the base first.
            if (BindingContext is IPageAppearing vm)
            {
                vm.OnDisappearing();
            }

            base.OnDisappearing();
        }
    }
}
