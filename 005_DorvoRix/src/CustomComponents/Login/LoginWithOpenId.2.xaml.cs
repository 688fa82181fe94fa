using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorvoRix.CustomComponents.Login
{
    public partial class LoginWithOpenId : ContentView
    {
        /// <summary>
        /// Row visuals are driven by each item's IsSelected via XAML bindings.
        /// </summary>
        public LoginWithOpenId()
        {
            InitializeComponent();
        }
    }
}
