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

        /// <summary>
        /// The tapped linked user becomes the only selected one; ContinueCommand signs in as that user.
        /// </summary>
        private void OnUserTapped(object sender, ItemTappedEventArgs e)
        {
            foreach (var user in Options.Users)
            {
                user.IsSelected = user == e.Item;
            }
        }
    }
}
