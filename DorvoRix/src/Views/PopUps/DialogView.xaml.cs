/*
 * Code-behind for a popup page that animates its image in on appearing, zooms and fades it out on
 * disappearing, and forwards both events to the DialogViewModel bound to DialogPopUp.
 */
using Rg.Plugins.Popup.Pages;
using System.Threading.Tasks;
using DorvoRix.ViewModels.PopUps;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace DorvoRix.Views.PopUps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DialogView : PopupPage
    {
       
        public DialogView()
        {
            InitializeComponent();
            Opacity = 1;
            container.BackgroundColor = Color.FromRgba(0.85, 0.85, 0.85, 0.9);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Scale and translate run together over 250 ms; the task is not awaited, so the
            // view-model call starts while they play.
            Task.WhenAll(Image.ScaleTo(1, 250), Image.TranslateTo(0, 0, 250));
            ((DialogViewModel)DialogPopUp.BindingContext).OnAppearing();
        }
        protected override void OnDisappearing()
        {
            // Zooming the image to three times its size while fading the container gives the exit
            // effect; neither is awaited before the base call.
            Task.WhenAll(Image.ScaleTo(3, 250), container.FadeTo(0, 250));
            base.OnDisappearing();
            ((DialogViewModel)DialogPopUp.BindingContext).OnDisappearing();
        }
    }
}
