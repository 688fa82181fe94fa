/*
 * Code-behind for a popup page whose layout comes entirely from its compiled XAML.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RetryTaskView : PopupPage
    {
        public RetryTaskView()
        {
            // Builds the controls declared in the XAML; without it the popup would be empty.
            InitializeComponent();
        }
    }
}
