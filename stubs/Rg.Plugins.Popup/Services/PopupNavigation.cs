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
        public static IPopupNavigation Instance { get; } = new OpenPopups();
    }

    /// <summary>
    /// The open popups, oldest first. An opened popup hangs under the application, so the app's
    /// resources reach it, and appears; a closed one disappears and is let go. Nothing is drawn
    /// here, so animate changes nothing.
    /// </summary>
    internal class OpenPopups : IPopupNavigation
    {
        readonly List<PopupPage> open = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => open.ToList();

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (open.Contains(page))
            {
                throw new InvalidOperationException("This popup is open already.");
            }

            open.Add(page);
            page.Parent = Application.Current;
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            if (open.Count == 0)
            {
                throw new InvalidOperationException("No popup is open.");
            }

            return RemovePageAsync(open[open.Count - 1]);
        }

        public async Task PopAllAsync(bool animate = true)
        {
            while (open.Count > 0)
            {
                await PopAsync();
            }
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (!open.Remove(page))
            {
                throw new InvalidOperationException("This popup is not open.");
            }

            page.SendDisappearing();
            page.Parent = null;
            return Task.CompletedTask;
        }
    }
}
