/*
 * Paged project code search by query text and coordinate, with paging fields inherited from
 * PagedRequest.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class ProjectCodeSearchRequest : PagedRequest
    {
        public string     Query      { get; set; }
        public Coordinate Coordinate { get; set; }
    }
}
