/*
 * Code-behind for a compiled XAML page derived from ScanBaseView that builds its layout and binds
 * it to a search view model.
 */
using DorvoRix.Behaviors;
using DorvoRix.Interfaces;
using Time.Services;
using Time.ViewModels.PersonSection;
using Time.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Views.PersonSection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPersonView : ScanBaseView
    {
        public SearchPersonView()
        {
            InitializeComponent();
            // Every page instance creates its own new view model, so search state is not shared
            // between pages.
            BindingContext = new SearchPersonViewModel();
        }
    }
}
