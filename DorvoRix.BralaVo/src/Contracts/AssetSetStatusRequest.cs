/*
 * Request to set a status id, with an optional asset id, a scan and a timestamp.
 */
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;
using System;

namespace DorvoRix.BralaVo.Contracts
{
    public class AssetSetStatusRequest
    {
        public long StatusId { get; set; }
        public long? AssetId { get; set; }
        public AssetScan Scan { get; set; }
        /// <summary>
        /// Newtonsoft applies MyDateTimeConverter to this property when reading and writing JSON.
        /// </summary>
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Timestamp { get; set; }
    }
}
