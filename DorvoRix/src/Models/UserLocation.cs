using Realms;

namespace DorvoRix.Models
{
    /// <summary>
    /// The location a user works at, stored as the JSON of the chosen location.
    /// </summary>
    public class UserLocation : RealmObject
    {
        [PrimaryKey]
        public string Id { get; set; } = System.Guid.NewGuid().ToString();

        public string Username { get; set; }

        public string LocationJson { get; set; }
    }
}
