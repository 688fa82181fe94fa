using DorvoRix.Views.Base;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.Shared
{
    /// <summary>
    /// Search a unit, person or fence for an entity custom field.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchEntityView : HomeButtonContentPage
    {
        public SearchEntityView()
        {
            InitializeComponent();
        }
    }
}
