using System.Net.Http;
using Refit;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Entity summary of a unit.
    /// </summary>
    public class UnitEntitySummaryMo : EntitySummaryMo
    {
        /// <summary>
        /// Category of the unit.
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// Nullable, so null means the response did not include it.
        /// </summary>
        public bool? TimeClock { get; set; }
    }
}
