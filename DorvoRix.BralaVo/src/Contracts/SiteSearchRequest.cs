/*
 * Paged site search by query text and coordinate, with paging fields from PagedRequest.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class SiteSearchRequest : PagedRequest
    {
        public string     Query      { get; set; }
        public Coordinate Coordinate { get; set; }
    }
}
