using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorvoRix.Views.PopUps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TakePictureView : PopupPage
    {
        public TakePictureView()
        {
            // Must run before Container is touched, since the named Grid is only assigned here;
            // the XAML also binds to the shared Locator view model.
            InitializeComponent();

            // Here, we have to deal with background opacity animation
            Opacity = 1;
            // So, it won't have no colors by default
            Container.BackgroundColor = Color.FromRgba(.85, .85, .85, .90);
        }

        protected override void OnAppearing()
        {
            // Executing the parent custom code
            base.OnAppearing();

            #region Animation

            Task.WhenAll();

            #endregion

        }

        protected override void OnDisappearing()
        {
            #region Animation

            // The fade is not awaited, so base.OnDisappearing runs at once and the 250 ms fade
            // overlaps the 250 ms ScaleAnimation exit.
            Task.WhenAll(
                // Outgoing magic
                Container.FadeTo(0, 250)
            );

            #endregion

            // Executing the parent custom code
            base.OnDisappearing();
        }
    }
}
