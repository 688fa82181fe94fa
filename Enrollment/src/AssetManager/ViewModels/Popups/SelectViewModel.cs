/*
 * Backs a single-choice popup. Items holds the full list passed in, and FilteredItems is the
 * bound, visible subset produced by search text. Confirm sends Items on "SelectPopUpClosed" and
 * Cancel sends null, and both then close the popups, leaving the opener's subscriber to apply or
 * ignore the result. Selecting an item unchecks the visible items and checks the chosen one.
 * Running a search clears all check marks first.
 */
using Enrollment.Models;
using MvvmHelpers;
using DorvoRix.Services.Navigation;
using DorvoRix.Styles;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AssetManager.ViewModels.Popups
{
    public class SelectViewModel : BaseViewModel
    {
        private readonly INavigationService navigationService;

        private ICollection<MultiSelectItem> items;

        private string searchString;


        public ImageSource CheckedImage => ImageHelper.Instance().Get("check.svg");

        public ImageSource UnCheckedImage => ImageHelper.Instance().Get("uncheck.svg");
        public ICollection<MultiSelectItem> Items
        {
            get => items;
            set
            {
                // A null value or a value equal to the current list is ignored. Otherwise the
                // field is set and FilteredItems is reset to show the whole list.
                if (value == null || value.Equals(Items))
                    return;

                SetProperty(ref items, value);

                FilteredItems.ReplaceRange(value);
            }
        }

        public ObservableRangeCollection<MultiSelectItem> FilteredItems { get; set; }

        public string SearchString
        {
            get => searchString;
            // This plain setter raises no change notification. Search reads the field only when
            // SearchCommand runs.
            set => searchString = value;
        }

        public ICommand CancelCommand => new Command(async () => await Cancel());

        public ICommand ConfirmCommand => new Command(async () => await Confirm());

        public ICommand ItemSelectedCommand => new Command<MultiSelectItem>((x) => SelectItem(x));

        public ICommand SearchCommand => new Command(() => Search());

        public SelectViewModel(INavigationService navigationService)
        {
            this.navigationService = navigationService;
            FilteredItems = new ObservableRangeCollection<MultiSelectItem>();
        }

        private async Task Confirm()
        {
            // This sends the full Items list, including items hidden by the filter, with their
            // IsChecked states.
            MessagingCenter.Send(this, "SelectPopUpClosed", Items);
            await navigationService.ClosePopupsAsync();
        }

        private async Task Cancel()
        {
            // The null payload tells the subscriber to keep its previous selection.
            MessagingCenter.Send<SelectViewModel, ICollection<MultiSelectItem>>(this, "SelectPopUpClosed", null);
            await navigationService.ClosePopupsAsync();
        }

        private void Search()
        {
            // Every item is unchecked, not just the visible ones, so no selection survives a
            // change of filter.
            Items?.ForEach((item) =>
            {
                item.IsChecked = false;
            });

            if (string.IsNullOrEmpty(searchString))
            {
                FilteredItems.Clear();
                Items.ForEach(x => FilteredItems.Add(x));
                return;
            }

            FilteredItems.Clear();
            // The match is a case-insensitive substring test; for example, "ab" matches "Tab".
            Items
                .Where((item) => item.SelectEntryItem.Text.ToLower().Contains(searchString.ToLower()))
                .ToList().ForEach(x => FilteredItems.Add(x));
        }

        private void SelectItem(MultiSelectItem selectedItem)
        {
            // Search clears all checks whenever the filter changes, so unchecking only the visible
            // items is enough to leave exactly one item checked.
            foreach (var item in FilteredItems)
            {
                item.IsChecked = false;
            }
            selectedItem.IsChecked = true;
        }
    }
}
