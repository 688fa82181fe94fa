/*
 * Confirmed amount for one SKU, with both the SKU id and the amount nullable.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class TransferItemSkuConfirmMo
    {
        public long? SkuId { get; set; }
        public int? ConfirmedAmount { get; set; }
    }
}
