using System.Collections.Generic;
using System.Net.Http;
using Refit;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Per unit and schedule, ScheduleDueIn lists every schedule with a deadline; it is null, not
    /// empty, when the response omits it.
    /// </summary>
    public class UnitScheduleStatusDueMo
    {
        /// <summary>
        /// Identifier of the unit
        /// </summary>
        public long UnitId { get; set; }

        /// <summary>
        /// Identifier of the schedule
        /// </summary>
        public long ScheduleId { get; set; }

        /// <summary>
        /// Name of the unit.
        /// </summary>
        public string UnitName { get; set; }

        /// <summary>
        /// Name of the schedule
        /// </summary>
        public string ScheduleName { get; set; }

        /// <summary>
        /// Information on all schedules that have a deadline date.
        /// </summary>
        public List<ScheduleDueInMo> ScheduleDueIn { get; set; }

    }
}
