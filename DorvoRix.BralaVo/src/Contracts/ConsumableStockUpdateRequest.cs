/*
 * Location id, consumable id and an integer amount for a stock change.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class ConsumableStockUpdateRequest
    {
        public long LocationId { get; set; }
        public long ConsumableId { get; set; }
        public int Amount { get; set; }
    }
}
