using System;
using System.Collections.Generic;
using DorvoRix.BralaVo.Utils;
using Newtonsoft.Json;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Inventory upload. Guid is generated locally so the same inventory can be identified when
    /// resent. An asset id is expected in only one of Found, Missing and Unexpected. Scans that
    /// match no known asset go in UnexpectedUnknowns.
    /// </summary>
    public class InventorySaveMo
    {
        //<summary>
        // Id of the location where the inventory is conducted
        //</summary>
        public long LocationId { get; set; }

        //<summary>
        // Locally generated unique id
        //</summary>
        public string Guid { get; set; }

        //<summary>
        // Notes taken during the inventory
        //</summary>
        public string Description { get; set; }

        //<summary>
        // Timestamp of this inventory
        //</summary>
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Timestamp { get; set; }

        //<summary>
        // List of found assets (by id)
        //</summary>
        public List<long> Found { get; set; }

        //<summary>
        // List of missing assets (by id)
        //</summary>
        public List<long> Missing { get; set; }

        //<summary>
        // List of unexpected assets (by id)
        //</summary>
        public List<long> Unexpected { get; set; }

        //<summary>
        // List of unknown unexpected assets
        //</summary>
        public List<InventoryScanMo> UnexpectedUnknowns { get; set; }

        //<summary>
        // Maps assets to their correct ItemState by Id
        //</summary>
        public Dictionary<long, long> UnitStatusMap { get; set; }
    }
}
