/*
 * Creates a transfer: a string id, a timestamp via MyDateTimeConverter, an optional source
 * location and a target location, a comment, the items, and ProofOfDeliveryMo for source and
 * target.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    public class TransferCreateRequest
    {
        public string                       Id               { get; set; }

        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime                     Timestamp     { get; set; }
        /// <summary>
        /// Source is nullable while target is not, so a payload can omit the source but always
        /// carries a target id, 0 if never set.
        /// </summary>
        public long?                        SourceLocationId { get; set; }
        public long                         TargetLocationId { get; set; }
        public string                       Comment          { get; set; }
        public List<TransferItemCreateMo>   Items            { get; set; }
        public ProofOfDeliveryMo            SourcePod        { get; set; }
        public ProofOfDeliveryMo            TargetPod        { get; set; }
    }
}
