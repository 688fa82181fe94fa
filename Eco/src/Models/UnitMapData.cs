using System.Collections.Generic;

namespace Eco.Models
{
    /// <summary>
    /// One unit's route as segments, with the centre and radius that show the whole route.
    /// Markers asks the map for violation pins.
    /// </summary>
    public class UnitMapData
    {
        public long UnitId { get; set; }

        public string UnitName { get; set; }

        public double LatZoom { get; set; }

        public double LonZoom { get; set; }

        /// <summary>
        /// Radius of the region to show, in kilometres.
        /// </summary>
        public double DistanceZoom { get; set; }

        public List<MapDataItem> MapDatas { get; set; }

        public bool Markers { get; set; }
    }
}
