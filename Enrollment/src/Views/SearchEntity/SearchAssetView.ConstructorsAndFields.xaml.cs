using Enrollment.ViewModels.SearchEntity;
using DorvoRix.ViewModels.Base;
using DorvoRix.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.SearchEntity
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchAssetView : HomeButtonContentPage
    {
        private SearchAssetView SearchAssetContentPage;

        private ListView SearchResults;

        public SearchAssetView(MvvmHelpers.BaseViewModel vm)
        {
            InitializeComponent();
            // Set after InitializeComponent so the XAML bindings resolve against the passed view
            // model.
            BindingContext = vm;
        }

        /// <summary>
        /// Leaves BindingContext unset, so bindings stay empty until one is assigned.
        /// </summary>
        public SearchAssetView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The view model loads its first list when the page first appears.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as SearchAssetViewModel)?.OnAppearing();
        }

        /// <summary>
        /// Loads one row of the result list: the cell the page's LoadDataTemplate makes.
        /// </summary>
        private sealed class SearchResultItemTemplate
        {
            internal object[] parentValues;

            internal SearchAssetView root;

            internal object LoadDataTemplate()
            {
                return root.LoadDataTemplate().CreateContent();
            }
        }
    }
}
