using System.Collections.Generic;
using System.Net.Http;
using Refit;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Unit or person.
    /// </summary>
    public class UnitSummaryMo
    {
        /// <summary>
        /// Identifier of the unit or person.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Name of the unit or person.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Name of the current status of the unit.
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Color of the current status of the unit.
        /// </summary>
        public string StatusColor { get; set; }

        /// <summary>
        /// List with additional identifiers set on the unit.
        /// </summary>
        public List<Identifier> Identifiers { get; set; }

        /// <summary>
        /// Number of open damages.
        /// </summary>
        public long NrOpenDamages { get; set; }

        /// <summary>
        /// Number of overdue schedules.
        /// </summary>
        public long NrOverdueEvents { get; set; }
    }
}
