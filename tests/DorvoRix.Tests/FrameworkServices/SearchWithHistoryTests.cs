/*
 * Checks SearchWithHistory bound to a plain page object, as a page's view model would bind it.
 * Focusing the inner SearchBar shows the history ListView and pushes ShowSearchHistory out to the
 * page. Tapping an entry searches for it, writes it to Query and the search bar, and hides the
 * history. The search button searches for the typed text. With an empty history, focus shows
 * nothing. TestPlatform.Init must run before any Xamarin.Forms element is built.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DorvoRix.CustomComponents.Search;
using Xamarin.Forms;
using Xunit;

namespace DorvoRix.Tests.FrameworkServices
{
    [Collection("FrameworkServices")]
    public class SearchWithHistoryTests
    {
        /// <summary>
        /// Binding context for the control. Searched records each query the command receives, in
        /// order.
        /// </summary>
        private class SearchPage
        {
            public readonly List<string> Searched = new List<string>();

            /// <summary>
            /// Each read builds a new command; all of them append to the same Searched list.
            /// </summary>
            public Command<string> SearchCommand => new Command<string>(query => Searched.Add(query));

            /// <summary>
            /// Index 1 of this list is "drill", the row tapped below.
            /// </summary>
            public ObservableCollection<string> SearchHistory { get; } = new ObservableCollection<string> { "pump 12", "drill" };

            public bool ShowSearchHistory { get; set; }

            public string Query { get; set; }
        }

        /// <summary>
        /// Returns the first descendant of type T; First throws if the template has none.
        /// </summary>
        private static T Find<T>(Element root) where T : Element
        {
            return root.Descendants().OfType<T>().First();
        }

        [Fact]
        public void ShowsTheHistoryWhileFocusedAndSearchesWhatIsPicked()
        {
            TestPlatform.Init();
            var page = new SearchPage();
            var view = new SearchWithHistory { BindingContext = page };
            view.SetBinding(SearchWithHistory.QueryProperty, new Binding(nameof(SearchPage.Query), BindingMode.TwoWay));
            view.SetBinding(SearchWithHistory.SearchCommandProperty, new Binding(nameof(SearchPage.SearchCommand)));
            view.SetBinding(SearchWithHistory.SearchHistoryProperty, new Binding(nameof(SearchPage.SearchHistory)));
            // OneWayToSource: the control sets the page's flag, and the page never drives the
            // control.
            view.SetBinding(SearchWithHistory.ShowSearchHistoryProperty, new Binding(nameof(SearchPage.ShowSearchHistory), BindingMode.OneWayToSource));
            var searchBar = Find<SearchBar>(view);
            var history = Find<ListView>(view);

            ((IVisualElementController)searchBar).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);

            // Focus came from the renderer path, as a real tap would, and was enough to open the
            // history.
            Assert.True(page.ShowSearchHistory);
            Assert.True(history.IsVisible);

            // Taps row 1 ("drill"); the item argument is null, so the control works from the row
            // index or its own list.
            history.NotifyRowTapped(1, null);

            // The pick ran the search command once, with exactly the tapped entry.
            Assert.Equal(new[] { "drill" }, page.Searched);
            Assert.Equal("drill", page.Query);
            Assert.Equal("drill", searchBar.Text);
            Assert.False(page.ShowSearchHistory);
            Assert.False(history.IsVisible);

            // Typing and then pressing the keyboard's search button, as a user would.
            searchBar.Text = "valve";
            ((ISearchBarController)searchBar).OnSearchButtonPressed();

            // Searched keeps both queries in order, and Query follows the last one.
            Assert.Equal(new[] { "drill", "valve" }, page.Searched);
            Assert.Equal("valve", page.Query);
        }

        [Fact]
        public void ShowsNoHistoryWhenThereIsNone()
        {
            TestPlatform.Init();
            // No binding context; the history is set directly to an empty list.
            var view = new SearchWithHistory { SearchHistory = new List<string>() };
            var searchBar = Find<SearchBar>(view);

            ((IVisualElementController)searchBar).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);

            // Focus with nothing to show leaves the history off.
            Assert.False(view.ShowSearchHistory);
        }
    }
}
