/*
 * Animates a popup: its label slides up into place when shown, and on hiding the label grows
 * threefold while the container fades out, each over 250 ms.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnvironmentView
    {
        public EnvironmentView()
        {
            InitializeComponent();
            Opacity = 1;
            container.BackgroundColor = Color.White;
            // Starts 50 units low so OnAppearing slides the label up to its layout position.
            Label.TranslationY = 50;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Task.WhenAll(
                Label.TranslateTo(0, 0, 250)
            );
        }

        protected override void OnDisappearing()
        {
            // Not awaited, so base.OnDisappearing runs while both animations are still playing.
            Task.WhenAll(
                Label.ScaleTo(3, 250),
                container.FadeTo(0, 250)
            );
            base.OnDisappearing();
        }
    }
}
