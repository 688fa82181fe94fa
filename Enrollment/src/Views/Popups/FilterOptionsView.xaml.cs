/*
 * Popup page that builds its compiled XAML layout, then shows fully opaque with a white container.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterOptionsView : PopupPage
    {
        public FilterOptionsView()
        {
            InitializeComponent();
            Opacity = 1;
            container.BackgroundColor = Color.White;
        }
    }
}
