/*
 * Screen for entering a commissioning code. It builds its own view model and forwards appearing
 * and disappearing to it when that view model implements IPageAppearing. It rearranges the two
 * continue buttons when the orientation changes: stacked vertically in portrait and side by side
 * in landscape. It also adjusts the logo's top margin for each orientation.
 */
using DorvoRix.Interfaces;
using DorvoRix.Views.Base;
using Time.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommisioningCodeView : PreferredOrientationContentPage
    {
        public CommisioningCodeView()
        {
            InitializeComponent();
            // Each page instance gets a fresh view model, so no state carries over from an earlier
            // visit.
            BindingContext = new ViewModels.CommisioningCodeViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (BindingContext is IPageAppearing viewmodel)
            {
                viewmodel.OnAppearing();
            }
        }
        protected override void OnDisappearing()
        {
            // On disappearing, the view model is notified before the base handler runs. This is
            // the reverse of the order used on appearing.
            if (BindingContext is IPageAppearing viewmodel)
            {
                viewmodel.OnDisappearing();
            }
            base.OnDisappearing();
        }

        protected override void SetupPortraitLayout()
        {
            base.SetupPortraitLayout();
            if (GridButtons != null)
            {
                // Existing definitions are cleared first so repeated orientation switches don't
                // pile up rows or columns. In portrait there is one full-width column with two
                // auto rows, and the no-code button sits on top.
                GridButtons.ColumnDefinitions.Clear();
                GridButtons.RowDefinitions.Clear();
                GridButtons.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                GridButtons.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                GridButtons.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                Grid.SetColumn(ButtonContinueNoCode, 0);
                Grid.SetRow(ButtonContinueNoCode, 0);
                Grid.SetColumn(ButtonContinueCode, 0);
                Grid.SetRow(ButtonContinueCode, 1);
            }
            if (SLLogo != null)
            {
                SLLogo.Margin = new Thickness(0, 50, 0, 0);
            }
        }

        protected override void SetupLandscapeLayout()
        {
            base.SetupLandscapeLayout();
            if (GridButtons != null)
            {
                GridButtons.ColumnDefinitions.Clear();
                GridButtons.RowDefinitions.Clear();
                // Two half-star columns share the width equally in one auto row, with the no-code
                // button on the left.
                GridButtons.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.5, GridUnitType.Star) });
                GridButtons.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.5, GridUnitType.Star) });
                GridButtons.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                Grid.SetColumn(ButtonContinueNoCode, 0);
                Grid.SetRow(ButtonContinueNoCode, 0);
                Grid.SetColumn(ButtonContinueCode, 1);
                Grid.SetRow(ButtonContinueCode, 0);
            }
            if (SLLogo != null)
            {
                // Landscape drops the 50-unit top margin that portrait gives the logo.
                SLLogo.Margin = new Thickness(0, 0, 0, 0);
            }
        }
    }
}
