using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Contracts;
using Eco.ViewModels.Popups;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DorvoRix.BralaVo.Contracts;

namespace Eco.Views.Popups
{
    public partial class MoreInfoPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
    }
}
