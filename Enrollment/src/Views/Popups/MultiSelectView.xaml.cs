/*
 * A popup page that sends both the hardware back button and taps outside the popup through the
 * cancel button's command, so every dismissal runs the same cancel logic.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiSelectView : PopupPage
    {
        public MultiSelectView ()
        {
            InitializeComponent ();
        }

        protected override bool OnBackButtonPressed()
        {
            if(CancelButton.Command.CanExecute(null))
                CancelButton.Command.Execute(null);

            return true;
        }

        protected override bool OnBackgroundClicked()
        {
            if (CancelButton.Command.CanExecute(null))
                CancelButton.Command.Execute(null);

            // Returning false keeps the popup library from closing the page on its own.
            return false;
        }
    }
}
