/*
 * Page that creates its own CheckinListViewModel as binding context, passes appear and disappear
 * events to that view model when it implements IPageAppearing, and shows the spacer box only in
 * portrait layout.
 */
using Xamarin.Forms.Xaml;
using DorvoRix.Views.Base;
using Time.ViewModels.PersonSection;
using DorvoRix.Interfaces;

namespace Time.Views.PersonSection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckinListView : PreferredOrientationContentPage
    {

        public CheckinListView()
        {
            InitializeComponent();
            this.BindingContext = new CheckinListViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The as-cast gives null when the view model does not implement IPageAppearing, so the
            // null-conditional call then does nothing.
            var acceptsAppearing = BindingContext as IPageAppearing;
            acceptsAppearing?.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            // The view model is notified before base.OnDisappearing, the reverse of the appearing
            // order.
            var acceptsAppearing = BindingContext as IPageAppearing;
            acceptsAppearing?.OnDisappearing();
            base.OnDisappearing();
        }

        protected override void SetupPortraitLayout()
        {
            base.SetupPortraitLayout();
            // Skips the toggle while the XAML-generated SpacingBox field is still unassigned.
            if (SpacingBox != null)
            {
                SpacingBox.IsVisible = true;
            }
        }

        protected override void SetupLandscapeLayout()
        {
            base.SetupLandscapeLayout();
            if (SpacingBox != null)
            {
                SpacingBox.IsVisible = false;
            }
        }
    }
}
