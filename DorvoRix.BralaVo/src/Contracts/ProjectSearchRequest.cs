/*
 * Paged project search that adds only a query string to PagedRequest.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class ProjectSearchRequest : PagedRequest
    {
        public string Query { get; set; }
    }
}
