/*
 * Defines a popup page whose layout is loaded from its XAML markup.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Eco.Views.Popups
{
    public partial class MoreInfoPopup : PopupPage
    {
        public MoreInfoPopup()
        {
            // Loads the XAML layout, so named elements exist only after this call.
            InitializeComponent();
        }

    }
}
