/*
 * Paged request that names one entity by id and type.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class EntityMessageRequest : PagedRequest
    {
        public long EntityId {get;set;}
        public SearchEntityType EntityType { get; set; }
    }
}
