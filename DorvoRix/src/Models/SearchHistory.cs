using System;
using DorvoRix.Enums;
using Realms;

namespace DorvoRix.Models
{
    /// <summary>
    /// One user's search history of one kind, stored as a JSON string array (most recent first).
    /// The type is kept as its enum name, which is what the history lookup compares.
    /// </summary>
    public class SearchHistory : RealmObject
    {
        [PrimaryKey]
        public string Id { get; set; } = System.Guid.NewGuid().ToString();

        public string Username { get; set; }

        public string SearchHistoryTypeString { get; set; }

        public SearchHistoryType SearchHistoryType
        {
            get => Enum.TryParse(SearchHistoryTypeString, out SearchHistoryType type) ? type : default;
            set => SearchHistoryTypeString = value.ToString();
        }

        public string SearchHistoryData { get; set; }
    }
}
