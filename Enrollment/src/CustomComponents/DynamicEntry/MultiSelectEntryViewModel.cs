/*
 * Keeps the item collection for a multi-select entry and edits it through a popup. Showing the
 * popup subscribes to the "MultiSelectPopUpClosed" message, then opens the popup with clones of
 * Items. The message handler unsubscribes and replaces Items with clones of the returned items. A
 * null payload leaves Items unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Enrollment.Models;
using Enrollment.ViewModels.Popups;
using MvvmHelpers;
using DorvoRix.Interfaces;
using DorvoRix.Services.Navigation;
using Xamarin.Forms;

namespace Enrollment.CustomComponents.DynamicEntry
{
    public class MultiSelectEntryViewModel: BaseViewModel, IPagePopped
    {
        private readonly INavigationService navigationService;
        public ICollection<MultiSelectItem> items;

        public ICommand ShowPopUpCommand => new Command(async () => await ShowPopUp());

        public ICollection<MultiSelectItem> Items
        {
            get { return items; }
            set { SetProperty(ref items, value); }
        }

        public MultiSelectEntryViewModel(INavigationService navigationService) 
        {
            this.navigationService = navigationService;
        }

        private async Task ShowPopUp()
        {
            // Dropping any earlier subscription first keeps repeated taps from registering the
            // handler twice.
            MessagingCenter.Unsubscribe<MultiSelectViewModel, ICollection<MultiSelectItem>>(this, "MultiSelectPopUpClosed");
            MessagingCenter.Subscribe<MultiSelectViewModel, ICollection<MultiSelectItem>>(this, "MultiSelectPopUpClosed", (sender, updatedItems) => {
                MessagingCenter.Unsubscribe<MultiSelectViewModel, ICollection<MultiSelectItem>>(this,
                    "MultiSelectPopUpClosed");
                if (updatedItems == null)
                {
                    return;
                }
                // Cloning here and when opening keeps popup edits apart from Items until the
                // message delivers them.
                Items = updatedItems.Select(item => (MultiSelectItem)item.Clone()).ToList();
            });
            // Items must be non-null here, or Select throws.
            await navigationService.ShowPopupAsync<MultiSelectViewModel>(Items
                .Select(item => (MultiSelectItem) item.Clone()).ToList());
        }

        public void OnPopped()
        {
            // Leaving the page drops a subscription whose message never arrived.
            MessagingCenter.Unsubscribe<MultiSelectViewModel, ICollection<MultiSelectItem>>(this, "MultiSelectPopUpClosed");
        }
    }
}
