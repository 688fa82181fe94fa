/*
 * Code-behind for a page whose layout is declared in XAML and compiled ahead of time.
 */
using DorvoRix.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DorvoRix.CustomComponents;

namespace Enrollment.Views.DetailsAsset
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailsAssetInfoView : CustomContentPage
    {
        public DetailsAssetInfoView()
        {
            // Builds the elements declared in XAML; named controls stay null until this runs.
            InitializeComponent();
        }
    }
}
