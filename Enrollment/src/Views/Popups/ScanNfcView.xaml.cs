/*
 * Popup page that animates its image and label into place when shown, and when hidden scales both
 * threefold while fading the container out, each over 250 ms.
 */
using Rg.Plugins.Popup.Pages;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.Popups {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScanNfcView : PopupPage {
        public ScanNfcView() {
            InitializeComponent();

            Opacity = 1.0d;
            container.BackgroundColor = Color.White;
            // Starts the label 50 units low so OnAppearing can slide it up to its layout position.
            Label.TranslationY = 50d;
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            // The combined task is not awaited, so the three animations start together and the
            // method returns at once.
            Task.WhenAll(new List<Task<bool>>{
                Image.ScaleTo(1.0d, 250),
                Image.TranslateTo(0, 0, 250),
                Label.TranslateTo(0, 0, 250)
            });
        }

        protected override void OnDisappearing() {
            Task.WhenAll(new List<Task<bool>>{
                Image.ScaleTo(3.0d, 250),
                Label.ScaleTo(3.0d, 250),
                container.FadeTo(0, 250)
            });

            base.OnDisappearing();
        }
    }
}
