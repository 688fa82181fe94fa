/*
 * Code-behind for a compiled XAML page based on CustomContentPage; it only loads its markup.
 */
using DorvoRix.ViewModels;
using DorvoRix.ViewModels.Base;
using DorvoRix.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorvoRix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ACRScannerView : CustomContentPage
    {
        public ACRScannerView()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
