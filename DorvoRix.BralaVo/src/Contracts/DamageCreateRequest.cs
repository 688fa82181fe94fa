/*
 * New damage for an asset: a string id, description, timestamp, attachment GUID strings and an
 * optional status override.
 */
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;
using System;
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class DamageCreateRequest
    {
        public string Id { get; set; }
        public long AssetId { get; set; }
        public string Description { get; set; }
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Timestamp { get; set; }
        public List<string> AttachmentGuids { get; set; }
        /// <summary>
        /// Null means no override status id was sent.
        /// </summary>
        public long? OverrideDamageStatus { get; set; }
    }
}
