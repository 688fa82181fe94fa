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

        /// <summary>
        /// The view model loads its first list when the page first appears.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as Enrollment.ViewModels.SearchEntity.SearchConsumablesViewModel)?.OnAppearing();
        }
    }
}
