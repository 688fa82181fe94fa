/*
 * Forwards page appearing and disappearing to a binding context that implements IPageAppearing;
 * the context hears of appearing after base handling and of disappearing before it.
 */
using DorvoRix.Interfaces;
using DorvoRix.Views.Base;

namespace Time.Views.Base
{
    public class ScanBaseView : PreferredOrientationContentPage
    {
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (BindingContext is IPageAppearing v)
                v.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            if (BindingContext is IPageAppearing v)
                v.OnDisappearing();
            base.OnDisappearing();
        }
    }
}
