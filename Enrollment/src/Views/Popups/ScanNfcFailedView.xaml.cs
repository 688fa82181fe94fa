/*
 * Animates a popup: the constructor sets the starting look, appearing slides the label up and
 * settles the image over 250 ms, and disappearing enlarges the image and label threefold while
 * fading the container.
 */
using System.Threading.Tasks;
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Animations;
using DorvoRix.Styles.Elements;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Enrollment.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScanNfcFailedView : Rg.Plugins.Popup.Pages.PopupPage
    {

        public ScanNfcFailedView()
        {
            InitializeComponent();

            Opacity = 1;
            container.BackgroundColor = Color.White;
            // Start 50 units lower so OnAppearing can slide the label up to 0.
            Label.TranslationY = 50;

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();


            // The result is discarded, so the three animations run together without awaiting.
            _ = Task.WhenAll(new[]
            {
                Image.ScaleTo(1, 250),
                Image.TranslateTo(0, 0, 250),
                Label.TranslateTo(0, 0, 250)
            });
        }

        protected override void OnDisappearing()
        {

            // These are not awaited, so this method returns without waiting for them to finish.
            _ = Task.WhenAll(new[]
            {
                Image.ScaleTo(3, 250),
                Label.ScaleTo(3, 250),
                container.FadeTo(0, 250),
            });
            base.OnDisappearing();
        }
    }
}
