using System;
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Id is a string here, unlike the numeric ids elsewhere.
    /// </summary>
    public class InventorySummaryMo
    {
        //<summary>
        // Id of the inventory
        //</summary>
        public string Id { get; set; }

        //<summary>
        // Timestamp of the inventory
        //</summary>
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime TimeIndicator { get; set; }

        //<summary>
        // Comment from the inventory, if set
        //</summary>
        public string Comment { get; set; }
    }
}
