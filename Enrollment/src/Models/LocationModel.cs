/*
 * Holds a location that can be built from a CostStockLocationMo or from JSON; the JsonIgnore
 * members are display state and are not stored.
 */
using DorvoRix.BralaVo.Contracts;
using DorvoRix.Styles;
using Enrollment.Resources;
using Newtonsoft.Json;
using MvvmHelpers;
using Xamarin.Forms;

namespace Enrollment.Models
{
    /// <summary>
    /// A cost/stock location as the app keeps it; stored as JSON per user. None() stands for
    /// "no location".
    /// </summary>
    public class LocationModel : ObservableObject
    {
        /// <summary>
        /// Any location whose Id is 0 counts as "none", whether it came from None(), from the
        /// parameterless constructor or from stored JSON.
        /// </summary>
        private const long NoneId = 0;

        private bool isSelected;

        public long Id { get; set; }

        public string Description { get; set; }

        public double? Lat { get; set; }

        public double? Lon { get; set; }

        public int? Distance { get; set; }

        [JsonIgnore]
        public string DistanceDisplay => Distance.HasValue ? $"{Distance} m" : string.Empty;

        [JsonIgnore]
        public ImageSource Icon => ImageHelper.Instance().Get(IsNone() ? "cross.svg" : "location.svg");

        [JsonIgnore]
        public bool IsSelected
        {
            get => isSelected;
            set => SetProperty(ref isSelected, value);
        }

        /// <summary>
        /// Leaves Id at 0, so the object reads as IsNone() until an Id is assigned.
        /// </summary>
        public LocationModel()
        {
        }

        public LocationModel(CostStockLocationMo location)
        {
            Id = location.Id;
            Description = location.Description;
            Lat = location.Lat;
            Lon = location.Lon;
            Distance = location.Distance;
        }

        public static LocationModel None()
        {
            // The description comes from the localized resources, so it follows the app's language
            // and not the server.
            return new LocationModel { Id = NoneId, Description = Strings.noLocation };
        }

        public bool IsNone()
        {
            return Id == NoneId;
        }
    }
}
