using DorvoRix.Views.Base;
using Xamarin.Forms.Xaml;

namespace Enrollment.Views.SearchEntity
{
    /// <summary>
    /// Look a tag up by typing its code.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchAssetManualView : CustomContentPage
    {
        public SearchAssetManualView()
        {
            InitializeComponent();
        }
    }
}
