/*
 * Combines a search bar, two optional icon buttons and a history list into one view. Text moves
 * both ways between the bar and the bindable Query property. Typing copies the text into Query and
 * works out again whether the history should show, and gaining focus does the same. A search, from
 * the keyboard or from a tapped history entry, writes Query, hides the history, unfocuses the bar
 * and then runs SearchCommand if it can execute. The bindable properties' change callbacks write
 * straight into the child controls built in the constructor.
 */
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace DorvoRix.CustomComponents.Search
{
    /// <summary>
    /// A search bar with the user's earlier searches under it. While the bar has focus and there is
    /// history, the history list shows (ShowSearchHistory, which the page may bind one-way to
    /// source). Searching (the keyboard's search key or a tap on a history entry) puts the text in
    /// Query, runs SearchCommand with it and hides the history. Optional buttons run a barcode scan
    /// and a filter.
    /// </summary>
    public class SearchWithHistory : ContentView
    {
        /// <summary>
        /// The callback copies the value to the bar. The default null never fires it, so the bar
        /// keeps its own placeholder until a value is set.
        /// </summary>
        public static readonly BindableProperty SearchBarPlaceholderProperty =
            BindableProperty.Create(nameof(SearchBarPlaceholder), typeof(string), typeof(SearchWithHistory), null, propertyChanged: (b, o, n) => ((SearchWithHistory)b).searchBar.Placeholder = (string)n);

        /// <summary>
        /// This defaults to two-way, so a page that binds Query receives what the user types.
        /// Values coming from the page reach the bar through OnQueryChanged.
        /// </summary>
        public static readonly BindableProperty QueryProperty =
            BindableProperty.Create(nameof(Query), typeof(string), typeof(SearchWithHistory), null, BindingMode.TwoWay, propertyChanged: OnQueryChanged);

        /// <summary>
        /// There is no callback. Search reads the current command each time it runs, so a replaced
        /// command takes effect on the next search.
        /// </summary>
        public static readonly BindableProperty SearchCommandProperty =
            BindableProperty.Create(nameof(SearchCommand), typeof(ICommand), typeof(SearchWithHistory), null);

        /// <summary>
        /// The collection only becomes the list's ItemsSource. Visibility is worked out again only
        /// on a text change or on focus, not when the history itself changes.
        /// </summary>
        public static readonly BindableProperty SearchHistoryProperty =
            BindableProperty.Create(nameof(SearchHistory), typeof(IEnumerable), typeof(SearchWithHistory), null, propertyChanged: (b, o, n) => ((SearchWithHistory)b).historyList.ItemsSource = (IEnumerable)n);

        /// <summary>
        /// This defaults to one-way-to-source: the view sets the value and a bound page reads it.
        /// The callback mirrors the value onto historyList.IsVisible, so this property is the only
        /// switch for the list.
        /// </summary>
        public static readonly BindableProperty ShowSearchHistoryProperty =
            BindableProperty.Create(nameof(ShowSearchHistory), typeof(bool), typeof(SearchWithHistory), false, BindingMode.OneWayToSource, propertyChanged: (b, o, n) => ((SearchWithHistory)b).historyList.IsVisible = (bool)n);

        public static readonly BindableProperty BarcodeScanCommandProperty =
            BindableProperty.Create(nameof(BarcodeScanCommand), typeof(ICommand), typeof(SearchWithHistory), null, propertyChanged: (b, o, n) => ((SearchWithHistory)b).barcodeButton.Command = (ICommand)n);

        /// <summary>
        /// The callback fires only on a change, so the button's starting IsVisible = false in the
        /// constructor has to match this default of false.
        /// </summary>
        public static readonly BindableProperty ShowBarcodeScanProperty =
            BindableProperty.Create(nameof(ShowBarcodeScan), typeof(bool), typeof(SearchWithHistory), false, propertyChanged: (b, o, n) => ((SearchWithHistory)b).barcodeButton.IsVisible = (bool)n);

        public static readonly BindableProperty FilterCommandProperty =
            BindableProperty.Create(nameof(FilterCommand), typeof(ICommand), typeof(SearchWithHistory), null, propertyChanged: (b, o, n) => ((SearchWithHistory)b).filterButton.Command = (ICommand)n);

        public static readonly BindableProperty ShowFilterIconProperty =
            BindableProperty.Create(nameof(ShowFilterIcon), typeof(bool), typeof(SearchWithHistory), false, propertyChanged: (b, o, n) => ((SearchWithHistory)b).filterButton.IsVisible = (bool)n);

        public static readonly BindableProperty IsFilterActiveProperty =
            BindableProperty.Create(nameof(IsFilterActive), typeof(bool), typeof(SearchWithHistory), false, propertyChanged: OnIsFilterActiveChanged);

        /// <summary>
        /// These four child controls are created once in the constructor. The property callbacks
        /// above write into them.
        /// </summary>
        private readonly SearchBar searchBar;
        private readonly SvgButton barcodeButton;
        private readonly SvgButton filterButton;
        private readonly ListView historyList;

        public SearchWithHistory()
        {
            searchBar = new SearchBar
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            searchBar.TextChanged += OnSearchTextChanged;
            // This searches with whatever the bar holds at that moment, which Query already
            // mirrors through OnSearchTextChanged.
            searchBar.SearchButtonPressed += (sender, args) => Search(searchBar.Text);
            searchBar.Focused += (sender, args) => UpdateShowSearchHistory();

            barcodeButton = new SvgButton
            {
                Icon = "qr-code.svg",
                IconSize = 25,
                FramePadding = new Thickness(5),
                IsVisible = false,
                VerticalOptions = LayoutOptions.Center
            };

            filterButton = new SvgButton
            {
                Icon = "filter.svg",
                IconSize = 25,
                FramePadding = new Thickness(5),
                IsVisible = false,
                VerticalOptions = LayoutOptions.Center
            };

            // The list starts hidden to match ShowSearchHistory's default of false, because
            // setting that property to false again fires no callback.
            historyList = new ListView
            {
                IsVisible = false,
                HasUnevenRows = true,
                VerticalOptions = LayoutOptions.Start,
                ItemTemplate = new DataTemplate(() =>
                {
                    var label = new Label { Margin = new Thickness(15, 10) };
                    // The "." binding makes the label show the item itself. Entries are expected
                    // to be strings, which OnHistoryItemTapped also requires.
                    label.SetBinding(Label.TextProperty, ".");
                    return new ViewCell { View = label };
                })
            };
            historyList.ItemTapped += OnHistoryItemTapped;

            // The bar and the two buttons sit in a row, with the history list directly below them.
            Content = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 0,
                        Children = { searchBar, barcodeButton, filterButton }
                    },
                    historyList
                }
            };
        }

        public string SearchBarPlaceholder
        {
            get => (string)GetValue(SearchBarPlaceholderProperty);
            set => SetValue(SearchBarPlaceholderProperty, value);
        }

        public string Query
        {
            get => (string)GetValue(QueryProperty);
            set => SetValue(QueryProperty, value);
        }

        public ICommand SearchCommand
        {
            get => (ICommand)GetValue(SearchCommandProperty);
            set => SetValue(SearchCommandProperty, value);
        }

        public IEnumerable SearchHistory
        {
            get => (IEnumerable)GetValue(SearchHistoryProperty);
            set => SetValue(SearchHistoryProperty, value);
        }

        public bool ShowSearchHistory
        {
            get => (bool)GetValue(ShowSearchHistoryProperty);
            set => SetValue(ShowSearchHistoryProperty, value);
        }

        public ICommand BarcodeScanCommand
        {
            get => (ICommand)GetValue(BarcodeScanCommandProperty);
            set => SetValue(BarcodeScanCommandProperty, value);
        }

        public bool ShowBarcodeScan
        {
            get => (bool)GetValue(ShowBarcodeScanProperty);
            set => SetValue(ShowBarcodeScanProperty, value);
        }

        public ICommand FilterCommand
        {
            get => (ICommand)GetValue(FilterCommandProperty);
            set => SetValue(FilterCommandProperty, value);
        }

        public bool ShowFilterIcon
        {
            get => (bool)GetValue(ShowFilterIconProperty);
            set => SetValue(ShowFilterIconProperty, value);
        }

        public bool IsFilterActive
        {
            get => (bool)GetValue(IsFilterActiveProperty);
            set => SetValue(IsFilterActiveProperty, value);
        }

        /// <summary>
        /// This is true only for a non-null history that yields at least one item. It checks by
        /// starting an enumeration, so an empty list gives false.
        /// </summary>
        private bool HasHistory
        {
            get
            {
                IEnumerable history = SearchHistory;
                return history != null && history.GetEnumerator().MoveNext();
            }
        }

        private void OnSearchTextChanged(object sender, TextChangedEventArgs e)
        {
            // Writing Query triggers OnQueryChanged, which finds the bar already holding this text
            // and leaves it alone. For example, typing "ab" sets Query to "ab", the comparison
            // "ab" == "ab" holds, and nothing is written back.
            Query = e.NewTextValue;
            UpdateShowSearchHistory();
        }

        private void UpdateShowSearchHistory()
        {
            // The history shows only while the bar has focus and there is at least one entry.
            ShowSearchHistory = searchBar.IsFocused && HasHistory;
        }

        private void OnHistoryItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Clearing the selection removes the highlight the tap leaves on the row.
            historyList.SelectedItem = null;
            // A tapped item that is not a string is ignored.
            string query = e.Item as string;
            if (query == null)
            {
                return;
            }

            // Setting the text raises TextChanged, which sets Query and may show the history while
            // the bar has focus. Search then hides it again.
            searchBar.Text = query;
            Search(query);
        }

        private void Search(string query)
        {
            // Query is updated before the command runs, so a page bound to Query already sees the
            // new text. The history is hidden and the bar unfocused even when no command runs.
            Query = query;
            ShowSearchHistory = false;
            searchBar.Unfocus();

            ICommand command = SearchCommand;
            // A null command, or one whose CanExecute rejects the query, is skipped without an
            // error.
            if (command != null && command.CanExecute(query))
            {
                command.Execute(query);
            }
        }

        private static void OnQueryChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (SearchWithHistory)bindable;
            // The comparison stops a loop. Without it, writing the bar's text would raise
            // TextChanged, which would set Query again.
            if (view.searchBar.Text != (string)newValue)
            {
                view.searchBar.Text = (string)newValue;
            }
        }

        private static void OnIsFilterActiveChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (SearchWithHistory)bindable;
            if ((bool)newValue)
            {
                // A dynamic resource makes the icon colour follow the current value of the
                // "PrimaryColor" resource.
                view.filterButton.SetDynamicResource(SvgButton.IconColorProperty, "PrimaryColor");
            }
            else
            {
                // Setting the value also drops the theme colour reference.
                view.filterButton.IconColor = Color.Default;
            }
        }
    }
}
