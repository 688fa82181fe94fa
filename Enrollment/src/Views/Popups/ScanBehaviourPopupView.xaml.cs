/*
 * Animates a popup page: the constructor sets the label's starting offset, appearing runs the
 * image and label into place together over 250 ms, and disappearing scales both threefold while
 * fading the container out.
 */
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScanBehaviourPopupView : PopupPage
    {
        public ScanBehaviourPopupView()
        {
            InitializeComponent();

            this.Opacity = 1;
            container.BackgroundColor = Color.White;
            // Starts the label 50 units below its layout position so OnAppearing can slide it up
            // to zero.
            Label.TranslationY = 50;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            Task.WhenAll(
                Image.ScaleTo(1, 250),
                Image.TranslateTo(0, 0, 250),
                Label.TranslateTo(0, 0, 250));
        }

        protected override void OnDisappearing()
        {
            // The three animations start together and are not awaited, so base.OnDisappearing runs
            // straight after they begin.
            Task.WhenAll(Image.ScaleTo(3, 250),
                Label.ScaleTo(3, 250),
                container.FadeTo(0, 250));

            base.OnDisappearing();
        }
    }
}
