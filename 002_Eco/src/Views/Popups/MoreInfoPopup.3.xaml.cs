using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Contracts;
using Eco.ViewModels.Popups;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Eco.Behavior.Interfaces;
using DorvoRix.BralaVo.Contracts;
using Eco.ViewModels.Base;

namespace Eco.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoreInfoPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
    }
}
