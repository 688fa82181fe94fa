/*
 * Damage detail with resolution fields and attachments. DamageOverviewMo has the same fields minus
 * cost and attachments.
 */
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;
using System;
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class DamageMo
    {
        public string Id { get; set; }
        public string Description { get; set; }
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Timestamp { get; set; }
        public bool Resolved { get; set; }
        /// <summary>
        /// This DateTime is not nullable, so when the JSON omits it the value stays
        /// default(DateTime), even for an unresolved damage.
        /// </summary>
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime DateResolved { get; set; }
        public string ResolvedComment { get; set; }
        public double? Cost { get; set; }
        public List<AttachmentMo> Attachments { get; set; }
    }
}
