using System.Collections.Generic;
using Eco.Models;

// In namespace Eco itself so that it wins over DorvoRix.BralaVo.Contracts.MapData (a GPS sample)
// in files that import both namespaces.
namespace Eco
{
    /// <summary>
    /// The day's map: one UnitMapData per unit, and the centre and radius that show all of them.
    /// </summary>
    public class MapData
    {
        public double LatZoom { get; set; }

        public double LonZoom { get; set; }

        /// <summary>
        /// Radius of the region to show, in kilometres.
        /// </summary>
        public double DistanceZoom { get; set; }

        public List<UnitMapData> MapDatas { get; set; }
    }
}
