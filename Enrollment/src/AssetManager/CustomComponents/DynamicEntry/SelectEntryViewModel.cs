/*
 * Opens a selection popup with cloned copies of Items and, once the popup reports back through
 * MessagingCenter on "SelectPopUpClosed", replaces Items with clones of the returned list. The
 * subscription is renewed before each open and removed on the first message or when the page is
 * popped. A null message leaves Items as they were.
 */
using Enrollment.Models;
using MvvmHelpers;
using DorvoRix.Interfaces;
using DorvoRix.Services.Navigation;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace AssetManager.CustomComponents.DynamicEntry
{
    public class SelectEntryViewModel:BaseViewModel, IPagePopped
    {
        private readonly INavigationService navigationService;

        public ICommand ShowPopUpCommand => new Command(async () => await ShowPopUp());

        public ICollection<MultiSelectItem> items;
        public ICollection<MultiSelectItem> Items
        { 
            get => items;
            set => SetProperty(ref items, value);
        }

        public SelectEntryViewModel(INavigationService navigationService)
        {
            this.navigationService = navigationService;
        }

        private async Task ShowPopUp()
        {
            // Drop any earlier subscription first so that repeated taps do not stack duplicate
            // handlers on this instance.
            MessagingCenter.Unsubscribe<ViewModels.Popups.SelectViewModel, ICollection<MultiSelectItem>>(this, "SelectPopUpClosed");
            MessagingCenter.Subscribe<ViewModels.Popups.SelectViewModel, ICollection<MultiSelectItem>>(this, "SelectPopUpClosed",
                (sender, updatedItems) =>
                {
                    // The handler is one-shot: it unsubscribes itself as soon as one close message
                    // arrives.
                    MessagingCenter.Unsubscribe<ViewModels.Popups.SelectViewModel, ICollection<MultiSelectItem>>(this, "SelectPopUpClosed");
                    // The popup's cancel path sends null, so the current Items are kept.
                    if (updatedItems != null)
                    {
                        this.Items = 
                            updatedItems.Select(item => (MultiSelectItem) item.Clone())
                            .ToList();
                    }
                });

                // The popup gets clones, so checks changed there do not touch Items unless
                // confirmed. Items must be set before this runs, because Select on a null
                // collection throws.
                await navigationService.ShowPopupAsync<ViewModels.Popups.SelectViewModel>(
                    Items.Select(item => (MultiSelectItem)item.Clone())
                    .ToList());
        }

        public void OnPopped()
        {
            // This clears a pending handler if the page leaves while the popup is still open.
            MessagingCenter.Unsubscribe<ViewModels.Popups.SelectViewModel, ICollection<MultiSelectItem>>(this, "SelectPopUpClosed");
        }
    }
}
