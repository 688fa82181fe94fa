/*
 * Message text addressed to one entity, identified by id and SearchEntityType.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class SendMessageRequest
    {
        public long EntityId { get; set; }
        public SearchEntityType EntityType { get; set; }
        public string Message { get; set; }
    }
}
