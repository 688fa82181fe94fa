/*
 * Tests search history against a new Realm database for each run. Queries are kept per user and
 * per search type with the most recent first, and a repeated query moves to the front instead of
 * being stored twice. The signed-in username in device preferences is set for the test and put
 * back afterwards.
 */
using System;
using DorvoRix.Enums;
using DorvoRix.Persistence.Infrastructure;
using DorvoRix.Services.Searching;
using Microsoft.Extensions.DependencyInjection;
using Realms;
using Xamarin.Essentials;
using Xunit;

namespace DorvoRix.Tests.Framework
{
    [Collection("FrameworkServices")]
    public class SearchHistoryServiceTests
    {
        [Fact]
        public void QueriesAreKeptMostRecentFirstPerUserAndType()
        {
            // A new realm file name on each run means no earlier history exists. The first
            // Assert.Empty relies on that.
            IoCContainer.Container.InitializeWith(new ServiceCollection().BuildServiceProvider(),
                new RealmConfiguration("search-history-" + Guid.NewGuid() + ".realm"));
            // New records take the signed-in user from the device preferences.
            var signedIn = Preferences.Get("username", (string)null);
            Preferences.Set("username", "anna");
            try
            {
                Check(new SearchHistoryService(new RealmRepository()));
            }
            finally
            {
                // Puts back whatever username was read before the test, even if that was null.
                Preferences.Set("username", signedIn);
            }
        }

        private static void Check(SearchHistoryService history)
        {
            Assert.Empty(history.GetSearchHistory("anna", SearchHistoryType.Asset));

            history.AddToSearchHistory("anna", SearchHistoryType.Asset, "drill");
            history.AddToSearchHistory("anna", SearchHistoryType.Asset, "saw");
            // Repeating "drill" moves it ahead of "saw" and leaves one copy, not two.
            history.AddToSearchHistory("anna", SearchHistoryType.Asset, "drill");
            history.AddToSearchHistory("anna", SearchHistoryType.Consumable, "screws");

            Assert.Equal(new[] { "drill", "saw" }, history.GetSearchHistory("anna", SearchHistoryType.Asset));
            Assert.Equal(new[] { "screws" }, history.GetSearchHistory("anna", SearchHistoryType.Consumable));
            // A different user sees none of these entries.
            Assert.Empty(history.GetSearchHistory("bob", SearchHistoryType.Asset));
        }
    }
}
