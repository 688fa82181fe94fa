// Stand-in for the Rg.Plugins.Popup package (Rg.Plugins.Popup.Interfaces.Animations.IPopupAnimation), which no feed here serves.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Interfaces.Animations
{
    /// <summary>
    /// Moves a popup's content in when it is pushed and out when it is popped.
    /// </summary>
    public interface IPopupAnimation
    {
        void Preparing(View content, PopupPage page);

        void Disposing(View content, PopupPage page);

        Task Appearing(View content, PopupPage page);

        Task Disappearing(View content, PopupPage page);
    }
}
