using System.Collections.Generic;
using System.Net.Http;
using Refit;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Same shape as UnitSchedulesRequest: one list of unit identifiers.
    /// </summary>
    public class UnitsSchedulesRequest
    {
        /// <summary>
        /// List with target unit identifiers.
        /// </summary>
        public List<long> UnitIds { get; set; }

    }
}
