using System.Collections.Generic;
using System.Net.Http;
using Refit;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Distance is in meters and DurationMillis in milliseconds, e.g. 90000 means 1.5 minutes.
    /// MomentData is null, not empty, when the response omits it.
    /// </summary>
    public class UnitData
    {
        /// <summary>
        /// Target unit identifier.
        /// </summary>
        public long UnitId { get; set; }

        /// <summary>
        /// Name of the unit.
        /// </summary>
        public string UnitName { get; set; }

        /// <summary>
        /// Total distance in meters.
        /// </summary>
        public long Distance { get; set; }

        /// <summary>
        /// Duration in milliseconds.
        /// </summary>
        public long DurationMillis { get; set; }

        /// <summary>
        /// Number of violations.
        /// </summary>
        public int NrViolations { get; set; }

        /// <summary>
        /// List with data per date/time moment.
        /// </summary>
        public List<MomentData> MomentData { get; set; }
    }
}
