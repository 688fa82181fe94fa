/*
 * One item of a new transfer: string id, an optional asset id and an optional consumable id, a
 * flag for whether confirmation is required, and its SKU lines.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class TransferItemCreateMo
    {
        public string                      Id                   { get; set; }
        public long?                       AssetId              { get; set; }
        public long?                       ConsumableId         { get; set; }
        public bool                        ConfirmationRequired { get; set; }
        public List<TransferItemSkuCreateMo> StockKeepingUnits    { get; set; }
    }
}
