using DorvoRix.Views.Base;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views
{
    /// <summary>
    /// The home page after signing in: the user, the location, the licences and the ways to
    /// identify a tag.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainView : CustomContentPage
    {
        public MainView()
        {
            InitializeComponent();
        }
    }
}
