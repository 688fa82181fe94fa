/*
 * Stores each user's search queries per SearchHistoryType as one JSON string array in a
 * SearchHistory record, with the newest query first. Reads look up the record inside a unit of
 * work and turn a missing record into an empty list. AddToSearchHistory reads the current list,
 * moves or adds the query at the front, then inserts a new record or updates the existing one.
 * Each write runs in its own unit of work on a Task.Run task and blocks until it finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RealmClone;
using DorvoRix.Persistence.Infrastructure;
using DorvoRix.Enums;
using DorvoRix.Models;
using Xamarin.Essentials;
using DorvoRix.Persistance.Infrastructure;

namespace DorvoRix.Services.Searching
{
    public class SearchHistoryService : ISearchHistoryService
    {
        private readonly IRepository _repository;

        public SearchHistoryService(IRepository repository)
        {
            _repository = repository;
        }


        public ICollection<string> GetSearchHistory(string username, SearchHistoryType type)
        {
            var searchHistory = GetSearchHistoryForUser(username, type);

            if (searchHistory == null) return new List<string>();
            // If the stored JSON is the literal null, this gives null, and the List constructor
            // below throws ArgumentNullException.
            var queries = JsonConvert.DeserializeObject<string[]>(searchHistory.SearchHistoryData);

            return new List<string>(queries);
        }

        public void AddToSearchHistory(string username, SearchHistoryType type, string query)
        {
            var searchHistory = GetSearchHistory(username, type).ToList();

            // Removing the query before inserting it at index 0 keeps entries unique and newest
            // first. With ["b", "a"], adding "a" gives ["a", "b"]. The list has no size limit.
            searchHistory.Remove(query);

            searchHistory.Insert(0, query);

            // Reads the record a second time, because GetSearchHistory returns only the strings
            // and not the record needed for the update.
            var userSearchHistory = GetSearchHistoryForUser(username, type);

            // The new record takes its username from the same parameter used for the lookup.
            if (userSearchHistory == null)
            {
                Task task = Task.Run(() =>
                {
                    using (var uow = UnitOfWork.Start())
                    {
                        _repository.Add(new SearchHistory
                        {
                            Username = username,
                            SearchHistoryType = type,
                            SearchHistoryData = JsonConvert.SerializeObject(searchHistory.ToArray())
                        });
                        uow.Complete();
                    }
                });
                // Wait blocks the caller until the write finishes. An exception thrown inside the
                // task reaches the caller wrapped in an AggregateException.
                task.Wait();
            }

            else
            {
                // The new JSON is set on the record outside the unit of work, before it is passed
                // to SaveOrUpdate.
                userSearchHistory.SearchHistoryData = JsonConvert.SerializeObject(searchHistory.ToArray());
                Task task = Task.Run(() =>
                {
                    using (var uow = UnitOfWork.Start())
                    {
                        _repository.SaveOrUpdate(userSearchHistory);
                        uow.Complete();
                    }
                });
                task.Wait();
            }
        }


        private SearchHistory GetSearchHistoryForUser(string username, SearchHistoryType type)
        {
            SearchHistory searchHistory = new SearchHistory();
            // The placeholder created above is always replaced by the query result. The match
            // needs the same username and a stored type string equal to type.ToString().
            using (UnitOfWork.Start())
                searchHistory =
                    _repository.GetAll<SearchHistory>().FirstOrDefault(s =>
                        s.Username.Equals(username) && s.SearchHistoryTypeString == type.ToString()).Clone();

            return searchHistory;
        }
    }
}
