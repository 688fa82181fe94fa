/*
 * Adds a query string and a list of person ids to the paging fields inherited from PagedRequest.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class ActivitySearchRequest : PagedRequest
    {
        public string Query { get; set; }
        public List<long> PersonIds { get; set; }
    }
}
