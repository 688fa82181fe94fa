using System;
using Realms;

namespace DorvoRix.Models
{
    /// <summary>
    /// Settings kept per user on the device: the name-only search filter and where the GPS popup
    /// was last cancelled.
    /// </summary>
    public class UserPreference : RealmObject
    {
        [PrimaryKey]
        public string Id { get; set; } = Guid.NewGuid().ToString();

        public string Username { get; set; }

        public bool FilterNameOnly { get; set; }

        public bool GpsPopupCanceled { get; set; }

        public double? GpsPopupCanceledLatitude { get; set; }

        public double? GpsPopupCanceledLongitude { get; set; }
    }
}
