/*
 * Shows a popup that slides its image and label into place on appearing, then enlarges them while
 * fading the container out on disappearing.
 */
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogoutConfirmView : PopupPage
    {
        public LogoutConfirmView()
        {
            InitializeComponent();

            Opacity = 1;
            container.BackgroundColor = Color.White;
            // Starts the label 50 units low so OnAppearing's translate slides it up.
            Label.TranslationY = 50;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // These animations run together and are not awaited, so OnAppearing returns at once.
            Task.WhenAll(Image.ScaleTo(1),
                Image.TranslateTo(0, 0),
                Label.TranslateTo(0, 0));
        }

        protected override void OnDisappearing()
        {
            Task.WhenAll(Image.ScaleTo(3),
                Label.ScaleTo(3),
                container.FadeTo(0));
            
            base.OnDisappearing();
        }
    }
}
