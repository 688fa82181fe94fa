/*
 * Order item as sent within OrderMo: item id, type, requested amount and requester comment, with
 * no approved amount.
 */
using DorvoRix.BralaVo.Utils;
using Newtonsoft.Json;

namespace DorvoRix.BralaVo.Contracts
{
    public class OrderItemMo
    {
        public long Id { get; set; }
        public long ItemId { get; set; }
        public int RequestedAmount { get; set; }
        public OrderItemType OrderItemType { get; set; }
        public string RequesterComment { get; set; }
    }
}
