// Stand-in for the Rg.Plugins.Popup package (Rg.Plugins.Popup.Popup), which no feed here serves. On a phone the
// platform part of the plugin passes the back button and taps around the top popup to it; here the phone
// stand-in (stubs/PhoneHost) calls these two methods instead.
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        /// <summary>
        /// The back button, offered to the top popup first. Returns false when no popup is open
        /// (the page navigation handles it then); otherwise the popup closes unless its
        /// OnBackButtonPressed returns true.
        /// </summary>
        public static async Task<bool> SendBackPressedAsync()
        {
            var stack = PopupNavigation.Instance.PopupStack;
            if (stack.Count == 0)
            {
                return false;
            }

            var page = stack[stack.Count - 1];
            if (!page.SendBackButtonPressed() && PopupNavigation.Instance.PopupStack.Contains(page))
            {
                await PopupNavigation.Instance.RemovePageAsync(page);
            }

            return true;
        }

        /// <summary>
        /// A tap on the background around the top popup. Returns false when no popup is open;
        /// otherwise the popup closes when its OnBackgroundClicked returns true (by default
        /// CloseWhenBackgroundIsClicked).
        /// </summary>
        public static async Task<bool> SendBackgroundClickAsync()
        {
            var stack = PopupNavigation.Instance.PopupStack;
            if (stack.Count == 0)
            {
                return false;
            }

            var page = stack[stack.Count - 1];
            if (page.SendBackgroundClick() && PopupNavigation.Instance.PopupStack.Contains(page))
            {
                await PopupNavigation.Instance.RemovePageAsync(page);
            }

            return true;
        }
    }
}
