/*
 * Paged request carrying a list of unit ids.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class AssetsStatusesRequest : PagedRequest
    {
        public List<long> UnitIds { get; set; }
    }
}
