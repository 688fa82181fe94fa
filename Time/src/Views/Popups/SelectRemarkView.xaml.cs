/*
 * Code-behind for a popup page that loads its compiled XAML layout and binds it to a view model
 * given the confirm callback.
 */
using Time.ViewModels.Popups;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectRemarkView : Rg.Plugins.Popup.Pages.PopupPage

    {
        
        public SelectRemarkView( System.Action<string> onConfirm)
        {
            InitializeComponent();
            // The page keeps no reference to onConfirm itself; only the new view model receives
            // it.
            BindingContext = new SelectRemarkViewModel(onConfirm);
        }
    }
}
