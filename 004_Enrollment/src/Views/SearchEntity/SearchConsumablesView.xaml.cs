using DorvoRix.Views.Base;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.SearchEntity
{
    /// <summary>
    /// Search consumables by name and category.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchConsumablesView : HomeButtonContentPage
    {
        public SearchConsumablesView()
        {
            InitializeComponent();
        }
    }
}
