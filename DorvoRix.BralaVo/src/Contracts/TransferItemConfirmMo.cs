/*
 * Confirmation of one transfer item by string id: confirmed or marked lost, an optional status
 * override for the lost case, and per-SKU confirmed amounts.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class TransferItemConfirmMo
    {
        public string                        Id                  { get; set; }
        public bool                          Confirmed           { get; set; }
        public bool                          MarkLost            { get; set; }
        public long?                         OverrideLostStatus  { get; set; }
        public List<TransferItemSkuConfirmMo> StockKeepingUnits   { get; set; }
    }
}
