/*
 * Paged site search by tokens, a coordinate and a text query.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class CheckinSiteSearchRequest : PagedRequest
    {
        public List<string> CheckinTokens { get; set; }
        public Coordinate Coordinate { get; set; }
        public string Query { get; set; }
    }
}
