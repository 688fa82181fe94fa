using System;
using System.Linq;
using System.Net.Http;
using Refit;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Lighter listing form of a transfer, without items, target location or status. Timestamp is
    /// not nullable and reads as DateTime.MinValue when missing, while SourceLocationId stays null
    /// when absent.
    /// </summary>
    public class TransferOverviewMo
    {
        /// <summary>
        /// Transfer Id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Transfer timestamp. Generally sent in UTC . Use attribute MyDateTimeConverter.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Identifier of the location from which the transferobject is shipped.
        /// </summary>
        public Nullable<long> SourceLocationId { get; set; }

        /// <summary>
        /// Name of the location from which the transferobject is shipped.
        /// </summary>
        public string SourceLocationName { get; set; }

        /// <summary>
        /// Name of the person from which the transferobject is shipped.
        /// </summary>
        public string SourcePersonName { get; set; }

        /// <summary>
        /// Name of the person for which the transferobject is meant.
        /// </summary>
        public string TargetPersonName { get; set; }

        /// <summary>
        /// Comment.
        /// </summary>
        public string Comment { get; set; }
    }
}
