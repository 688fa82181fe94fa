// Stand-in for the Rg.Plugins.Popup package (Rg.Plugins.Popup.Services.PopupNavigation), which no feed here serves.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        static readonly Lazy<IPopupNavigation> instance = new Lazy<IPopupNavigation>(() => new PopupNavigationImpl());

        public static IPopupNavigation Instance => instance.Value;
    }

    /// <summary>
    /// Keeps the popups in push order. A pushed popup gets the application as parent (so the
    /// app's resources reach it) and appears; a removed one disappears and is detached.
    /// </summary>
    internal class PopupNavigationImpl : IPopupNavigation
    {
        readonly List<PopupPage> popupStack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => popupStack.ToList();

        public async Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }

            if (popupStack.Contains(page))
            {
                throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before pushing it again.");
            }

            var animation = animate ? page.Animation : null;
            animation?.Preparing(page.Content, page);

            popupStack.Add(page);
            page.Parent = Application.Current;
            page.SendAppearing();

            if (animation != null)
            {
                await animation.Appearing(page.Content, page);
            }
        }

        public Task PopAsync(bool animate = true)
        {
            if (popupStack.Count == 0)
            {
                throw new IndexOutOfRangeException("No page in PopupStack");
            }

            return RemovePageAsync(popupStack[popupStack.Count - 1], animate);
        }

        public async Task PopAllAsync(bool animate = true)
        {
            while (popupStack.Count > 0)
            {
                await RemovePageAsync(popupStack[popupStack.Count - 1], animate);
            }
        }

        public async Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }

            if (!popupStack.Contains(page))
            {
                throw new InvalidOperationException("The page has not been pushed yet or has been removed already.");
            }

            var animation = animate ? page.Animation : null;
            if (animation != null)
            {
                await animation.Disappearing(page.Content, page);
            }

            popupStack.Remove(page);
            page.SendDisappearing();
            animation?.Disposing(page.Content, page);
            page.Parent = null;
        }
    }
}
