/*
 * Popup page whose image and label slide into place when it appears, then enlarge while the
 * container fades out when it disappears.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateTransferView : Rg.Plugins.Popup.Pages.PopupPage
    {
        public CreateTransferView()
        {
            InitializeComponent();

            Opacity = 1;
            container.BackgroundColor = Color.White;
            // Offsets the label 50 units down so OnAppearing can slide it up.
            Label.TranslationY = 50;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            Task.WhenAll(
                Image.ScaleTo(1, 250),
                Image.TranslateTo(0, 00, 250),
                Label.TranslateTo(0, 00, 250));
        }

        protected override void OnDisappearing()
        {
            // Animations run in parallel and are not awaited, so base.OnDisappearing runs before
            // they finish.
            Task.WhenAll(Image.ScaleTo(3, 250),
                Label.ScaleTo(3, 250),
                container.FadeTo(0, 250));

            base.OnDisappearing();
        }
    }
}
