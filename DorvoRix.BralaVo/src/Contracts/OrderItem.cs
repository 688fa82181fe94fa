/*
 * One item of an order: item id and type, requested and approved amounts as ints, and requester
 * and picker comments.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class OrderItem
    {
        public int ApprovedAmount { get; set; }
        public long Id { get; set; }
        public long ItemId{ get; set; }
        public string PickerComment { get; set; }
        public int RequestedAmount { get; set; }
        public string RequesterComment { get; set; }
        public OrderItemType OrderItemType { get; set; }
    }
}
