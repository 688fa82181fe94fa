using System;
using System.Collections.Generic;
using DorvoRix.BralaVo.Utils;
using Newtonsoft.Json;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Execution to save; most values are nullable so omitted fields are not sent as zero. Also
    /// reused in offline uploads.
    /// </summary>
    public class ExecutionSaveMo
    {
        //<summary>
        // ID of the event
        //</summary>
        public long ScheduleId { get; set; }

        //<summary>
        // Unit id
        //</summary>
        public long? UnitId { get; set; }

        //<summary>
        // Unit ids
        //</summary>
        public List<long> UnitIds { get; set; }

        //<summary>
        // Execution description
        //</summary>
        public string Description { get; set; }

        //<summary>
        // Timestamp of the execution
        //</summary>
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime? Timestamp { get; set; }

        //<summary>
        // Odometer value of the execution
        //</summary>
        public long? Odometer { get; set; }

        //<summary>
        // Set the unit to this asset status
        //</summary>
        public long? OverrideAssetStatus { get; set; }

        //<summary>
        // Operating hours of the execution
        //</summary>
        public long? OperatingHours { get; set; }

        //<summary>
        // Execution comment
        //</summary>
        public string Comment { get; set; }

        //<summary>
        // Execution cost
        //</summary>
        public double? Cost { get; set; }

        //<summary>
        // List of execution attachments
        //</summary>
        public List<string> Attachments { get; set; }

        //<summary>
        //  Values of the checklist items
        //</summary>
        public List<ExecutionChecklistItemMo> ChecklistItems { get; set; }

        //<summary>
        // When an operating hour value is submitted, this indicates whether this value should also serve as proof of calibration
        //</summary>
        public bool? CalibrateOperatingHour { get; set; }

        //<summary>
        // When an odometer value is submitted, this indicates whether this value should also serve as proof of calibration
        //</summary>
        public bool? CalibrateOdometer { get; set; }

        //<summary>
        // Id of the event status
        //</summary>
        public long? EventStatusId { get; set; }
    }
}
