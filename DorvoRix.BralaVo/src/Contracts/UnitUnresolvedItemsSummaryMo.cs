using System.Net.Http;
using Refit;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Summary of unresolved items (damages, overdue schedules) for a unit.
    /// </summary>
    public class UnitUnresolvedItemsSummaryMo
    {
        /// <summary>
        /// Number of open damages.
        /// </summary>
        public long NrOpenDamages { get; set; }

        /// <summary>
        /// Number of overdue schedules.
        /// </summary>
        public long NrOverdueSchedules { get; set; }
    }
}
