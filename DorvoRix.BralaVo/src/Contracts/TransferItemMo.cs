/*
 * Read model of a transferred item: string id, optional asset and consumable ids with their names,
 * identifiers, SKU lines, optional amount, a confirmation-required flag, a confirmation time
 * indicator via MyDateTimeConverter, and status text with a color.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    public class TransferItemMo
    {
        public string                      Id                           { get; set; }
        public long?                       AssetId                      { get; set; }
        public string                      AssetName                    { get; set; }
        public long?                       ConsumableId                 { get; set; }
        public string                      ConsumableName               { get; set; }
        public List<Identifier>            Identifiers                  { get; set; }
        public List<TransferItemSkuMo>     StockKeepingUnits            { get; set; }
        public int?                        Amount                       { get; set; }
        public bool                        ConfirmationRequired         { get; set; }

        /// <summary>
        /// Non-nullable, so an absent value reads back as default(DateTime), never null.
        /// </summary>
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime ConfirmationTimeIndicator { get; set; }
        public string                      Status                       { get; set; }
        public string                      StatusColor                  { get; set; }
    }
}
