/*
 * Code-behind for a compiled XAML page deriving from CustomContentPage; it only loads its markup.
 */
using Enrollment.ViewModels.DetailsConsumable;
using DorvoRix.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.DetailsConsumable
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetConsumablesAtLocationView : CustomContentPage
    {
        public SetConsumablesAtLocationView()
        {
            // Builds the page's elements from its XAML markup.
            InitializeComponent();
        }
    }
}
