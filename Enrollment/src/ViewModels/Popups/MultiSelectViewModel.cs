/*
 * Backs a popup that shows a searchable list of checkable items and builds the rows in code into
 * ItemStackLayout instead of through a bound list. Setting Items fills both the full and the
 * filtered collection and builds the rows. The search command narrows the filtered collection and
 * rebuilds the rows. Each row's checkbox is bound to its item, so the checked state lives in the
 * items themselves. Confirming sends the whole Items collection on the "MultiSelectPopUpClosed"
 * message, including entries hidden by the search, and cancelling sends null on the same message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Enrollment.Models;
using MvvmHelpers;
using DorvoRix.Services.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Enrollment.ViewModels.Popups
{
    public class MultiSelectViewModel : BaseViewModel
    {
        private readonly INavigationService navigationService;

        private ICollection<MultiSelectItem> items;
        private ICollection<MultiSelectItem> filteredItems;
        private string searchString;

        public ICollection<MultiSelectItem> Items
        {
            get => items;
            set
            {
                // A null value, or one equal to the current collection, is ignored and also skips
                // the rebuild.
                if (value is null || value.Equals(Items))
                {
                    return;
                }

                SetProperty(ref items, value);
                // The filter is reset to the full collection, which drops any earlier search, and
                // the rows are built at once.
                filteredItems = value;
                InitStack();
            }
        }

        public ICollection<MultiSelectItem> FilteredItems
        {
            get => filteredItems;
            // Setting this property does not rebuild the rows; only the Items setter and Search do
            // that.
            set => filteredItems = value;
        }

        public string SearchString
        {
            get => searchString;
            set 
            {
                searchString = value;
                // Just like in Android, search results should only be displayed after pressing enter/search button in the Keyboard
            }
        } 

        public StackLayout ItemStackLayout { get; set; }

        public ICommand CancelCommand => new Command(async () => await Cancel());

        public ICommand ConfirmCommand => new Command(async () => await Confirm());

        public ICommand RowSelectedCommand => new Command<CheckBox>(RowSelected);

        public ICommand SearchCommand => new Command(() => Search());

        public MultiSelectViewModel(INavigationService navigationService)
        {
            this.navigationService = navigationService;
            ItemStackLayout = new StackLayout();
        }

        private async Task Confirm()
        {
            MessagingCenter.Send(this, "MultiSelectPopUpClosed", Items);

            // Close this Pop-Up page
            await navigationService.ClosePopupsAsync();
        }

        private async Task Cancel()
        {
            MessagingCenter.Send(this, "MultiSelectPopUpClosed", (ICollection<MultiSelectItem>)null);

            // Close this Pop-Up page
            await navigationService.ClosePopupsAsync();
        }

        private void RowSelected(CheckBox checkBox)
        {
            // Android calls this function twice, when pressing on the actual Checkbox while here it is called only once

            // Hence, just change the checked state here
            checkBox.IsChecked = !checkBox.IsChecked;
        }

        private void InitStack()
        {
            // Clearing first stops a rebuild from adding rows on top of the old ones.
            ItemStackLayout.Children.Clear();
            FilteredItems.Select(item => 
            {
                var stackLayout = new StackLayout()
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(10, 5),
                    Orientation = StackOrientation.Horizontal
                };

                var checkbox = new CheckBox() 
                {
                    IsChecked = item.IsChecked,
                    VerticalOptions = LayoutOptions.Center
                };

                // The binding uses the item as its source, so the checkbox follows that item's
                // IsChecked rather than the page's binding context.
                checkbox.SetBinding(CheckBox.IsCheckedProperty, new Binding(nameof(item.IsChecked), source: item));

                // Tapping anywhere on the row passes its checkbox to RowSelectedCommand, which
                // flips it.
                stackLayout.GestureRecognizers.Add(new TapGestureRecognizer()
                {
                    Command = RowSelectedCommand,
                    CommandParameter = checkbox
                });

                stackLayout.Children.Add(checkbox);
                stackLayout.Children.Add(new Label() 
                { 
                    Text = item.SelectEntryItem.Text,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                });

                return stackLayout;
            }).ForEach(ItemStackLayout.Children.Add);
        }

        private void Search()
        {
            if (string.IsNullOrEmpty(searchString))
            {
                filteredItems = Items;
            }
            else
            {
                // The match is a case-insensitive substring test: with the search "ab", an item
                // labelled "Lab 1" is kept. The result is a new list, so Items itself never
                // shrinks.
                filteredItems = Items.Where(item => item.SelectEntryItem.Text.ToLower().Contains(searchString.ToLower())).ToList();
            }

            InitStack();
        }
    }
}
