using Enrollment.ViewModels.SearchEntity;
using DorvoRix.ViewModels.Base;
using DorvoRix.Views.Base;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.SearchEntity
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchAssetView : HomeButtonContentPage
    {
        public SearchAssetView(ViewModelBase vm) : base(vm)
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
    }
}
