/*
 * Shows one TemplateCheckin in a popup page whose compiled XAML binds to a CheckinDetailsViewModel
 * built from that item.
 */
using Time.ViewModels.Popups;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckinDetailsView : Rg.Plugins.Popup.Pages.PopupPage
    {
        public CheckinDetailsView(Time.Models.TemplateCheckin item)
        {
            InitializeComponent();

            // The page's XAML bindings read from this view model, which is built from the passed
            // item.
            BindingContext = new CheckinDetailsViewModel(item);
        }
    }
}
