using System;
using System.Collections.Generic;
using System.Net.Http;
using Refit;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Damage report for one unit. DateResolved is a non-nullable DateTime, so for an unresolved
    /// damage it reads as DateTime.MinValue when the service omits it; check Resolved before using
    /// it. Cost and Status are nullable and stay null when not set. Attachments is null, not empty,
    /// when absent.
    /// </summary>
    public class UnitDamageMo
    {
        /// <summary>
        /// Identifier of the unit damage
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Identifier of the unit
        /// </summary>
        public long UnitId { get; set; }

        /// <summary>
        /// Name of the unit
        /// </summary>
        public string UnitName { get; set; }

        /// <summary>
        /// Description of the unit damage
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Timestamp when the unit damage has been created
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// Boolean if the issue has been resolved.
        /// </summary>
        public bool Resolved { get; set; }

        /// <summary>
        /// Timestamp when the issue has been resolved.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime DateResolved { get; set; }

        /// <summary>
        /// Comment that has been filled in when the issue has been resolved.
        /// </summary>
        public string ResolvedComment { get; set; }

        /// <summary>
        /// Cost of the repair.
        /// </summary>
        public double? Cost { get; set; }

        /// <summary>
        /// List with attachments with general information about the attacment
        /// and a download url.
        /// </summary>
        public List<AttachmentMo> Attachments { get; set; }

        /// <summary>
        /// The identifier of the unit damage status
        /// </summary>
        public long? Status { get; set; }

        /// <summary>
        /// The description of the unit damage status
        /// </summary>
        public string StatusDescription { get; set; }

        /// <summary>
        /// The color of the unit damage status
        /// </summary>
        public string StatusColor { get; set; }
    }
}
