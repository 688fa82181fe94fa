/*
 * Popup page that eases its image to natural size and position when shown, then zooms the image
 * threefold while fading the white container out when hidden.
 */
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;

namespace Enrollment.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CloserLocationPopupView : PopupPage
    {
        public CloserLocationPopupView()
        {
            InitializeComponent();
            Opacity = 1;
            container.BackgroundColor = Color.White;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Both animations run together for 250 ms; the call returns without waiting.
            Task.WhenAll(Image.ScaleTo(1, 250), Image.TranslateTo(0, 0, 250));
        }

        protected override void OnDisappearing()
        {
            // Base teardown starts while these animations still run.
            Task.WhenAll(Image.ScaleTo(3, 250), container.FadeTo(0, 250));
            base.OnDisappearing();
        }
    }
}
