/*
 * Paged text search scoped to an entity type, with an optional location type.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class CommonSearchRequest : PagedRequest
    {
        public string Query { get; set; }
        public SearchEntityType EntityType { get; set; }
        public SearchLocationType? LocationType { get; set; }
    }
}
