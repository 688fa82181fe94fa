/*
 * Acts as the code-behind of a compiled-XAML page on the shared CustomContentPage base; its
 * constructor only loads the markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DorvoRix.Models;
using Enrollment.ViewModels;
using Rg.Plugins.Popup.Pages;
using DorvoRix.Styles;

namespace Enrollment.Views.DetailsAsset
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetAssetBatteryView : DorvoRix.Views.Base.CustomContentPage
    {
        public SetAssetBatteryView()
        {
            InitializeComponent();
        }
    }
}
