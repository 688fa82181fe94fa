/*
 * Reads and appends search queries for a given user name and SearchHistoryType.
 */
using System.Collections.Generic;
using DorvoRix.Enums;

namespace DorvoRix.Services.Searching
{
  public interface ISearchHistoryService
  {
    ICollection<string> GetSearchHistory(string username, SearchHistoryType type);

    void AddToSearchHistory(string username, SearchHistoryType type, string query);
  }
}
