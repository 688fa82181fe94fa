using System;
using System.Collections.Generic;
using System.Net.Http;
using Refit;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Full transfer record. TimeIndicator and TargetLocationId are not nullable, so when the
    /// service omits them they read as DateTime.MinValue and 0 rather than null. Items, the
    /// location names and both proofs of delivery stay null when absent. Status is a plain string,
    /// so compare it exactly with the listed values, including the space in "Not received".
    /// </summary>
    public class TransferMo
    {
        /// <summary>
        /// Transfer Id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// TIme indicator: generally sent in UTC. Use attribute MyDateTimeConverter.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime TimeIndicator { get; set; }

        /// <summary>
        /// Items that are transferred.
        /// </summary>
        public List<TransferItemMo> Items { get; set; }

        /// <summary>
        /// Source location identifier.
        /// </summary>
        public Nullable<long> sourceLocationId { get; set; }

        /// <summary>
        /// Source location name.
        /// </summary>
        public string SourceLocationName { get; set; }

        /// <summary>
        /// Target location identifier.
        /// Only required when linking a transferobject to a target person.
        /// </summary>
        public long TargetLocationId { get; set; }

        /// <summary>
        /// Target location name.
        /// </summary>
        public string TargetLocationName { get; set; }

        /// <summary>
        /// Source proof of delivery.
        /// </summary>
        public ProofOfDeliveryMo SourcePod { get; set; }

        /// <summary>
        /// Target proof of delivery.
        /// </summary>
        public ProofOfDeliveryMo TargetPod { get; set; }

        /// <summary>
        /// Status of the transfer. Can be Ready, Sent, In-Transit, Received or Not received.
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Transfer comment.
        /// </summary>
        public string Comment { get; set; }
    }
}
