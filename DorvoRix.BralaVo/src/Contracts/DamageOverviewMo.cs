/*
 * Damage summary: id, description, timestamp and resolution fields, without cost or attachments.
 */
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;
using System;

namespace DorvoRix.BralaVo.Contracts
{
    public class DamageOverviewMo
    {
        public string Id { get; set; }
        public string Description { get; set; }
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Timestamp { get; set; }
        public bool Resolved { get; set; }
        /// <summary>
        /// Not nullable, so it holds default(DateTime) when the JSON omits it.
        /// </summary>
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime DateResolved { get; set; }
        public string ResolvedComment { get; set; }
    }
}
