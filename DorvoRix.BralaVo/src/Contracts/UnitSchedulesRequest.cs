using System.Collections.Generic;
using System.Net.Http;
using Refit;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Same shape as UnitsSchedulesRequest: one list of unit identifiers.
    /// </summary>
    public class UnitSchedulesRequest
    {
        /// <summary>
        /// List with target unit identifiers.
        /// </summary>
        public List<long> UnitIds { get; set; }
    }
}
