using System;
using System.Collections.Generic;
using DorvoRix.BralaVo.Utils;
using Newtonsoft.Json;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Stored execution as read back; uses public fields, and Timestamp and Cost are not nullable,
    /// unlike ExecutionSaveMo.
    /// </summary>
    public class ExecutionDataMo
    {
        //<summary>
        // ID of the execution
        //</summary>
        public long Id;

        //<summary>
        // Unit id
        //</summary>
        public long? UnitId;

        //<summary>
        // Unit ids
        //</summary>
        public List<long> UnitIds;

        //<summary>
        // ID of the event
        //</summary>
        public long ScheduleId;

        //<summary>
        // The event's title at the time of the execution
        //</summary>
        public string ScheduleTitle;

        //<summary>
        // Execution description
        //</summary>
        public string Description;

        //<summary>
        // Timestamp of the execution
        //</summary>
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Timestamp;

        //<summary>
        // Odometer value of the execution
        //</summary>
        public long? Odometer;

        //<summary>
        // Operating hours of the execution
        //</summary>
        public long? OperatingHours;

        //<summary>
        // Execution comment
        //</summary>
        public string Comment;

        //<summary>
        // Execution cost
        //</summary>
        public double Cost;

        //<summary>
        // Containing all attachments as dictionary. Key is the id, value the file name
        //</summary>
        public Dictionary<string, string> Attachments;

        //<summary>
        // List of checklist item
        //</summary>
        public List<ExecutionChecklistItemDataMo> ChecklistItems;

        //<summary>
        // Event Status of the execution
        //</summary>
        public string EventStatus;

        //<summary>
        // True if the event status has been changed by that event execution
        //</summary>
        public bool EventStatusOverwritten;

        //<summary>
        // True if the unit status has been changed by that event execution
        //</summary>
        public bool EssetStatusOverwritten;
    }
}
