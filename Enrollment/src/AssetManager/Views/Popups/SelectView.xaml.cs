/*
 * Popup page that sends both the hardware back button and taps outside the popup through the
 * XAML-defined CancelButton's command, running it only when it can execute.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AssetManager.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectView : PopupPage
    {
        public SelectView()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            if (CancelButton.Command.CanExecute(null))
            {
                CancelButton.Command.Execute(null);
            }

            // Returning true marks the back press as handled, so the command alone decides whether
            // the popup closes.
            return true;
        }

        protected override bool OnBackgroundClicked()
        {
            if (CancelButton.Command.CanExecute(null))
            {
                CancelButton.Command.Execute(null);
            }

            // Returning false stops the popup library from dismissing the page on its own.
            return false;
        }
    }
}
