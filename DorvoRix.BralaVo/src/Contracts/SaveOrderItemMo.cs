/*
 * Saves the confirmed amount and picker comment for one item, addressed by both order id and item
 * id.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class SaveOrderItemMo
    {
        public int    ConfirmedAmount { get; set; }
        public long   OrderId         { get; set; }
        public long   OrderItemId     { get; set; }
        public string PickerComment   { get; set; }
    }
}
