/*
 * Confirms a transfer by string id at a timestamp via MyDateTimeConverter, with source and
 * destination ProofOfDeliveryMo, per-item confirmations and a Completed flag. The destination
 * proof is named DestinationPod here but TargetPod in TransferCreateRequest.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    public class TransferConfirmRequest
    {
        public string                       Id            { get; set; }

        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime                     Timestamp     { get; set; }
        public ProofOfDeliveryMo            SourcePod     { get; set; }
        public ProofOfDeliveryMo            DestinationPod{ get; set; }
        public List<TransferItemConfirmMo>  Items         { get; set; }
        public bool                         Completed     { get; set; }
    }
}
