/*
 * Success flag, a failure reason value and the consumable id when one is given.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class ConsumableCreationResponse
    {
        public bool Success { get; set; }
        public LinkFailureReason Reason { get; set; }
        public long? ConsumableId { get; set; }
    }
}
